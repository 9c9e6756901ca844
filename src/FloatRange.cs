using UnityEngine;
using System.Collections;


[System.Serializable]
public struct FloatRange
{
	[SerializeField] private float _value;
	[SerializeField] private float _max;

	public FloatRange(float m, bool isMaximized = false)
	{
		_max = m;
		_value = isMaximized ? _max : 0;
	}

	public float value{
		get{ return _value; }
		set{ _value = Mathf.Clamp (value, 0, max); }
	}

	public float max{
		get{ 
			// Repairs a zero max, e.g. in a default struct, to 1, so percent never divides by
			// zero.
			_max = (_max > 0) ? _max : 1; 			
			return this._max;
		}
		set{ _max = value > 0 ? value : 1; }
	}

	public float percent{
		get{ return value / max; }
	}

	public int seconds
	{
		get{ 
			// Whole seconds within the current minute, e.g. 125.7 gives 5.
			return Mathf.FloorToInt (value % 60);
		}
	}

	public int millisecond
	{
		get{ 
			// The fraction of a second in sixtieths, e.g. 125.5 gives 30.
			return Mathf.FloorToInt (value * 60 % 60);
		}
	}

	public float randomValue{
		// The float Random.Range can return max itself.
		get{ return Random.Range (value, max); }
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

	public IEnumerator Grow(float increment, float duration, System.Action<FloatRange> onGrow)
	{
		// The iterator grows a copy of this struct, so each step is handed to onGrow for the
		// caller to store. The target is fixed before the loop; per-frame steps may overshoot, so
		// the value is set to it afterwards, still clamped.
		float end_value = this.value + increment;
		float timer = 0;
		float deltaValue = 0;
		while(timer < duration)
		{
			timer += Time.deltaTime;
			deltaValue = Time.deltaTime * increment / duration;
			this.value = this.value + deltaValue;
			onGrow(this);
			yield return null;
		}

		// 后处理
		this.value = end_value;
		onGrow(this);
		Debug.Log(" end_value  = " + this.value);
	}
	public static FloatRange operator +(FloatRange input, float v)
	{
		input.value += v;
		return input;
	}

	public static FloatRange operator -(FloatRange input, float v)
	{
		input.value -= v;
		return input;
	}

	public static implicit operator float(FloatRange v)
	{
		return v.value;
	}
}
