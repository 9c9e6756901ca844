using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 资源树，记录资源文件层级以及具体资源， 提供遍历功能。
/// </summary>
public class ResTree<T>where T: UnityEngine.Object
{
	public T[] res;//具体资源
	string _path;//路径
	// 子目录
	public List<ResTree<T>> subFolder = new List<ResTree<T>>();
	public ResTree (string path)
	{
		_path = path;
	}

	/// <summary>
	/// 获取当前目录路径
	/// </summary>
	/// <value>The path.</value>
	public string path
	{
		get{ return _path; }
	}

	/// <summary>
	/// 添加子目录
	/// </summary>
	/// <param name="path">Path.</param>
	public void AddSubFolder(string path)
	{
		// Child path is parent path plus "/" plus name, e.g. "Cards" and "Red" give "Cards/Red",
		// the form Resources.LoadAll expects.
		subFolder.Add (new ResTree<T> (_path + "/" + path));
	}

	/// <summary>
	/// 子目录索引器。 ResTree[id]
	/// </summary>
	/// <param name="id">Identifier.</param>
	public ResTree<T> this [int id]
	{
		get{ 
			// Ids at or past the count give null instead of throwing.
			if (id >= subFolder.Count)
				return null;
			return subFolder [id]; 
		}
		set{ subFolder [id] = value; }
	}

	/// <summary>
	/// 加载当前目录及子目录下所有资源
	/// </summary>
	public void LoadResources()
	{
		// 递归加载
		if (subFolder.Count == 0) 
		{
			// Only leaf folders load assets; a folder with subfolders leaves its own res unset.
			res = Resources.LoadAll<T> (path);
			return;
		}

		for(int i = 0; i < subFolder.Count; i ++)
		{
			subFolder[i].LoadResources();
		}
	}

}
