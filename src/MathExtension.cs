/*
 * Small extension helpers for range tests, int/bool conversion, and formatting seconds as a clock
 * string.
 */
using UnityEngine;


public static class MathExtension {

	// 值是否在某区间内(包含边界)
	public static bool In(this float value, float left, float right) {
		// Both bounds count as inside the range.
		if (value < left || value > right) {
			return false;
		} else {
			return true;
		}
	}

	// 数值转bool
	public static bool ToBool(this int value) {
		return value == 0 ? false : true;
	}

	// bool 转数值
	public static int ToInt(this bool value) {
		return value == true ? 1 : 0;
	}

	public static string ToSecond(this float value) {
		// Exactly zero shows placeholder dashes instead of a time.
		if (value == 0) {
			return "--:--";
		}

		// Rounding up first turns 75.2 into 76, which prints "01:16". Minutes are not capped, so
		// 3600 prints "60:00".
		value = Mathf.Ceil (value);
		return string.Format("{0:00}:{1:00}", (int)(value/60), (int)(value%60));
	}

}
