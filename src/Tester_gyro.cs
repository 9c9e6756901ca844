using UnityEngine;


public class Tester_gyro : MonoBehaviour {

	public float speed;

	// Update is called once per frame
	void Update () {


		// Degrees per second times frame time, so the turn rate does not depend on frame rate.
		transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.identity,speed * Time.deltaTime);
	}
}
