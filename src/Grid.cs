using UnityEngine;

/**
 * 通用格子类
 * 使用简单数学方法实现了从一维数组到二维数组转换 
 */
public struct Grid<T> where T:class
{
	/// <summary>
	/// Grid is a struct, but its copies share these arrays, so a write through one copy shows in
	/// all of them.
	/// </summary>
	private T[,] arr;
	private Int2[] indexArr;

	private int _maxRow;
	private int _maxCol;
	private int _length;

	public Grid(int row, int col)
	{
		_maxRow = row;
		_maxCol = col;
		_length = row * col;

		// 初始化二维数组
		arr = new T[row,col];
		// 初始化线性索引数组，两个作用:
		// 1. 当索引为线性时，遍历数组 O(1)
		indexArr = new Int2[_length];
		// 2. 将线性索引 转化为 二维数组索引
		for(int i = 0; i < _length; i++)
		{
			// Row-major order: with 4 columns, id 9 gives row 2, col 1.
			indexArr[i].x = i / _maxCol;
			indexArr[i].y = i % _maxCol;
		}
	}

	public int MaxRow{
		get{ return _maxRow; }
	}

	public int MaxCol{
		get{ return _maxCol; }
	}

	/// <summary>
	/// Gets the length of the grid.
	/// </summary>
	/// <value>The length.</value>
	public int Length{
		get{ return _length; }
	}

	public T this[int id]
	{
		get{ 
			// Ids must be in 0..Length-1; there is no bounds check here.
			return arr[indexArr[id].x, indexArr[id].y];
		}
		set{ arr[indexArr[id].x, indexArr[id].y] = value;}
	}

	/// <summary>
	/// 通过二维数组索引，获取grid[row,col]
	/// </summary>
	/// <value>The <see cref="Grid{T}"/> at <c>(row, col)</c>.</value>
	public T this[int row, int col]
	{
		get{ 
			// Any coordinate outside the grid reads as null, which T: class allows; the setter has
			// no such check.
			if(row < 0 || row >= this._maxRow)
				return null;
			if(col < 0 || col >= this._maxCol)
				return null;
			return arr[row,col];
		}
		set{ arr[row,col] = value;}
	}

	/// <summary>
	/// 通过Int2类型的二维数组索引，获取grid[coord.x,coord.y]
	/// </summary>
	/// <value>The <see cref="Grid{T}"/> at <c>[coord]</c>.</value>
	public T this[Int2 coord]
	{
		get{ 
			// Same bounds rule as the row, col indexer: out of range reads null.
			if(coord.x < 0 || coord.x >= this._maxRow)
				return null;
			if(coord.y < 0 || coord.y >= this._maxCol)
				return null;
			return arr[coord.x,coord.y];
		}
		set{ arr[coord.x,coord.y] = value;}
	}


	/// <summary>
	/// Gets the grid row.
	/// 线性索引id -> 二维索引row
	/// </summary>
	/// <returns>The grid row.</returns>
	/// <param name="id">Identifier.</param>
	public int GetRow(int id)
	{
		// Needs an id in 0..Length-1.
		return indexArr[id].x;
	}

	/// <summary>
	/// Gets the grid col.
	/// 线性索引id -> 二维索引col
	/// </summary>
	/// <returns>The grid col.</returns>
	/// <param name="id">Identifier.</param>
	public int GetCol(int id)
	{
		return indexArr[id].y;
	}

}
