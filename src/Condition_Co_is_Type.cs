/*
 * Round condition that passes when the selected identity's type equals cardType.
 */
using UnityEngine;

public class Condition_Co_is_Type : Condition<RoundManager> {

	public CardType cardType;

	public override bool CanExecute(RoundManager param ){
		return param.selId.cardType == cardType;
	}
}
