/*
 * Destroys its own game object 1.5 seconds after Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroySelf : MonoBehaviour {
	void Start () {
		StartCoroutine (LifeRoutine ());
	}
	
	IEnumerator LifeRoutine ()
	{
		yield return Yielders.Get (1.5f);
		Destroy (gameObject);
	}
}
