/*
 * Round condition that passes while LevelData.achieveNum is zero or below.
 */
using UnityEngine;

public class Condition_AchieveNone : Condition<RoundManager> {

	public override bool CanExecute(RoundManager param ){
		return LevelData.achieveNum <= 0;
	}
}
