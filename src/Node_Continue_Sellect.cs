/*
 * Round tree node that sets up shufflable cards, waits 0.8 seconds and lifts the pause set on
 * click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node_Continue_Sellect : Node<RoundManager> {
	protected override IEnumerator OnNodeExecute(RoundManager param){

		LevelData.broad.Setup_shufflable_cardIdentitys();

		yield return Yielders.Get(0.8f);

		GameData.isPause = false;
	}
}
