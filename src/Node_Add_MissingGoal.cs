/*
 * Round tree node for a wrong pick. It marks the identity missed, takes 3 from the lives, raises
 * the speed update event, and ends the game if that damage was fatal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node_Add_MissingGoal : Node<RoundManager> {
	protected override IEnumerator OnNodeExecute(RoundManager param){

		param.selId.Perform(CardIdentity.State.Miss);

		GameManager.instance.effectAudio.clip = GameRes.instance.wrongClip;
		GameManager.instance.effectAudio.Play();

		LevelData.DamageLifes(3);

		LevelData.instance.update_speed_Event.Invoke();

		if(Life.isDead){
			GameManager.Perform(GameManager.Translate.End);
			param.Stop_Tree();
		}

		yield return Yielders.Get(0.5f);
	}
}
