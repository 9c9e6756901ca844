/*
 * Ending state that freezes play, stops the round tree and stores the score as endlessScore on
 * level 11. It plays a clip, and after 2.5 seconds it unpauses and opens the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate> {
	public class State_Ending : FSMState<GameManager,Translate>{
		public State_Ending(GameManager instance) : base(instance) {}

		protected override IEnumerator State_Load (){

			GameData.isPause = true;

			RoundManager.instance.Stop_Tree();

			if(LevelData.curLevel == 11 ){
				GameData.endlessScore = LevelData.score;
				GameData.SavePlayerProgress();
			}

			GameManager.instance.effectAudio.clip = GameRes.instance.dragonWinClip;
			GameManager.instance.effectAudio.Play();

			yield return Yielders.Get(2.5f);

			GameData.isPause = false;
			
			UIManager.instance.panel_gameOver.Open(true);




		}
	}
}
