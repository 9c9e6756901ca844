/*
 * Playing state that deals the cards and then drains every Life on each unpaused frame, moving to
 * Ending once Life.isDead is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate> {
	public class State_Playing : FSMState<GameManager,Translate>{
		public State_Playing(GameManager instance) : base(instance) {}
		protected override IEnumerator State_Load (){

			UIManager.instance.panel_prepare.Close();

			// Cards are rolled first, then identities are set for as many coords as MapManager
			// holds. Clicks open only after a further 0.8 s.
			yield return MapManager.RollCardsRoutine(BroadManager.availableCards);

			LevelData.broad.Setup_available_cardIdentitys(MapManager.curCoords.Count);

			yield return Yielders.Get(0.8f);

			RoundManager.enableClick = true;

			GameData.isPause = false;

			yield return null;
		}

		protected override void State_Update(){
			
			if(GameData.isPause){
				return;
			}

			Color_CountDown();
		}

		void Color_CountDown(){

			// The first check stops draining once dead. The second check catches a death caused by
			// this frame's drain, such as a life of 0.01 minus a 0.02 s frame.
			if(Life.isDead){
				return;
			}

			LevelData.levelTimer += Time.deltaTime;
			LevelData.rewardTimer += Time.deltaTime;

			for(int i = 0 ; i <  InstancesDic<Life>.count ; i ++){
				InstancesDic<Life>.dic[i].life -= Time.deltaTime ;
			}

			if(Life.isDead){
				PerformTransition(Translate.End);
				return;
			}
		}

	}
}
