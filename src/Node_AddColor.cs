/*
 * Round tree node that settles the achieved cards and then animates the reward. The Life matching
 * the selected card's color tag grows while every other Life loses 3, and the score moves by
 * earnedScore. Start values are snapshotted first, so each ColorGrowInPercent call sets absolute
 * values instead of adding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node_AddColor : Node<RoundManager> {

	private float reduceTime = 3;

	private float color_decrement = 3;

	/// <summary>
	/// One slot per Life, indexed by its position in InstancesDic, so at most three lives are
	/// tracked.
	/// </summary>
	private float[] color_originals = new float[3];


	private WaitForValueGrow waitForColorGrow;
	private float color_increment;
	private int score_original;
	private int rewardId;

	void Awake(){
		waitForColorGrow = new WaitForValueGrow(1.5f,ColorGrowInPercent);
	}

	protected override IEnumerator OnNodeExecute(RoundManager param){

		for(int i = 0 ; i < LevelData.broad.achievedCardIds.Count ; i++){
			LevelData.broad.achievedCardIds[i].Perform(CardIdentity.State.Settle);
		}

		GameManager.instance.effectAudio.clip = GameRes.instance.settleClip;
		GameManager.instance.effectAudio.Play();

		yield return Yielders.Get(0.7f);

		rewardId = (int)param.selId.rewardAsset.colorTag;

		// Negative tags fall back to 0, so the first Life gets the reward.
		rewardId = rewardId > 0 ? rewardId : 0;


		color_increment = LevelData.Get_LifeReward();
		for(int i = 0 ; i < InstancesDic<Life>.count ; i ++){
			color_originals[i] = InstancesDic<Life>.dic[i].life;
		}

		score_original = LevelData.score;


		yield return waitForColorGrow;

		LevelData.rewardTimer = 0;


		if(Life.isDead){
			GameManager.Perform(GameManager.Translate.End);
			param.Stop_Tree();
		}

		yield return Yielders.Get(0.8f);
	}


	/// <summary>
	/// Example with percent 0.5, originals 5 and increment 4: the rewarded life becomes 7 and the
	/// others 5 - 1.5 = 3.5. Below level 11 a score of 100 with earnedScore 20 becomes 90; from
	/// level 11 up it becomes 110.
	/// </summary>
	void ColorGrowInPercent(float percent){
		for(int i = 0 ; i < InstancesDic<Life>.count ; i ++){
			if(i == rewardId){
				InstancesDic<Life>.dic[i].life = color_originals[i] + color_increment * percent;
			}else{
				InstancesDic<Life>.dic[i].life = color_originals[i] - color_decrement * percent;
			}
		}

		if(LevelData.curLevel < 11){
			LevelData.score = score_original - (int)(LevelData.earnedScore * percent);	
		}else{
			LevelData.score = score_original + (int)(LevelData.earnedScore * percent);	
		}
	
	}
}
