/*
 * Starting state that shows the prepare panel, with a click sound at each end of a 2.3 second
 * wait. It then sets the map size to the level number, prepares the board cards and the life goal
 * for that level, and moves to Playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate> {
	public class State_Starting : FSMState<GameManager,Translate>{

		public State_Starting(GameManager instance) : base(instance) {}

		protected override IEnumerator State_Load (){
			owner.effectAudio.clip = GameRes.instance.buttonClip;
			owner.effectAudio.Play();


			UIManager.instance.panel_prepare.Open();

			yield return Yielders.Get(2.3f);


			owner.effectAudio.clip = GameRes.instance.buttonClip;
			owner.effectAudio.Play();


			MapManager.size = LevelData.curLevel ;
			BroadManager.Setup_available_cards(MapManager.curCoords);
			LevelData.instance.SetupLevelLifeGoal(LevelData.curLevel);


			PerformTransition(Translate.Play);


		}



	}
}
