/*
 * Lays out the board cells and moves cards over them. Init builds a fixed 7 by 5 grid of
 * MapTrigger cells and listens to game state changes. Setting size picks a rows-by-columns entry
 * from the sizes table, scales the root so that layout spans scale units, and rebuilds the used
 * coordinates (curCoords) and the locked cells. GetPosition turns a coordinate into a cell's world
 * position. The roll routine scrolls cards down with wraparound before snapping them back to
 * curCoords.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManager : MonoBehaviour
{
	public enum RollState
	{
		Init,
		Stop,
		Rolling,
		OneStepEnd,
		RollEnd,
	}
	[Header ("在编辑器赋值")]
	public Transform mapSpawnRoot;
	public GameObject mapTriggerPrefab;
	private int _size;
	public static List<Int2> curCoords;
	private float endY;

	private Vector3 offset;
	private Grid<MapTrigger> map;
	private readonly int maxRow = 7;
	private readonly int maxCol = 5;
	private static int[,] sizes = {
		{ 3, 3 },
		{ 3, 3 },
		{ 3, 3 },
		{ 3, 3 },
		{ 4, 3 },
		{ 4, 4 },
		{ 5, 4 },
		{ 5, 5 },
		{ 5, 5 },
	};
	public static List<Int2> lockCoords = new List<Int2> ();

	public static MapManager instance;
	public int scale = 550;
	private float rollSpeed = 20;

	public static IEnumerator RollCardsRoutine (List<Card> cards)
	{
		yield return instance._RollCardsRoutine (cards);
	}

	/// <summary>
	/// cards[i] is snapped to curCoords[i] at the end, so the list must follow curCoords order and
	/// be no longer; cards[0] sets the reference height.
	/// </summary>
	private IEnumerator _RollCardsRoutine (List<Card> cards)
	{
		GameManager.instance.effectAudio.clip = GameRes.instance.slotsClip;
		GameManager.instance.effectAudio.Play ();
		bool repeat = false;
		float yPosBeforeRoll = cards [0].transform.position.y;
		while (!repeat)
		{
			Vector3 translation = Vector3.down * Time.deltaTime * rollSpeed;//control speed here
			for (int i = 0; i < cards.Count; i++)
			{
				cards [i].transform.Translate (translation);
				// A card at or below endY jumps up by offset, which mirrors it across world y 0;
				// the first loop ends after the frame in which any card wraps.
				if (cards [i].transform.position.y <= endY)
				{
					cards [i].transform.position += offset;
					repeat = true;
				}
			}
			yield return null;
		}
		while (cards [0].transform.position.y > yPosBeforeRoll)
		{
			Vector3 translation = Vector3.down * Time.deltaTime * rollSpeed;//control speed here
			for (int i = 0; i < cards.Count; i++)
			{
				cards [i].transform.Translate (translation);
				if (cards [i].transform.position.y <= endY)
				{
					cards [i].transform.position += offset;
				}
			}
			yield return null;
		}
		for (int i = 0; i < cards.Count; i++)
		{
			cards [i].transform.position = GetPosition (curCoords [i]);
		}
		yield return null;
	}

	public static Vector3 GetPosition (Int2 coord)
	{
		return instance.map [coord].thisTran.position;
	}

	public static int size { 
		get
		{
			return instance._size;
		}
		set
		{
			if (value > 0)
			{
				if (instance._size == value)
					return;
				// Non-positive values reset to 0 and always rebuild, and the same value returns
				// early. Values above the top index clamp to 8, so setting 12 from 5 gives 8, and
				// setting 12 again at 8 returns early.
				if (value > sizes.GetLength (0) - 1 && instance._size == sizes.GetLength (0) - 1)
					return;
				instance._size = Mathf.Clamp (value, 0, sizes.GetLength (0) - 1);
			} else
			{
				instance._size = 0;
			}

			instance.UpdateSize ();
		}
	}

	private void UpdateSize ()
	{
		// Index 0 is rows and index 1 is columns. For size 5 (4 by 4): column 1.5, height 2.5,
		// scaleX 550/4 = 137.5, scaleY 137.5 * 1.15 = 158.125, so the root sits at (-206.25,
		// -395.3125).
		float column = (sizes [_size, 1] - 1) * 0.5f;
		float height = (sizes [_size, 0] + 1) * 0.5f;
		float scaleX = (float)scale / sizes [_size, 1];
		float scaleY = 1.1f;
		if (_size <= 4)
		{
			scaleY = 1.2f;
		} else if (_size <= 6)
		{
			scaleY = 1.15f;
		}

		scaleY = (float)scale / sizes [_size, 0] * scaleY;

		mapSpawnRoot.localPosition = new Vector3 (-column * scaleX, -height * scaleY);
		mapSpawnRoot.localScale = new Vector3 (scaleX, scaleY, 1);
		endY = mapSpawnRoot.position.y;
		// The wrap offset sends a card from endY to -endY; with endY -3 it moves up 6.
		offset = new Vector3 (0, -2 * endY, 0);
		curCoords = GetCurCoords ();
		ClearLock ();
		SetLockCoords ();
		for (int i = 0; i < lockCoords.Count; i++)
		{
			map [lockCoords [i]].obj_lock.SetActive (true);
		}
	}

	private void EnableMapTriggerCollider ()
	{
		for (int i = 0; i < curCoords.Count; i++)
		{
			map [curCoords [i]].m_collider.enabled = true;
		}
	}

	private void DisableMapTriggerCollider ()
	{
		for (int i = 0; i < map.Length; i++)
		{
			map [i].m_collider.enabled = false;
		}
	}

	private List<Int2> GetCurCoords ()
	{
		// Sizes 0 and 1 use the four corners of the 3 by 3 block, size 2 the six cells off its
		// diagonal, and larger sizes the ring of their rows by columns.
		if (_size == 0)
		{
			return GetCoords_Four ();
		} else if (_size == 1)
		{
			return GetCoords_Four ();
		} else if (_size == 2)
		{
			return GetCoords_Six ();
		} else if (_size < sizes.GetLength (0))
		{
			return GetCoords_Other (sizes [_size, 0], sizes [_size, 1]);
		}
		return null;
	}

	public static void ClearLock ()
	{
		for (int i = 0; i < instance.map.Length; i++)
		{
			instance.map [i].obj_lock.SetActive (false);
		}
	}

	private void SetLockCoords ()
	{
		lockCoords.Clear ();
		// The locked cells are those inside the 3 by 3 block that the chosen layout leaves out,
		// apart from the centre (2,1).
		if (_size <= 1)
		{
			lockCoords.Add (new Int2 (1, 1));
			lockCoords.Add (new Int2 (2, 0));
			lockCoords.Add (new Int2 (2, 2));
			lockCoords.Add (new Int2 (3, 1));
		} else if (_size == 2)
		{
			lockCoords.Add (new Int2 (1, 0));
			lockCoords.Add (new Int2 (3, 2));
		}
	}

	private List<Int2> GetCoords_Two ()
	{
		List<Int2> list = new List<Int2> ();
		list.Add (new Int2 (2, 0));
		list.Add (new Int2 (2, 2));
		return list;
	}

	private List<Int2> GetCoords_Four ()
	{
		List<Int2> list = new List<Int2> ();
		list.Add (new Int2 (1, 2));
		list.Add (new Int2 (3, 0));
		list.Add (new Int2 (1, 0));
		list.Add (new Int2 (3, 2));
		return list;
	}

	private List<Int2> GetCoords_Six ()
	{
		List<Int2> list = new List<Int2> ();
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// i + j equals 2i only when j equals i, so the three diagonal cells are skipped.
				if (i + j == i * 2)
					continue;
				list.Add (new Int2 (i + 1, j));
			}
		}
		return list;
	}

	private List<Int2> GetCoords_Other (int row, int col)
	{
		List<Int2> list = new List<Int2> ();
		for (int i = 0; i < row; i++)
		{
			for (int j = 0; j < col; j++)
			{
				if (i > 0 && i < row - 1 && j > 0 && j < col - 1)
					continue;
				// Rows are shifted by one, so layouts start at grid row 1; a 4 by 3 ring holds 10
				// cells.
				list.Add (new Int2 (i + 1, j));
			}
		}
		return list;
	}

	void Awake ()
	{
		instance = this;
	}

	public static void Init ()
	{
		instance._Init ();
	}

	private void _Init ()
	{
		mapSpawnRoot.localScale = new Vector3 (100, 100, 100);
		map = new Grid<MapTrigger> (maxRow, maxCol);
		for (int i = 0; i < maxRow; i++)
		{
			for (int j = 0; j < maxCol; j++)
			{
				GameObject obj = Instantiate (mapTriggerPrefab, mapSpawnRoot);
				// Columns go along local x and rows along local y, one unit apart before
				// UpdateSize scales the root.
				obj.transform.localPosition = new Vector3 (j, i);
				map [i, j] = obj.GetComponent<MapTrigger> ();
				map [i, j].Init (new Int2 (i, j));
			}
		}
		GameManager.instance.perform_state_Event -= OnStateChange;
		GameManager.instance.perform_state_Event += OnStateChange;
	}

	void OnStateChange (GameManager.Translate tran)
	{
		// Only cells of the current layout get colliders in Play; any other state disables all of
		// them.
		switch (tran)
		{
			case GameManager.Translate.Play:
				EnableMapTriggerCollider ();
				break;

			default: 
				DisableMapTriggerCollider ();
				break;
		}
	}
}
