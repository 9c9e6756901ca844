/*
 * Declares seven named tags; None comes first, so it is the default value.
 */
using UnityEngine;

public enum AnimTag
{
	None,
	Idol,
	Attack,
	Hurt,
	IsSelect,
        Dead,
        ZoomIn,
}
