/*
 * Random and grouping helpers for lists and arrays. GetRandomList picks distinct items,
 * GetRandomItem returns one item, and Shuffle permutes in place. Shuffle_Shufflable permutes only
 * the items marked as shufflable. FindRepeatItems and CombineRepeatItems work on a sorted copy of
 * a list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SelectExtension {

	#region 随机挑选
	/// <summary>
	/// Walks from the end and takes the item at i-1 with chance num/i, where num is the count still
	/// needed. Once num equals the items left, every one is taken, so exactly min(num, Count) items
	/// come back, in reverse source order. Example: with 3 items and num 1, the last is taken with
	/// chance 1/3, otherwise the middle with 1/2, otherwise the first.
	/// </summary>
	public static List<T> GetRandomList<T>(this List<T> source,int num) {
		List<T> selects  = new List<T>();

		for (int i = source.Count; i > 0; i--)
		{
			if (num <= 0)
			{
				break;
			}

			float probability = (float)num / i;
			if (Random.value <= probability)
			{
				selects.Add(source[i - 1]);
				num--;
			}
		}
		return selects;
	}

	/// <summary>
	/// Only the first range items are candidates, and a range above Count is clamped to Count.
	/// </summary>
	public static List<T> GetRandomList<T>(this List<T> source, int num, int range) {
		range = range > source.Count ? source.Count : range;

		List<T> selects  = new List<T>();
		for (int i = range; i > 0; i--)
		{
			if (num <= 0)
			{
				break;
			}
			float probability = (float)num / i;

			if (Random.value <= probability)
			{
				selects.Add(source[i - 1]);
				num--;
			}
		}
		return selects;
	}

	public static List<T> GetRandomList<T>(this T[] source,int num) {
		List<T> selects  = new List<T>();

		for (int i = source.Length; i > 0; i--)
		{
			if (num <= 0)
			{
				break;
			}

			float probability = (float)num / i;
			if (Random.value <= probability)
			{
				selects.Add(source[i - 1]);
				num--;
			}
		}
		return selects;
	}

	/// <summary>
	/// Items not picked go to remain, so selects and remain together hold every source item once,
	/// both in reverse source order.
	/// </summary>
	public static List<T> GetRandomList<T>(this List<T> source,int num, out List<T> remain)
	{
		List<T> selects  = new List<T>();
		remain = new List<T>();

		for (int i = source.Count; i > 0; i--)
		{
			if (num > 0) {
				float probability = (float)num / i;
				if (Random.value <= probability)
				{
					selects.Add(source[i - 1]);
					num--;
				}
				else {
					remain.Add(source[i-1]);
				}
			} else {
				remain.Add(source[i-1]);
			}

		}
		return selects;
	}

	#endregion

	#region 随机挑选一个

	/// <summary>
	/// source must be non-empty. Random.Range with int bounds excludes the upper bound, so the
	/// index runs from 0 to Count-1.
	/// </summary>
	public static T GetRandomItem<T>(this List<T> source) {
		int index = Random.Range (0, source.Count);
		return source[index];
	}

	/// <summary>
	/// Picks only among the first range items, with range clamped to Count.
	/// </summary>
	public static T GetRandomItem<T>(this List<T> source, int range) {
		range = range > source.Count ? source.Count : range;

		int index = Random.Range (0, range);
		return source[index];
	}

	public static T GetRandomItem<T>(this T[] source) {
		int index = Random.Range (0, source.Length);
		return source[index];
	}

	public static T GetRandomItem<T>(this T[] source, int range) {
		range = range > source.Length ? source.Length : range;
		
		int index = Random.Range (0, range);
		return source[index];
	}
	#endregion


	#region 打乱数组
	// 用Knuth-Durstenfeld洗牌算法
	public static void Shuffle<T>(this List<T> source) {
		T temp;
		int temp_index = 0;
		for (int i = source.Count - 1; i > 0; i--) {
			temp = source[i];
			// Swaps position i with a random position from 0 to i inclusive, so an item may stay
			// where it is. Lists of 0 or 1 items are left unchanged.
			temp_index = Random.Range(0, i+1);
			source[i] = source[temp_index];
			source[temp_index] = temp;
		}
	}

	public static void Shuffle<T>(this T[] source) {
		T temp;
		int temp_index = 0;
		for (int i = source.Length - 1; i > 0; i--) {
			temp = source[i];
			temp_index = Random.Range(0, i+1);
			source[i] = source[temp_index];
			source[temp_index] = temp;
		}
	}
	#endregion

	#region // 打乱 IShufflable 的子类 
	// 打乱带IShufflable标识的子类
	public static void Shuffle_Shufflable<T>(this List<T> source) where T : IShufflable {
		// Shufflable items are permuted only among the slots they already occupy, and every other
		// item keeps its index. Example: [A*, B, C*], with * marking shufflable items, can become
		// [C*, B, A*], but B stays at index 1.
		List<T> shufflable_List = new List<T>();
		List<T> unshufflable_List = new List<T>(); 

		for (int i = 0; i < source.Count; i++) {
			if (source [i].IsShufflable ()) {
				shufflable_List.Add (source [i]);
			} else {
				unshufflable_List.Add (source [i]);
			}
		}

		Shuffle<T> (shufflable_List);

		int shufflable_index = 0;
		int unshufflable_index = 0;
		for (int i = 0; i < source.Count; i++) {
			// Each slot is tested before it is overwritten, so this pass sees the same pattern of
			// shufflable slots as the first pass, provided IsShufflable gives the same answer for
			// each item.
			if (source [i].IsShufflable ()) {
				source [i] = shufflable_List [shufflable_index]; 
				shufflable_index++;
			} else {
				source [i] = unshufflable_List [unshufflable_index]; 
				unshufflable_index++;
			}
		}

	}
	// 对于数组
	public static void Shuffle_Shufflable<T>(this T[] source) where T : IShufflable {
		List<T> shufflable_List = new List<T>();
		List<T> unshufflable_List = new List<T>(); 

		for (int i = 0; i < source.Length; i++) {
			if (source [i].IsShufflable ()) {
				shufflable_List.Add (source [i]);
			} else {
				unshufflable_List.Add (source [i]);
			}
		}

		Shuffle<T> (shufflable_List);

		int shufflable_index = 0;
		int unshufflable_index = 0;
		for (int i = 0; i < source.Length; i++) {
			if (source [i].IsShufflable ()) {
				source [i] = shufflable_List [shufflable_index]; 
				shufflable_index++;
			} else {
				source [i] = unshufflable_List [unshufflable_index]; 
				unshufflable_index++;
			}
		}
	}

	#endregion


	#region // 找出列表中的重复项 //
	// 返回列表重复项
	public static List<T> FindRepeatItems<T>(this List<T> source) where T : System.IComparable<T> {
		// Works on a copy, so source keeps its order.
		List<T> temp_list = new List<T> ();

		for (int i = 0; i < source.Count; ++i) {
			temp_list.Add (source [i]);
		}

		temp_list.Sort ();
		// Walking down from the end, an item is removed unless it equals its left neighbour; only
		// such items and the first element remain. Example: [3,1,3,3,2] sorts to [1,2,3,3,3], the
		// loop leaves [1,3,3], and dropping the first gives [3,3], one entry per extra occurrence.
		for (int i = temp_list.Count-1; i > 0; --i) {
			if (!temp_list [i].Equals(temp_list[i-1])) {
				temp_list.RemoveAt (i);
			}
		}
		// The first element has no left neighbour so it always survives the loop; this drops it.
		// An empty source has none to drop.
		if (temp_list.Count > 0)
			temp_list.RemoveAt (0);
		return temp_list;
	}

	// 返回包含相同项的子列表
	public static List<List<T>> CombineRepeatItems<T>(this List<T> source) where T : System.IComparable<T>
	{
		// Returns one sub-list per distinct value, in ascending order, each holding every copy of
		// that value. Example: [2,1,2] gives [[1],[2,2]], and an empty source gives an empty list.
		List<List<T>> return_list = new List<List<T>>();
		List<T> temp_list = new List<T> ();

		// 排序
		for (int i = 0; i < source.Count; ++i) {
			temp_list.Add (source [i]);
		}
		temp_list.Sort ();
		if (temp_list.Count == 0)
			return return_list;

		List<T> child_list = new List<T>();
		return_list.Add (child_list);
		child_list.Add(temp_list[0]); // 添加首个元素
		for (int i = 1; i < temp_list.Count;++i) { // 从下一个元素开始
			// Sorting places equal items next to each other, so a new group starts only where
			// CompareTo reports a change.
			if (temp_list[i].CompareTo(temp_list[i-1]) != 0) {
				child_list = new List<T> ();
				return_list.Add (child_list);
			}
			child_list.Add (temp_list[i]);
		}
		return return_list;
	}
	#endregion 
}
