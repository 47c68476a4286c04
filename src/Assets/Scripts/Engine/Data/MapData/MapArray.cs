/*
 * Stores an 11 by 11 int grid as 11 MapLine rows, each built in the constructor so the indexer
 * never meets a null row; Clone copies every row.
 */
using UnityEngine;

[System.Serializable]
public class MapArray
{
	public MapLine[] lines = new MapLine[11];

	public MapArray()
	{
		for (var i = 0; i < lines.Length; ++i)
		{
			lines[i] = new MapLine();
		}
	}

	public MapArray Clone()
	{
		MapArray arr = new MapArray();
		for (var i = 0; i < lines.Length; ++i)
		{
			arr.lines[i] = lines[i].Clone();
		}
		return arr;
	}

	public int this[int x, int y]
	{
		get
		{
			return lines[y].chips[x];
		}

		set
		{
			lines[y].chips[x] = value;
		}
	}

	public int[,] ToArray()
	{
		int[,] arr = new int[11, 11];
		for (int y = 0; y < 11; y++)
		{
			for (int x = 0; x < 11; x++)
			{
				// Storage is indexed by row y first, but the result is indexed x first, so arr[x,
				// y] still equals this[x, y].
				arr[x, y] = lines[y].chips[x];
			}
		}
		return arr;
	}
}
