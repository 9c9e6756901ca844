/*
 * Round condition that passes when the selected identity has the Goal type.
 */
using UnityEngine;

public class Condition_Co_is_Goal : Condition<RoundManager> {

	public override bool CanExecute(RoundManager param ){
		return param.selId.cardType == CardType.Goal;
	}
}
