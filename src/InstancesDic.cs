using System.Collections.Generic;

/// <summary>
/// Each T has one static dictionary shared by every caller.
/// </summary>
public class InstancesDic<T> where T :new()
{
	/// <summary>
	/// 泛型字典，都可以加入键值
	/// </summary>
	public static Dictionary<int,T> dic = new Dictionary<int,T>();

	/// <summary>
	/// Creates the instance.
	/// </summary>
	/// <param name="key">Key.</param>
	public static void CreateInstance(int key)
	{
		// A duplicate key keeps the existing instance; nothing is replaced.
		if (!dic.ContainsKey (key)) 
		{
			dic.Add (key,new T ());
		}
	}

	/// <summary>
	/// 字典中实例的数量
	/// </summary>
	/// <value>The count.</value>
	public static int count
	{
		get{ return dic.Count;}
	}
}	
