/*
 * Winning state that freezes play and records the level's stars and coins. After 1.5 seconds it
 * opens the settle panel, advances and saves progress, and sets every Life to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate> {
	public class State_Winning : FSMState<GameManager,Translate>{
		public State_Winning(GameManager instance) : base(instance) {}

		protected override IEnumerator State_Load (){

			GameData.isPause = true;

			RoundManager.instance.Stop_Tree();

			owner.bgAudio.clip = GameRes.instance.playerWinClip;
			owner.bgAudio.Play();

			LevelData.curLevelStars = LevelData.Get_LevelStar();

			// Only a better result is kept: a stored 2 and an earned 3 saves 3, while an earned 1
			// leaves 2.
			if (LevelData.curLevelStars > GameData.levelStars[LevelData.curLevel])
			{
				GameData.levelStars[LevelData.curLevel] = LevelData.curLevelStars;
			}

			GameData.coins += LevelData.gainCoins;





			yield return Yielders.Get(1.5f);

			GameData.isPause = false;

			LevelData.gameTimer =0;

			// The panel gets the finished level number, so it opens before curLevel is
			// incremented. Highest and selected level then both become the next level.
			UIManager.instance.panel_settle.Open(LevelData.curLevel);


			LevelData.curLevel ++;

			GameData.highestLevel = LevelData.curLevel;
			GameData.selectedLevel  = GameData.highestLevel;

			GameData.SavePlayerProgress();

			LevelData.ResetResurrectCost();


			for(int i = 0 ; i < InstancesDic<Life>.dic.Count ; i ++ ){
				InstancesDic<Life>.dic[i].life = 0;		
			}

			yield return null;
		}
	}
}
