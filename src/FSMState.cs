/*
 * One state of a finite state machine owned by a MonoBehaviour. Each state keeps its own
 * transition table from a key of type T to the next state. PerformTransition hands the key to the
 * StateBehaviour on the owner, which swaps states by calling OnExit on the old one and OnEnter on
 * the new one. OnEnter broadcasts the current phase, then starts a coroutine that runs State_Load
 * once and State_Update every frame until OnExit stops it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class FSMState<D,T> where D:MonoBehaviour where T : IConvertible
{
	protected readonly D owner;
	private StateBehaviour<D, T> ownerStateBehaviour;

	protected Dictionary<T, FSMState<D,T>> map = new Dictionary<T, FSMState<D,T>>();
	private IEnumerator coLoop;
	
	/// <summary>
	/// Private, so a state cannot be built without an owner.
	/// </summary>
	private FSMState (){ }

	public FSMState(D instance)
	{
		this.owner = instance;
		// The owner's GameObject must carry a StateBehaviour<D, T>; otherwise PerformTransition
		// and OnEnter have nothing to call.
		this.ownerStateBehaviour = owner.GetComponent<StateBehaviour<D, T>>();
	}

	//更改状态
	public FSMState<D,T> GetOutputState(T trans)
	{
		if(map.ContainsKey(trans))
		{
			return map[trans];
		}
		// Null means no transition is defined for this key, and the caller keeps its current
		// state.
		return null;
	}

	public void AddTransition(T trans,FSMState<D,T> state)
	{
		// A state may not lead to itself, and each key maps to one target only; both cases log an
		// error and leave the table unchanged.
		if(state == this)
		{
			Debug.LogError("FSMState ERROR: 切换状态不能设置为自己");
			return;
		}
		if(map.ContainsKey(trans))
		{
			Debug.LogError("FSMState ERROR: State " + state.ToString() + " already has transition " + trans.ToString() + "Impossible to assign to another state");
			return;
		}

		map.Add(trans, state);
	}

	public void PerformTransition(T trans) {
		ownerStateBehaviour.PerformTransition (trans);
	}

	public void OnEnter()
	{
		// The phase event fires before the state's loop starts, so listeners see the new phase
		// before State_Load runs.
		ownerStateBehaviour.InvokeEvent (ownerStateBehaviour.curPhase);
		coLoop = State_Routine ();
		owner.StartCoroutine (coLoop);
	}

	private IEnumerator State_Routine() {
		yield return owner.StartCoroutine (State_Load ());

		while (true)
		{
			State_Update ();
			yield return null;
		}
	}

	protected abstract IEnumerator State_Load ();

	public void OnExit()
	{
		// This stops every coroutine on the owner, not only this state's loop.
		owner.StopAllCoroutines (); // 本State停止运行
		State_Exit();
	}

	/// 每个State的Update方法
	protected virtual void State_Update() { }
	/// 每个State的Exit方法
	protected virtual void State_Exit() { }


	// 合并两个Monobehaviour , 也需要每帧调用此方法
	public virtual void Mono_Update() { }

}
