/*
 * Round tree node that runs the whole tree again on the same RoundManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node_ReExecuteTree : Node<RoundManager> {

	void Awake(){

	}

	protected override IEnumerator OnNodeExecute(RoundManager param){
		param.Execute_Tree(param);
		yield return null;
	}
}
