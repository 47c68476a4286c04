/*
 * Records where eggs and gems are placed in a battle, keyed by wave index and position within the
 * wave; a gem also carries a rarity. Each map class keeps a list and searches it by those two
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;


public class DistributeEggs
{
	public int	waveIndex;
	public int	index;

	public DistributeEggs(int waveIndex,int index)
	{
		this.waveIndex = waveIndex;
		this.index	   = index;
	}
}


/// <summary>
/// Battle map.
/// </summary>
public class DistributeMapEggs
{
	public List<DistributeEggs> eggs = new List<DistributeEggs>();

	/// <summary>
	/// Linear scan that returns the first entry matching both keys, or null. Duplicates after the
	/// first are never returned.
	/// </summary>
	public DistributeEggs Search(int waveIndex,int index)
	{
		foreach(DistributeEggs egg in eggs)
		{
			if(egg.waveIndex == waveIndex && egg.index == index )
			{
				return egg;
			}
		}
		return null;
	}
}
public class DistributeGems
{
	public int	waveIndex;
	public int	index;
	public int	rarity;

	public DistributeGems(int waveIndex,int index,int rarity)
	{
		this.waveIndex = waveIndex;
		this.index	   = index;
		this.rarity	   = rarity;
	}
}


/// <summary>
/// Battle map.
/// </summary>
public class DistributeMapGems
{
	public List<DistributeGems> gems = new List<DistributeGems>();
	
	/// <summary>
	/// Same first-match-or-null scan as the egg search, over the gem list.
	/// </summary>
	public DistributeGems Search(int waveIndex,int index)
	{
		foreach(DistributeGems gem in gems)
		{
			if(gem.waveIndex == waveIndex && gem.index == index )
			{
				return gem;
			}
		}
		return null;
	}
}
