/*
 * Settings panel whose music toggle shows and saves GameData.music as an int and starts or stops
 * the lobby background audio.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Setting : Panel
{
    public Toggle tgl_music;
    public Button btn_RestorePurchases;

    public override void Init()
    {
        gameObject.SetActive(false);

        btn_RestorePurchases.onClick.AddListener(OnClick_RestorePurchases);

        // The toggle is set before the listener is added, so loading the saved value neither
        // restarts nor stops the music.
        tgl_music.isOn = GameData.music.ToBool();
        tgl_music.onValueChanged.AddListener(OnToggle_Music);
    }

    public override void SetDefault()
    {

    }

    public override void Open()
    {
        base.Open();

    }

    void OnClick_RestorePurchases()
    {

    }

    void OnToggle_Music(bool value)
    {
        GameData.music = value.ToInt();

        if (!value)
        {
            UILobbyManager.instance.bgAudio.Stop();
        }
        else
        {
            UILobbyManager.instance.bgAudio.Play();
        }
    }
}
