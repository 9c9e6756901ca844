/*
 * Shares yield instructions, so coroutines reuse one WaitForSeconds per duration and one
 * end-of-frame and one fixed-update wait instead of creating new ones each time.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Yielders
{
	static Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(100);
	// 缓存get
	public static WaitForSeconds Get(float seconds)
	{
		// Keys are exact float values, so 0.5f and 0.5000001f get separate cached entries. The
		// capacity of 100 is only an initial size, not a limit.
		if(!_timeInterval.ContainsKey(seconds))
			_timeInterval.Add(seconds, new WaitForSeconds(seconds));
		return _timeInterval[seconds];
	}

	static WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();
	public static WaitForEndOfFrame EndOfFrame { get { return _endOfFrame; } }

	static WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate();
	public static WaitForFixedUpdate FixedUpdate { get { return _fixedUpdate; } }
}
