/*
 * Declares codes 0 to 4 for four directions and Bomb, with None at -1.
 */
using UnityEngine;

public enum Arrow 
{
	//0,1,2,3,4
	// 通知卡牌方向
	None = -1,
	Up = 0,
	Down = 1,
	Left = 2,
	Right = 3,
	Bomb = 4,
}
