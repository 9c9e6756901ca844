/*
 * Runs states, which are coroutine-returning delegates, one at a time through job_Queue, whose
 * head is the running state. map lists, for each state, the states it may switch to. Perform
 * starts, replaces or queues a state, CompleteState ends the running one early, and State_Routine
 * runs queued states until the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 *  这是一个状态机基类 , 方便管理如UI界面打开/关闭状态而不会产生相映的Coroutine冲突
 * */
public class SimpleStateMachine : MonoBehaviour {

	public delegate IEnumerator StateEventHandler();
	private StateEventHandler curFunc;

	// Key为某状态 ,  value 为这个状态能接受的其他状态列表
	protected Dictionary<StateEventHandler , List<StateEventHandler>> map = new Dictionary<StateEventHandler, List<StateEventHandler>>();
	protected Queue<StateEventHandler> job_Queue =new Queue<StateEventHandler>();

	// 执行某状态
	protected void Perform(StateEventHandler del) {

		// The first state is accepted without consulting map.
		if (curFunc == null) {
			job_Queue.Enqueue (del);
			StartCoroutine (State_Routine ());
			return;
		}
		if (curFunc == del) {
			return;
		}

		// curFunc must have an entry in map, or this lookup throws.
		if (!map [curFunc].Contains (del)) {
			return;
		}

		// An empty queue means the last state has finished, so the new one starts at once. If one
		// state is running, the request waits behind it, and any further request is dropped.
		// Example: with Open running and Close queued, a third request is ignored.
		if (job_Queue.Count == 0) {
			job_Queue.Enqueue (del);
			StopAllCoroutines ();
			StartCoroutine (State_Routine ());
		}  else if (job_Queue.Count == 1) {// 防止同时执行开关操作
			job_Queue.Enqueue (del);
		}
	}

	protected void CompleteState() {
		// If a successor is waiting, the current state is dropped and the routine restarts on the
		// successor. Otherwise dequeuing lets the routine stop once the current state returns.
		if (job_Queue.Count > 1) {
			job_Queue.Dequeue ();
			StopAllCoroutines ();
			StartCoroutine (State_Routine ());
		}  else if (job_Queue.Count == 1) {
			job_Queue.Dequeue ();
		}
	}

	private IEnumerator State_Routine() {
		while (job_Queue.Count > 0) {

			curFunc = job_Queue.Peek ();
			yield return curFunc ();
			// CompleteState may already have emptied the queue, hence the check before dequeuing.
			if (job_Queue.Count > 0) {
				job_Queue.Dequeue ();
			}
		}
		yield return null;
	}

}
