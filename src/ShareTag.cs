using UnityEngine;

/// <summary>
/// 分享标签
/// </summary>
public enum ShareTag
{
	/// <summary>
	/// The numbers are explicit, so reordering the members keeps them.
	/// </summary>
	None = 0,// 不分享
	PlayerLocal = 1,// 分享本机截图
	PlayerClient = 2,// 分享服务器截图
}
