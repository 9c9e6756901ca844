/*
 * Holds an int kept between 0 and a positive max, with arithmetic and conversions that keep the
 * clamp.
 */
using UnityEngine;

[System.Serializable]
public struct IntRange
{
	[SerializeField] private int _value;
	[SerializeField] private int _max;

	public IntRange(int max, bool isMaximized = false)
	{
		_value = 0;
		_max = 0;
		this.max = max;
		this.value = isMaximized ? this.max : 0;
	}

	public IntRange(int value, int max)
	{
		_value = 0;
		_max = 0;
		// Max is set before value so the clamp uses it: IntRange(7, 5) ends as 5 of 5.
		this.max = max;
		this.value = value;
	}

	public int value{
		get{ return _value; }
		set{ _value = Mathf.Clamp (value, 0, max); }
	}

	public int max{
		get{ return _max; }
		// Zero or negative becomes 1, so a set max is at least 1.
		set{ _max = value > 0 ? value : 1; }
	}

	public float percent{
		get{ return (float)_value / _max; }
	}

	public int randomValue{
		get{ return Random.Range (_value, _max); }
	}

	public void Maximize ()
	{
		this.value = this.max;
	}

	public void Minimize ()
	{
		this.value = 0;
	}

	public bool IsMaximum ()
	{
		return this.value >= this.max;
	}

	/// 加法运算 IntRange + int
	public static IntRange operator +(IntRange input, int v)
	{
		// The struct arrives as a copy, so the caller sees the change only by assigning the
		// result; 8 of 10 plus 5 gives 10.
		input.value += v;
		return input;
	}

	/// 减法运算 IntRange - int
	public static IntRange operator -(IntRange input, int v)
	{
		input.value -= v;
		return input;
	}
		
	/// 类型转换 IntRange -> int
	public static implicit operator int(IntRange v)
	{
		return v.value;
	}

	/// 类型转换 IntRange -> string
	public static implicit operator string(IntRange v)
	{
		return v.value.ToString ();
	}
}
