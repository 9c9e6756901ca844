/*
 * Runs each child in list order, waiting for each one to finish before it starts the next. A child
 * is skipped when its object is inactive or its CanExecute is false. The loop ends early once the
 * tree's curNode has been cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Parallel<T> : Composites<T> where T : BehaviorTree<T>
{

	/// < 执行节点专属方法	
	protected override IEnumerator OnNodeExecute (T param)
	{
		for(int i=0;i< this.children.Count ; ++i)
		{
			// 这些检测主要用于退出游戏时能快速停止行为树
			if(param.curNode == null) {
				yield break;
			}
			if(!children[i].gameObject.activeInHierarchy || !children [i].CanExecute(param)) {
				continue;
			}
			if( isDebug ) {
				Debug.Log ("  // Parallel > OnTreeExecute  = " + children [i].name);
			}
			yield return param.StartCoroutine (children[i].ExecuteRoutine(param));
		
		}
		// Waits one more frame after the last child.
		yield return null;
	}
	/// </执行节点专属方法	

}
