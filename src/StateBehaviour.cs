/*
 * Holds a MonoBehaviour's current FSMState and switches it when a transition key maps to another
 * state. perform_state_Event is raised with curPhase each time a state is entered, and
 * OnPhaseChange is subscribed to it in Awake.
 */
using UnityEngine;
using System;

// 通过继承此类来获取 "每个状态对应的怪物和Boss行为"
public class StateBehaviour<D , T> : MonoBehaviour where D : MonoBehaviour where T : IConvertible
{
	// 状态转换时的事件响应句柄
	public event StateEventHandler<T> perform_state_Event;
	// 监听当前阶段的交互
	public T curPhase;

	protected FSMState<D,T> curState;

	public virtual void Awake() {
		// Overrides of Awake must call this base, because InvokeEvent calls the event without a
		// null check.
		perform_state_Event = null;
		perform_state_Event += OnPhaseChange;
	}
		
	public void PerformTransition(T trans)
	{
		if(curState == null)
			return;

		FSMState<D,T> state= curState.GetOutputState(trans);

		// Unknown keys and transitions to the same state are ignored.
		if (state == null || curState == state )
			return;

		SetState(state, trans);

	}

	protected void SetState(FSMState<D,T> state, T trans)
	{
		// curPhase is set before OnEnter, so the entered state broadcasts the key that triggered
		// it.
		curPhase = trans;

		if(curState != null)
			curState.OnExit();

		curState = state;
		curState.OnEnter();
	}

	protected void ClearCurState() {
		if(curState != null) {
			curState.OnExit();
			curState = null;
		}
	}

	public void InvokeEvent(T trans) {
		perform_state_Event (trans);
	}

	public virtual void OnPhaseChange(T trans) {

	}
}
