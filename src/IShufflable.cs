using UnityEngine;

/// <summary>
/// 是否参与反转功能
/// </summary>
public interface IShufflable {
	/// <summary>
	/// Determines whether this instance is shufflable.
	/// </summary>
	/// <returns><c>true</c> if this instance is shufflable; otherwise, <c>false</c>.</returns>
	bool IsShufflable();
}
