/*
 * Tutorial state that unpauses and starts the playing music when the music setting converts to
 * true. After one frame it goes straight to Starting for levels above 1; on level 1 it only calls
 * MapManager.ClearLock and stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate> {
	public class State_Tutorial : FSMState<GameManager,Translate>{

		public State_Tutorial(GameManager instance) : base(instance) {}

		protected override IEnumerator State_Load (){

			GameData.isPause = false;

			if(MathExtension.ToBool(GameData.music)){
				owner.bgAudio.clip = GameRes.instance.playing2Clip;
				owner.bgAudio.Play();
			}



			yield return null;


			if(LevelData.curLevel > 1){
				PerformTransition(Translate.Start);
			}else{
				MapManager.ClearLock();
			}
		}
	}
}
