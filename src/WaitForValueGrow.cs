using UnityEngine;

/// <summary>
/// Each time it is yielded, calls its handler every frame with a share that grows with game time
/// from 0 to 1 over the duration, the last call exactly 1, then lets the coroutine go on.
/// </summary>
public class WaitForValueGrow : CustomYieldInstruction
{
	private float duration;
	private System.Action<float> growInPercent;
	private float startTime = -1;

	public WaitForValueGrow(float duration, System.Action<float> growInPercent)
	{
		this.duration = duration;
		this.growInPercent = growInPercent;
	}

	public override bool keepWaiting
	{
		get
		{
			if (startTime < 0)
			{
				startTime = Time.time;
			}
			float percent = Mathf.Clamp01((Time.time - startTime) / duration);
			growInPercent(percent);
			if (percent < 1)
			{
				return true;
			}
			// Ready to be yielded again.
			startTime = -1;
			return false;
		}
	}
}
