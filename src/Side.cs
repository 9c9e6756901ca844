/*
 * Declares two sides, Left as zero, and a generic one-argument event delegate.
 */
using UnityEngine;

public enum Side 
{
	Left = 0,
	Right
}

public delegate void StateEventHandler<T>(T trans);
