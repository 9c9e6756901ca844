/*
 * Registers itself as the static instance in Awake. When the static Init is called, it runs Init
 * on every Panel that is a direct child of the serialized canvases. The public panel and camera
 * fields are set in the editor so other code can reach them.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	[Header("需要初始化的Canvas")]
	[SerializeField]
    private Canvas[] canvas;

	public Camera cameraL;
	public Camera cameraR;

	public static UIManager instance;

	// *这几个封装这只是相应字段方便拖拽
	public Panel_Pause panel_pause;
	public Panel_Prepare panel_prepare;
	public Panel_Settle panel_settle;
	public Panel_GameOver panel_gameOver;
	public Panel_Shop panel_shop;
	public Panel_PrepareVR panel_prepareVR;
	public Panel_TopSlider panel_topSlider;

	void Awake() {
		instance = this;
	}

	public static void Init() {
		// instance is set in Awake, so Init must be called after this component has awoken.
		instance.Init_Panels ();
	}

	private void Init_Panels() {
        // 遍历每一个Canvas来获取子界面
		foreach (Canvas cvs in canvas) {
			for (int i = 0; i < cvs.transform.childCount; i++) {
				Panel panel = cvs.transform.GetChild (i).GetComponent<Panel> ();
				if (panel != null) {
					panel.Init ();
				}
			}
		}
	}

}
