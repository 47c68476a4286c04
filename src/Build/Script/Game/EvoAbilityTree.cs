/*
 * Maps unit ids to lists of ids held in two parallel lists, with lookup by binary search;
 * GetBinName gives the table's load name.
 */
using System.Collections.Generic;

public class EvoAbilityTree
{
	public class Contents
	{
		public List<uint> dat = new List<uint>();

		public Contents() {}

		public Contents(List<uint> _dat)
		{
			dat = new List<uint>(_dat);
		}
		
		public uint this[int indexer]
		{
			get{return dat[indexer];}
		}
	}
	
	public List<uint> unitIds = new List<uint>();
	public List<Contents> evoIds = new List<Contents>();

	public EvoAbilityTree() {}
	
	/// <summary>
	/// unitIds must be sorted ascending and line up index by index with evoIds. Returns the stored
	/// list itself on a hit, and a fresh empty list on a miss or an empty table.
	/// </summary>
	public List<uint> Find(uint unitId )
	{
		int tmpLenght = unitIds.Count;
		int max = tmpLenght > 0 ? tmpLenght - 1 : -1;
		int min = 0;
		while (min <= max)
		{
			int mid = (min + max) >> 1;
			if (unitId > unitIds [mid]) 
			{
				min = mid + 1;
			} else if (unitId < unitIds [mid]) 
			{
				max = mid - 1;
			} else 
			{
				return evoIds[mid].dat;
			}
		}
		return new List<uint>();
	}
	
	public static string GetBinName()
	{
		return "UnitDataBin/EvolutionAbilityTable";
	}
}
