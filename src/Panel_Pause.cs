/*
 * Pause dialog: opening sets GameData.isPause and closing clears it; continue closes the dialog,
 * quit returns to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Pause : Panel
{
    public Button btn_continue;
    public Button btn_quit;

    public override void Init()
    {
        gameObject.SetActive(false);

        // Continue reuses Close directly, so resuming also clears the pause flag.
        btn_continue.onClick.AddListener(Close);
        btn_quit.onClick.AddListener(OnClick_Quit);
    }

    public override void Open()
    {
        base.Open();
        GameData.isPause = true;
    }

    public override void Close()
    {
        base.Close();
        GameData.isPause = false;
    }

    void OnClick_Quit() { GameManager.BackToLobby(); }
}
