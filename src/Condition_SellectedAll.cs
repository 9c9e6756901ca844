/*
 * Round condition whose CanExecute returns false for every input, so it never passes.
 */
using UnityEngine;

public class Condition_SellectedAll : Condition<RoundManager> {

	public override bool CanExecute(RoundManager param ){
		return false;
	}
}
