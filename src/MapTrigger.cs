/*
 * A board cell that sends its coordinate to RoundManager.Select_Coord on a pointer click or a
 * completed gaze. It ignores both while paused, and ignores clicks in VR mode. Awake makes its
 * BoxCollider a trigger and disables it until MapManager enables it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapTrigger : MonoBehaviour, IPointerClickHandler, IGyroResponder
{
	public Int2 coord;
	[HideInInspector]
	public Transform thisTran;
	public GameObject obj_lock;
	[HideInInspector]
	public BoxCollider m_collider;

	public void Init (Int2 _coord)
	{
		coord = _coord;
		thisTran = transform;
	}

	public void SetDefault ()
	{
		m_collider.enabled = false;
		obj_lock.SetActive (false);
	}

	void Awake ()
	{
		m_collider = GetComponent<BoxCollider> ();
		if (m_collider != null && m_collider.isTrigger == false)
			m_collider.isTrigger = true;
		m_collider.enabled = false;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (GameData.isVRMode)
			return;
		if (GameData.isPause)
			return;
		RoundManager.Select_Coord (coord);
	}
	
	public void OnGazed ()
	{
		if (GameData.isPause)
			return;
		RoundManager.Select_Coord (coord);
	}
}
