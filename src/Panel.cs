/*
 * Base for UI panels, with Init and SetDefault hooks; opening and closing only switch the
 * GameObject's active state.
 */
using UnityEngine;

public class Panel : MonoBehaviour {
	public virtual void Init () {}
	public virtual void SetDefault() {}
	public virtual void Close() {
		gameObject.SetActive(false);
	}
	public virtual void Open() {
		gameObject.SetActive(true);
	}
}
