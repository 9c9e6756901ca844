/*
 * Hosts a behavior tree built from node components under a root transform, and runs that tree as a
 * coroutine. The subclass passes its root to SetupBehaviorTree before it calls Reset_Tree or
 * Execute_Tree. curNode holds the node that is running now, and it is cleared when a run ends or
 * Stop_Tree is called.
 */
using UnityEngine;
using System.Collections;

public class BehaviorTree<T> : MonoBehaviour where T : BehaviorTree<T>
{
	[Header("在编辑器指定")]
	public Transform nodeRoot;

	[Header("运行数据")]
	public Transform curNode;

	Composites<T> _root;

	/// <执行节点以外的函数>
	/// 
	/// </执行节点以外的函数>

	// 仅限初始化调用
	protected void SetupBehaviorTree (Transform root) 
	{
		_root = root.GetComponent<Composites<T>> ();
		if (_root == null) { 
			Debug.LogError (name + " 没找到找到 BehaviorTree root ");
		}
	}

	// 重置整棵树的状态
	protected void Reset_Tree (T param)
	{
		_root.OnReset (param);
	}


	/// <执行节点>
	///  
	/// </执行节点>
	public void Execute_Tree(T param) {

		// Node bodies run as coroutines on their own components, so stopping here does not halt
		// them by itself. Clearing curNode makes each composite exit before it starts its next
		// child.
		StopAllCoroutines ();
		StartCoroutine (ExecuteRoutine (param));
	}

	public void Stop_Tree() {
		StopAllCoroutines ();
		curNode = null;
	}

	IEnumerator ExecuteRoutine (T param) {
		yield return StartCoroutine (_root.ExecuteRoutine (param));
		curNode = null;
	}
}
