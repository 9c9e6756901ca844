using UnityEngine;

/// <summary>
/// 游戏得到的奖品类型
/// </summary>
public enum RewardType { 
	/// <summary>
	/// Default(RewardType) is None; Small and Big follow as 1 and 2.
	/// </summary>
	None = 0, // 未知
	Small, // 小奖品
	Big // 大奖品 
}
