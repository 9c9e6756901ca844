/*
 * Round tree node that zeroes the earned score and reward timer, deals fresh identities for the
 * map's coords, waits 0.8 seconds and unpauses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node_reset_cards : Node<RoundManager> {
	protected override IEnumerator OnNodeExecute(RoundManager param){

		LevelData.earnedScore = 0;
		LevelData.rewardTimer = 0;

		LevelData.broad.Setup_available_cardIdentitys(MapManager.curCoords.Count);

		yield return Yielders.Get(0.8f);


		GameData.isPause = false;
	}
}
