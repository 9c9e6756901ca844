/*
 * Round tree node for a correct pick. It records the selected identity as achieved, fixes its
 * earned score from rewardTimer, sends it to Achieve and every other available card to Cleanup,
 * then plays the sound and waits 1.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node_Add_AchievedGoal : Node<RoundManager> {
	protected override IEnumerator OnNodeExecute(RoundManager param){

		LevelData.broad.achievedCardIds.Add(param.selId);
		LevelData.achieveNum ++ ;

		LevelData.earnedScore = LevelData.Get_ScoreReward(LevelData.rewardTimer);

		for(int i = 0 ; i < BroadManager.availableCards.Count ; i++){
			if(BroadManager.availableCards[i].identity != param.selId){
				BroadManager.availableCards[i].identity.Perform(CardIdentity.State.Cleanup);
			}else{
				param.selId.Perform(CardIdentity.State.Achieve);
			}
		}
		GameManager.instance.effectAudio.clip = GameRes.instance.achieveClip;
		GameManager.instance.effectAudio.Play();

		yield return Yielders.Get(1.2f);
	}
}
