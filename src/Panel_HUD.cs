/*
 * In-game HUD that shows the level timer, refreshed every frame, with a pause button that opens
 * the pause panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_HUD : Panel
{
    public Text text_time;
    public Text text_gainCoins;
    public Button btn_pause;

    public override void Init()
    {
        btn_pause.onClick.AddListener(OnClick_Pause);
        SetDefault();
    }

    public override void SetDefault()
    {
        // Shows the zero-time string until the first Update.
        text_time.text = 0f.ToSecond();
    }

    void Update()
    {
        text_time.text = LevelData.levelTimer.ToSecond();
    }

    void OnClick_Pause()
    {
        UIManager.instance.panel_pause.Open();
    }
}
