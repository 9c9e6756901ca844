/*
 * Battling state that blocks card clicks and waits until the round tree has no running node. It
 * then waits a further 2.5 seconds in two steps; its update and exit do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : StateBehaviour<GameManager,GameManager.Translate> {
	public class State_Battling: FSMState<GameManager,Translate>{

		public State_Battling(GameManager instance) : base(instance) {}

		protected override IEnumerator State_Load(){
			
			RoundManager.enableClick = false;

			while(RoundManager.instance.curNode != null){
				yield return null;
			}

			yield return Yielders.Get(1.0f);

			yield return Yielders.Get(1.5f);
		}

		protected override void State_Update(){

		}

		protected override void State_Exit(){
		}
	}
}
