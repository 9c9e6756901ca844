/*
 * Base for nodes that own child nodes. Awake gathers the Node components on direct child objects,
 * in hierarchy order, into children, and subclasses walk that list in OnNodeExecute. Reset is
 * passed on to every child, and a Condition on the same object decides whether the composite may
 * run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Composites<T> : Node<T> where T : BehaviorTree<T>
{
	public bool isDebug;
	public List<Node<T>> children = new List<Node<T>>();

	/// <basic>
	/// 可能需要重载的虚方法
	public override bool CanExecute (T param)
	{
		// With no Condition component, the composite is always allowed to run.
		Condition<T> condition = GetComponent<Condition<T>>();
		if (condition == null)	{ return true; }
		return condition.CanExecute (param);
	}
	/// </basic>

	public override void OnReset (T param) 
	{
		for (int i = 0; i < children.Count; i++) {
			children [i].OnReset (param);
		}
	}

	// 初始化工作
	void Awake ()
	{
		// Only direct children are scanned, and objects without a Node component are skipped.
		for (int i = 0; i < this.transform.childCount; i++)
		{
			Node<T> child = transform.GetChild(i).GetComponent<Node<T>>();
			if (child != null) {
				this.children.Add(child);
			}
		}
		if (this.children.Count == 0) {
			Debug.LogError (" -- Composites " + this.gameObject.name + " 下缺少子节点 ");
		}
	}

}
