/*
 * Base for conditions placed beside a composite; this default always allows it to execute.
 */
using UnityEngine;

// 所有Condition类都应继承此类
public class Condition<T> : MonoBehaviour where T : BehaviorTree<T>
{
	public virtual bool CanExecute (T param)
	{
		return true;
	}
	void OnEnable() {
	}
}
