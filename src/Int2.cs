/// <summary>
/// A grid coordinate: x is the row, y the column. Two coordinates with the same x and y are Equal.
/// </summary>
[System.Serializable]
public struct Int2
{
	public int x;
	public int y;

	public Int2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
