/*
 * Base for every tree node. ExecuteRoutine records this node as the tree's curNode, then runs
 * OnNodeStart, the coroutine from OnNodeExecute, and OnNodeEnd, in that order. Subclasses override
 * these hooks as well as CanExecute and OnReset.
 */
using UnityEngine;
using System.Collections;

// 所有Node节点类都应继承此类
public class Node<T> : MonoBehaviour where T : BehaviorTree<T>
{

	public IEnumerator ExecuteRoutine (T param) {
		param.curNode = this.transform;

		OnNodeStart ();
		// The node body runs as a coroutine on this component, and OnNodeEnd waits until it
		// finishes.
		yield return StartCoroutine (OnNodeExecute (param));
		OnNodeEnd ();
	}
		
	// 内置方法
	public virtual bool CanExecute (T param)
	{
		return true;
	}
	// 重置到开始状态
	public virtual void OnReset (T param)
	{
		
	}
	/// <执行节点专属虚方法>
	// 执行节点内部方法 , 执行一次节点之前的处理
	protected virtual void OnNodeStart ()
	{
	}

	// 执行节点内部方法 , 执行一次节点之后的处理
	protected virtual void OnNodeEnd ()
	{
	}

	// 每个节点特定的执行
	protected virtual  IEnumerator OnNodeExecute(T param)
	{
		// The default body only waits one frame.
		yield return null;
	}
	/// </执行节点专属虚方法>

}
