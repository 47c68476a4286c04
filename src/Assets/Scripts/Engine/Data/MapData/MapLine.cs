/*
 * One grid row of 11 chip values; Clone copies each value into a new array.
 */
using UnityEngine;

[System.Serializable]
public class MapLine
{
	public int[] chips = new int[11];

	public MapLine()
	{
	}

	public MapLine Clone()
	{
		MapLine l = new MapLine();
		for (var i = 0; i < l.chips.Length; ++i)
		{
			l.chips[i] = chips[i];
		}
		return l;
	}
}
