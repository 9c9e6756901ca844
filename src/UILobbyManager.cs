/*
 * Entry point for the lobby UI. It registers itself as the static instance, runs Init in Start on
 * every Panel found directly under the assigned canvases, and starts the background music when the
 * music setting is non-zero.
 */
using UnityEngine;
using UnityEngine.Events;

public class UILobbyManager : MonoBehaviour {

	public UnityEvent panel_Play_Event;

	[Header("在编辑器赋值")]
	public Canvas[] canvas;
	public Panel_Shop panel_shop;
	public AudioSource bgAudio;

	public static UILobbyManager instance;

	void Awake() {
		instance = this;
	}

	void Start () {
        // 遍历每一个Canvas来获取子界面
		foreach (Canvas cvs in canvas) {
			for (int i = 0; i < cvs.transform.childCount; i++) {
				// Only direct children of each canvas are checked; panels nested deeper are not
				// initialized here.
				Panel panel = cvs.transform.GetChild (i).GetComponent<Panel> ();
				if (panel != null) {
					panel.Init ();
				}
			}
		}

		if(GameData.music.ToBool()){
			bgAudio.Play ();
		}
	}
	
	public void OnClickBtn_Shop() {
		panel_shop.Open ();
	}
}
