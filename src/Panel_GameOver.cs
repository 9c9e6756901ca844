/*
 * Game-over dialog that offers a resurrection within a countdown. Open fills the score (only at
 * level 11), the elapsed time and the resurrect cost, then refills the bar and starts counting;
 * Update drains the bar until the resurrect button hides. Resurrecting without enough coins sends
 * the player to the lobby instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_GameOver : Panel
{
    public GameObject scoreRoot;
    public Text score;
    public Text text_time;
    public Text text_resurrectCost;
    public Image countDownBar;
    public Button btn_quit;
    public Button btn_resurrect;
    public Button btn_share;

    bool isCountingDown;

    public override void Init()
    {
        // Starts inactive until opened.
        gameObject.SetActive(false);

        btn_quit.onClick.AddListener(OnClick_Quit);
        btn_resurrect.onClick.AddListener(OnClick_Resurrect);
        btn_share.onClick.AddListener(OnClick_Share);
    }

    public void Open(bool isBest)
    {
        base.Open();

        if (LevelData.curLevel == 11)
        {
            score.text = LevelData.score.ToString();
            scoreRoot.SetActive(true);
        }
        else
        {
            score.text = string.Empty;
            scoreRoot.SetActive(false);
        }

        text_time.text = LevelData.levelTimer.ToSecond();
        btn_resurrect.gameObject.SetActive(true);
        countDownBar.fillAmount = 1;
        isCountingDown = true;
        text_resurrectCost.text = LevelData.resurrectCost.ToString();
    }

    void Update()
    {
        if (!isCountingDown) { return; }
        
        // Draining 0.12 per second empties a full bar in about 8.3 seconds.
        countDownBar.fillAmount -= Time.deltaTime * 0.12f;

        if(countDownBar.fillAmount <= 0)
        {
            isCountingDown = false;
            btn_resurrect.gameObject.SetActive(false);
        }
    }

    public void OnClick_Resurrect()
    {
        // Coins are compared but not deducted here; GameManager.Resurrect runs before the dialog
        // closes.
        if (GameData.coins < LevelData.resurrectCost)
        {
            GameManager.BackToLobby();
        }
        else
        {
            GameManager.Resurrect();
            Close();
        }
    }

    public void OnClick_Quit()
    {
        GameManager.BackToLobby();
    }

    void OnClick_Share()
    {
        FaceBookManager.ShareLink_Score(GameData.endlessScore.ToString());
    }
}
