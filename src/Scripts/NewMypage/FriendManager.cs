/*
 * Flat records of a unit's sortable stats. ParamBase fills attribute, rarity, type and
 * ability-adjusted HP, attack and cost from a unit definition and its owned character data.
 * UnitInfo wraps a player's owned unit, and FriendItem wraps another user, taking its stats from
 * that user's leader.
 */
using Net;

namespace SortUnit
{
	public class ParamBase
	{
		public int attr;
		public int hp;
		public int atk;
		public int cost;
		public int rare;
		public int type1;
		public uint abilityLevel;
		
		/// <summary>
		/// HP and attack come from the character level plus assist parameters; cost depends on
		/// ability_count.
		/// </summary>
		protected void SetParam(Unit unit, CharaData unitData)
		{
			var aP = UnitBase.GetAssistParam(unitData);
			var uV = unitData.chara_level;

			abilityLevel = unitData.ability_count;
			attr = unit.attr;
			hp = UnitBase.GetHpWithAbility(unit, uV, aP);
			atk = UnitBase.GetAtkWithAbility(unit, uV, aP);
			cost = unit.CostWithAbility(unitData.ability_count);
			rare = unit.rare;
			type1 = unit.type;
		}
	}
	
	public class UnitInfo : ParamBase
	{
		public uint id;
		public Net.CharaData unitData;
		public uint maxLevel;
		public int isFavorite;
		public int getDate;
		public uint skillId;
		public bool isUseNowDeck;
		public bool isUseAnyDeck;
		public bool isEvoEnabled = false;
		public bool isEvo2Enabled = false;
		
		public int skillUp;
		public int abiUp;
		public bool isSkillUp{
			get{ return skillUp > 0;}
		}
		public bool isAbiUp{
			get{ return abiUp > 0;}
		}
		
		
		/// <summary>
		/// Sets only id, leaving unitData and all stats unset.
		/// </summary>
		public UnitInfo(uint id)
		{
			this.id = id;
		}
		public UnitInfo(CharaData unitData)
		{
			this.unitData = unitData;
			// With null data, every stat, skillId and maxLevel keep their defaults.
			if (unitData == null) return;
			var exD = SingleObject<ExternalData>.instance;
			var unit = exD.GetUnit(unitData.chara_id);
			SetParam(unit, unitData);
			skillId = unit.skillId;
			maxLevel = unit.maxLevel;
		}
	}
	
	public class FriendItem : ParamBase
	{
		public int index;
		public UserInfo fm;
		public string blankTime;
		public bool isNew = false;
		public int isFavorite;
		public bool isNewUser = false;
		public bool isJoin;
		public bool isSneak = true;
		
		public FriendItem(UserInfo userInfo)
		{
			var exD = SingleObject<ExternalData>.instance;
			fm = userInfo;			
			// A null user leaves fm null and all stats zero.
			if (userInfo == null) return;
			var unit = exD.GetUnit(userInfo.leader.chara_id);
			SetParam(unit, fm.leader);
		}
	}
}
