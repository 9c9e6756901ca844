/*
 * Round tree node that wins the level once the falling score reaches zero or below. From level 11
 * up it never runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node_Win : Node<RoundManager> {

	public override bool CanExecute(RoundManager param){

		if(LevelData.curLevel < 11){
			return LevelData.score <= 0;
		}else{
			return false;
		}
	}

	protected override IEnumerator OnNodeExecute(RoundManager param){
		yield return null;
		GameManager.Perform(GameManager.Translate.Win);
		param.Stop_Tree();
	}
}
