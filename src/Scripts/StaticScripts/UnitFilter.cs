/*
 * Stores bit masks of chosen attributes, types and rarities, and tests units against them. Each
 * setter turns a bool array into a mask in which element i sets bit i. IsMeets checks the
 * attribute and rarity masks, and its overloads first resolve a list entry or a friend to a Unit.
 * The == operator compares all three masks by value.
 */
using UnityEngine;
using System;

public class UnitFilter
{
	int		attrs;
	int		types;
	int		rares;
	
	public UnitFilter()
	{
		attrs = 0;
		types = 0;
		rares = 0;
	}

	int ConvertToFlag(bool[] args)
	{
		int retval = 0;
		for (int i = 0; i < args.Length; i++) {
			if(args[i])
			{
				// The bit index wraps at 32 through & 0x1f, so element 32 sets bit 0 again.
				retval |= (1 << (i & 0x1f));
			}
		}
		return retval;
	}
	
	public void SetAttributes(bool[] _attributes) { attrs = ConvertToFlag(_attributes); }
	public void SetRares(bool[] _rares) { rares = ConvertToFlag(_rares); }
	public void SetTypes(bool[] _types) { types = ConvertToFlag(_types); }

	public bool IsMeets(Unit _unit)
	{
		bool retval = true;
		// Attributeの検索
		retval &= (0 != ((1 << ((_unit.attr - 1) & 0x1f)) & attrs));
		
		// Rareの検索
		if(_unit.rare <= 6){
			// Rarities 1 to 6 map to bits 0 to 5. For rare 3, the bit tested is 1 << 2 = 4.
			retval &= (0 != ((1 << ((_unit.rare - 1) & 0x1f)) & rares));
		}else{
			// Rarity 90 or higher matches only when bit 6 (value 64) is set, and rarities 7 to 89
			// never match.
			retval &= (_unit.rare >= 90 && 0 != (64 & rares));
		}
		
		return retval;
	}
	
	public bool IsMeets(InfiniteScrollItemUnitList.UnitListData _unit){ return IsMeets(_unit.unit); }
	public bool IsMeets(InfiniteScrollFriendListItem.Friend _friend){
		Unit unitData = SingleObject<ExternalData>.instance.GetUnit(_friend.friendData.chara_id);
		
		return IsMeets(unitData);
	}

	public override bool Equals(object obj) 
	{
		return base.Equals(obj);
	}
	public override int GetHashCode() 
	{
		return base.GetHashCode();
	}
	/// <summary>
	/// Reference and null checks run first, so null comparisons never call Equals. Equals stays
	/// reference-based.
	/// </summary>
	public static bool operator ==(UnitFilter luf, UnitFilter ruf) {
		// 同じ参照(null同士も含む)ならtrue
		if (object.ReferenceEquals(luf, ruf))
			return true;
		
		// nullとの比較もGetHashCode,Equalsを呼ばないようにする
		if ((object)luf == null || (object)ruf == null)
			return false;
		
		if (luf.attrs == ruf.attrs
		    && luf.types == ruf.types
		    && luf.rares == ruf.rares)
			return true;
		else
			return false;
	}
	public static bool operator !=(UnitFilter luf, UnitFilter ruf) {
		return !(luf == ruf);
	}
}
