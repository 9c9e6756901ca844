/// <summary>
/// 陀螺注视响应接口
/// </summary>
public interface IGyroResponder {
	/// <summary>
	/// Called on an object that implements this when it is gazed at.
	/// </summary>
	void OnGazed();
}
