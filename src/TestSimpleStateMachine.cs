/*
 * Test scene for SimpleStateMachine that moves a cube between way points. Start registers three
 * coroutine states with their follow-on lists (Prepare to A; A to B or Prepare; B to Prepare) and
 * then enters Prepare. Space or pointer down performs A, and the A key or pointer up performs B.
 * wayPoints needs at least three entries, since indexes 1 and 2 are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;

public class TestSimpleStateMachine : SimpleStateMachine, IPointerDownHandler, IPointerUpHandler {

	public Transform cube;
	public Transform[] wayPoints;
	private StateEventHandler del_Prepare;
	private StateEventHandler del_StateA;
	private StateEventHandler del_StateB;
	private StateEventHandler del_StateC;
	private float speed = 3f;
	// Use this for initialization
	void Start () {

		del_Prepare = FuncPrepare;
		del_StateA = FuncA;
		del_StateB = FuncB;

		map.Add(del_Prepare,new List<StateEventHandler>{del_StateA});
		map.Add(del_StateA,new List<StateEventHandler>{del_StateB,del_Prepare});
		map.Add(del_StateB,new List<StateEventHandler>{del_Prepare});

		Perform(del_Prepare);
	}

	IEnumerator FuncPrepare(){
		Debug.Log(" Go  = FuncPrepare");
		yield return null;
	}

	IEnumerator FuncA(){

		// this funcA will be running for 4sec
		Debug.Log(" Go  = FuncA");
		CompleteState();
		float duration = 4;
		// At speed 3 the cube moves at most 12 units toward way point 1 over the 4 seconds,
		// stopping when it arrives, and then B follows.
		while(duration > 0){
			cube.position = Vector3.MoveTowards(cube.position,wayPoints[1].position,Time.deltaTime * speed);
			duration -= Time.deltaTime;
			yield return null;
		}
		Perform(del_StateB);
	}

	IEnumerator FuncB(){

		Debug.Log(" Go  = FuncB");
		// B first snaps the cube to way point 1, so it starts there even if A was cut short.
		cube.position = wayPoints[1].position;

		// move to way home

		float duration = 1;

		while(duration > 0){
			cube.position = Vector3.MoveTowards(cube.position,wayPoints[2].position,Time.deltaTime * speed);
			duration -= Time.deltaTime;
			yield return null;
		}

		yield return null;

		Perform(del_Prepare);
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Space)){
			Perform(del_StateA);
		}

		if(Input.GetKeyDown(KeyCode.A)){
			Perform(del_StateB);
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		Perform(del_StateA);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Perform(del_StateB);
	}
}
