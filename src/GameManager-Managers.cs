/*
 * Holds the board's card pool and the gaze controls for VR play. BroadManager is a singleton set
 * in Awake. Init(poolSize) creates the pool and subscribes to LevelData's board events,
 * Setup_available_cards places cards at map coordinates, and those events then hand each placed
 * card its identity. GyroMover turns the camera by gyroscope rate within the angles its plane
 * spans, or eases back to no rotation after HeadBack. GyroPointer casts a ray along that rotation,
 * moves a marker onto the plane and, once a gaze fills the marker, calls the IGyroResponder it
 * hits.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class BroadManager : MonoBehaviour
{
	public GameObject prefab_card;
	public GameObject obj_hint;
	public Transform cardSpawnRoot;
	public Transform flyTarget;
	private Grid<Card> _cardGrid;
	private Card[] cardPool;

	public static BroadManager instance;
	private List<Card> _usefulCards = new List<Card> ();
	public List<Card> _availableCards = new List<Card> ();

	/// <summary>
	/// Identities are matched to available cards by index, so ids needs at least as many entries as
	/// availableCards.
	/// </summary>
	private void On_setup_available_cardIdentitys (List<CardIdentity> ids)
	{
		for (int i = 0; i < availableCards.Count; i++)
		{
			availableCards [i].Setup (ids [i]);
		}
	}

	private void On_setup_shufflable_cardIdentitys (List<CardIdentity> ids)
	{
		for (int i = 0; i < availableCards.Count; i++)
		{
			// Only cards whose current identity is shufflable are replaced; the rest keep theirs,
			// and their entries in ids are skipped. Every available card must already have an
			// identity.
			if (availableCards [i].identity.IsShufflable ())
				availableCards [i].Setup (ids [i]);
		}
	}

	public static void Setup_available_cards (List<Int2> coords)
	{
		instance._Setup_available_cards (coords);
	}

	private void _Setup_available_cards (List<Int2> coords)
	{
		availableCards.Clear ();
		for (int i = 0; i < cardPool.Length; i++)
		{
			// The first coords.Count pool cards are placed in order; extra pool cards go back to
			// the root and are cleared, and coords beyond the pool size are ignored.
			if (i < coords.Count)
			{
				cardPool [i].transform.position = MapManager.GetPosition (coords [i]);
				// Cards shrink as the map grows: at size 4 the scale is 1 - 0.2 = 0.8.
				cardPool [i].transform.localScale = Vector3.one * (1 - MapManager.size * 0.05f);
				cardPool [i].coord = coords [i];
				availableCards.Add (cardPool [i]);
			} else
			{
				cardPool [i].transform.localPosition = Vector3.zero;
				cardPool [i].SetDefault ();
			}
		}
	}

	public static Card GetCard (Int2 coord)
	{
		for (int i = 0; i < availableCards.Count; i++)
		{
			if (availableCards [i].coord.Equals (coord))
				return availableCards [i];
		}
		return null;
	}

	public static void SeparateLayer ()
	{
		for (int i = 0; i < instance.cardPool.Length; i++)
		{
			instance.cardPool [i].icon_displays [1].SetLayer (Layers.left);
			instance.cardPool [i].icon_displays [2].SetLayer (Layers.right);
		}
	}

	private void Spawn_Cards (int row, int col)
	{
		usefulCards.Clear ();
		_cardGrid = new Grid<Card> (row, col);
		for (int i = 0; i < _cardGrid.MaxRow; i++)
		{
			for (int j = 0; j < _cardGrid.MaxCol; j++)
			{
				// Rows 0, 1 and the last row are filled completely, while the other inner rows
				// keep just their end columns. A 5 by 4 grid gets 4 + 4 + 2 + 2 + 4 = 16 cards.
				if (i > 1 && i < _cardGrid.MaxRow - 1
				    && j > 0 && j < _cardGrid.MaxCol - 1)
					continue;
				
				GameObject obj = Instantiate (prefab_card);
				_cardGrid [i, j] = obj.GetComponent<Card> ();
				_cardGrid [i, j].Init ();
				_cardGrid [i, j].rowID = i;
				_cardGrid [i, j].coord = new Int2 (i, j);
				usefulCards.Add (_cardGrid [i, j]);
			}
		}
	}

	public static void ShowHint (Vector3 pos)
	{
		instance.obj_hint.transform.position = pos;
		instance.obj_hint.SetActive (true);
	}

	public static void HideHint ()
	{
		instance.obj_hint.SetActive (false);
	}

	public static Grid<Card> allCardsGrid { get { return instance._cardGrid; } }
	public static List<Card> usefulCards { get { return instance._usefulCards; } set { instance._usefulCards = value; } }
	public static List<Card> availableCards { get { return instance._availableCards; } set { instance._availableCards = value; } }

	private void Awake ()
	{
		instance = this;
		HideHint ();
	}

	public static void Init (int poolSize)
	{
		instance._Init (poolSize);
	}

	private void _Init (int poolSize)
	{
		LevelData.broad.setup_available_cardIdentitys_Event.AddListener (On_setup_available_cardIdentitys);
		LevelData.broad.setup_shufflable_cardIdentitys_Event.AddListener (On_setup_shufflable_cardIdentitys);
		cardPool = new Card[poolSize];
		for (int i = 0; i < cardPool.Length; i++)
		{
			GameObject obj = Instantiate (prefab_card, cardSpawnRoot, false);
			cardPool [i] = obj.GetComponent<Card> ();
			cardPool [i].Init ();
		}
	}
}

public class GyroMover : MonoBehaviour
{
	public enum GyroState
	{
		Track,
		Back
	}

	public BoxCollider2D plane;
	public GyroState state;
	private float visualAngleH;
	private float visualAngleV;
	private float tilt_x = 0;
	private float tilt_y = 0;
	public float speed = 50;
	private float backSpeed = 40;
	
	void Start ()
	{
		state = GyroState.Track;
		float distance = Mathf.Abs (transform.localPosition.z);
		// Half of the plane's width seen from the camera's distance: a plane 4 wide at distance 2
		// gives atan2(2, 2) = 45 degrees, the limit for turning left or right.
		visualAngleH = Mathf.Rad2Deg * Mathf.Atan2 (plane.size.x / 2, distance);//水平视角
		visualAngleV = Mathf.Rad2Deg * Mathf.Atan2 (plane.size.y / 2, distance);//垂直视角
	}

	void Update ()
	{
		if (state == GyroState.Back)
			Update_Back ();
		else
			Update_Track ();
	}
	
	private void Update_Track ()
	{
		// Negated rotation rates are added straight onto the current Euler angles each frame; gyro
		// x drives pitch and y drives yaw.
		tilt_x = -Input.gyro.rotationRateUnbiased.x;
		tilt_y = -Input.gyro.rotationRateUnbiased.y;

		float x = 0.0f;
		float y = 0.0f;

		if (tilt_x != 0)
		{
			x = tilt_x + (transform.eulerAngles.x);
			// DeltaAngle turns 350 into -10, so the clamp works on a signed angle around zero.
			x = Mathf.Clamp (Mathf.DeltaAngle (0, x), -visualAngleV, visualAngleV);
		} else
		{
			x = (transform.eulerAngles.x);
		}

		if (tilt_y != 0)
		{ 
			y = tilt_y + (transform.eulerAngles.y);
			y = Mathf.Clamp (Mathf.DeltaAngle (0, y), -visualAngleH, visualAngleH);
		} else
		{
			y = (transform.eulerAngles.y);
		}

		if (tilt_x != 0 || tilt_y != 0)
		{
			transform.rotation = Quaternion.Euler (x, y, 0);
                
		}
	}
	
	private void Update_Back ()
	{
		float delta = backSpeed * Time.deltaTime;
		// Turns at most backSpeed degrees per second toward no rotation, so a 20 degree offset
		// takes half a second. Unity's quaternion equality tolerates tiny differences, which lets
		// the state return to Track.
		transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.identity, delta);
		if (transform.rotation == Quaternion.identity)
		{
			state = GyroState.Track;
		}
	}

	public void HeadBack ()
	{
		state = GyroState.Back;
	}
}

[RequireComponent (typeof(GyroMover))]
public class GyroPointer : MonoBehaviour
{
	public enum PointerState
	{
		dazing,
		gazing
	}

	public Transform marker;
	private Image image_marker;
	public Image image_markerGreen;
	public float decideSpeed = 0.8f;
	private Plane plane;
	private GyroMover mover;
	private RaycastHit hit;
	private PointerState pointerState;
	public GameObject obj;

	void Awake ()
	{
		mover = GetComponent<GyroMover> ();
		image_markerGreen.fillAmount = 0f;
	}

	void Start ()
	{
		plane = new Plane (mover.plane.transform.forward, mover.plane.transform.position);
	}

	void Update ()
	{
		Ray ray = new Ray (transform.position, transform.forward);
		UpdateMarkerPosition (ray);
		UpdateGyroInput (ray);
	}

	private void UpdateMarkerPosition (Ray ray)
	{
		float distance;
		// If the ray runs parallel to the plane or points away from it, the marker stays where it
		// was.
		if (plane.Raycast (ray, out distance))
		{
			marker.position = ray.GetPoint (distance);
		}
	}

	private void UpdateGyroInput (Ray ray)
	{
		if (GameData.isPause)
		{
			if (pointerState != PointerState.dazing)
				OnEnterDazing ();
			return;
		}

		if (Physics.Raycast (ray, out hit))
		{
			// The first hitting frame only enters gazing, and filling starts on the next one. The
			// fill is not reset when the ray moves to another collider, only when it hits nothing
			// or the game pauses.
			if (pointerState != PointerState.gazing)
			{
				OnEnterGazing ();
			} else
			{
				OnGazing ();
			}
		} else if (pointerState != PointerState.dazing)
		{
			OnEnterDazing ();
		}
	}

	private void OnEnterDazing ()
	{
		pointerState = PointerState.dazing;
		image_markerGreen.fillAmount = 0f;
	}

	private void OnEnterGazing ()
	{
		pointerState = PointerState.gazing;
	}
	
	private void OnGazing ()
	{
		// At decideSpeed 0.8 the fill reaches 1 after about 1.25 seconds of gazing.
		image_markerGreen.fillAmount += Time.deltaTime * decideSpeed;
		if (image_markerGreen.fillAmount >= 1f)
		{
			// The collider hit on the filling frame gets the response. The camera is sent back
			// before the response, and the fill resets even when the collider has no responder.
			IGyroResponder response = hit.collider.GetComponent<IGyroResponder> ();
			if (response != null)
			{
				mover.HeadBack ();
				response.OnGazed ();
			}
			OnEnterDazing ();
		}
	}
}
