using UnityEngine;


/// <summary>
/// Start only writes one fixed integer to the log; the class holds no other state.
/// </summary>
public class Tester : MonoBehaviour {

	private WaitForSeconds wait;

	private float oriV;

	// Use this for initialization
	void Start () {

		Debug.Log (123);
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Logs the percent it receives and nothing else.
	/// </summary>
	void growInPercent(float percent){
		Debug.Log(" Go  = " + percent);
	}
}
