/*
 * Keeps this object active only when VR mode matches isShowInVR, checked once in Awake.
 */
using UnityEngine;

public class SwitchMode : MonoBehaviour {

    public bool isShowInVR;

	void Awake () {
        gameObject.SetActive(GameData.isVRMode == isShowInVR);
	}
}
