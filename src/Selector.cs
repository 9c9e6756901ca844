/*
 * Runs only the first child whose object is active and whose CanExecute returns true, then
 * finishes without trying later children. If curNode has been cleared, it ends before running
 * anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Selector<T> : Composites<T> where T : BehaviorTree<T>
{
	/// < 执行节点专属方法	
	protected override IEnumerator OnNodeExecute (T param)
	{
		// When no child qualifies, the loop runs out and the selector ends in the same frame.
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
				Debug.Log ("  >> Selector > OnTreeExecute  = " + children [i].name);
			}

			yield return param.StartCoroutine (children[i].ExecuteRoutine(param));
			yield break;
		}
	}
	/// </执行节点专属方法	
}
