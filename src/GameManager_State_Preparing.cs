/*
 * Preparing state that resets per-level data and initialises the UI, the map and a 16-slot board.
 * In normal mode it animates the cameras into halves and then moves to Tutorial. In VR mode it
 * sets the halves at once, opens the VR panels and stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate> {
	public class State_Preparing : FSMState<GameManager,Translate>{

		float cameraSpeed = 1.5f;

		public State_Preparing(GameManager instance) : base(instance) {}

		protected override IEnumerator State_Load (){

			GameData.isPause = false;

			Init_LevelData();


			UIManager.Init();
			MapManager.Init();
			BroadManager.Init(16);
			BroadManager.SeparateLayer();




			if(!GameData.isVRMode){
				yield return Normal_Mode();
			}else{
				yield return VR_Mode();
			}


		}

		/// <summary>
		/// The Life registry is cleared first so that lives from an earlier run are no longer
		/// iterated. The level comes from GameData.selectedLevel.
		/// </summary>
		void Init_LevelData(){
			InstancesDic<Life>.dic.Clear();
			LevelData.lastLevel = -1;
			LevelData.curLevel = GameData.selectedLevel;
			LevelData.deck.Init();
			LevelData.broad.Init(16);
			LevelData.gameTimer = 0;
			LevelData.levelTimer = 0;
			LevelData.ResetResurrectCost();
		}

		IEnumerator Normal_Mode(){

			Camera cl = UIManager.instance.cameraL;
			Camera cr =  UIManager.instance.cameraR;


			cl.GetComponent <Animator>().enabled = true;
			cr.GetComponent <Animator>().enabled = true;

			yield return Yielders.Get(1.6f);

			// val grows by 1.5 per second and is clamped at 0.5. The left camera shrinks to width
			// 1-val and the right one starts at x = val, so after about 0.33 s each covers exactly
			// half the screen.
			float val = 0;
			while(val < 0.5f){
				val += cameraSpeed * Time.deltaTime;
				val = val > 0.5f ? 0.5f : val;
				cl.rect = new Rect(0,0,1-val,1);
				cr.rect = new Rect(val,0,1-val,1);
				yield return null;
			}

			yield return Yielders.Get(0.3f);



			PerformTransition(Translate.Tutorial);




		}

		IEnumerator VR_Mode(){

			Camera cl = UIManager.instance.cameraL;
			cl.rect = new Rect(0,0,0.5f,1);

			Camera cr =  UIManager.instance.cameraR;
			cr.rect = new Rect(0.5f,0,0.5f,1);

			UIManager.instance.panel_prepareVR.Open();
			UIManager.instance.panel_topSlider.Open();
			yield return null;
		}

	}
}
