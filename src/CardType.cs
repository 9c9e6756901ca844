/*
 * Declares card kinds, with None as zero so unset fields read None.
 */
using UnityEngine;

public enum CardType {
	None = 0,
	Spin,
	Goal,
	Wrong
}
