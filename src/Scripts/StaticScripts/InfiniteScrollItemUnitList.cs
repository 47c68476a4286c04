/*
 * Builds one row of an infinite-scroll unit list. Awake creates five icon slots laid out
 * horizontally under the row. UpdateIconBaseData fills each slot from the row's units list. Slot i
 * of the row maps to global index i + listNo * 5 in scrollUnitList.units, and that index decides
 * whether a slot shows data or an empty state. The nested UnitListData pairs a Unit with a
 * character's stats, and provides the static comparators and filter used to order and narrow lists
 * of entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InfiniteScrollItemUnitList : InfiniteScrollItemBase
{
	public InfiniteScrollUnitList scrollUnitList;

	/// <summary>
	/// Slots per row. Awake creates exactly this many icons, and UpdateIconBaseData uses it to turn
	/// the row number into a global list index.
	/// </summary>
	public const int	UNIT_LIST_ICON_COUNT = 5;
	/// <summary>
	/// Horizontal spacing between slot centers. With the -280 start, slots sit at x = -280, -140,
	/// 0, 140, 280.
	/// </summary>
	public const float	UNIT_ICON_MARGIN = 140.0f;

	private Transform 	m_transform;

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	
	/// <summary>
	/// Entries shown by this row, one per slot in order. It may hold fewer than five, and trailing
	/// slots then take the eject state.
	/// </summary>
	public List<UnitListData> units;
	public List<BoxCollider> unitColliders;
	/// <summary>
	/// Icon components indexed by slot. Awake appends to this list, so it must already exist before
	/// Awake runs, and UpdateIconBaseData reads all five indices.
	/// </summary>
	public List<UnitIconBase> UnitBases;
	/// <summary>
	/// Forwarded unchanged to every icon's EditUnitData call.
	/// </summary>
	public InfiniteScrollItemBase.SortType sortType = SortType.None;

	public override void Awake ()
	{
		base.Awake();
		m_transform = transform;

		for (int i = 0; i < UNIT_LIST_ICON_COUNT; i++){
			// Each slot is an icon base with a texture child parented at its origin, and the
			// child's UITexture is handed to the base as iconTexture.
			GameObject unitIconBase = GameObject.Instantiate(unitIconBasePrefab);
			Transform t = unitIconBase.transform;
			// The slot is parented to the row before local position and scale are set, so those
			// values are relative to the row.
			t.parent = m_transform;
			t.localScale = new Vector3(1, 1, 1);
			t.localPosition = new Vector3(
				-280.0f + UNIT_ICON_MARGIN * i,
				0.0f, 0.0f);
			UnitIconBase ub = unitIconBase.GetComponent<UnitIconBase>();

			GameObject unitIconTexture = GameObject.Instantiate(unitIconTexturePrefab);
			
			Transform t2 = unitIconTexture.transform;
			t2.parent = t;
			t2.localScale = new Vector3(1, 1, 1);
			t2.localPosition = Vector3.zero;
			ub.iconTexture = unitIconTexture.GetComponent<UITexture>();

			UnitBases.Add(ub);
		}
	}

	public void UpdateIconBaseData()
	{
		for (int i = 0; i < UNIT_LIST_ICON_COUNT; i++){
			// Position in the full list. For row listNo = 3, slot 2 maps to 2 + 3 * 5 = 17.
			int currentIndex = i + listNo * UNIT_LIST_ICON_COUNT;
			// Outside the album scene, entries with delete set are cleared and all others show
			// full data. In the album scene, only entries for which ed.IsAlbumChara returns true
			// show data, and the rest use SetEjectAlbum.
			if (ed.transitParam.to != (uint)SceneList.SceneAlbum){
				// A slot shows an entry only when this row has an entry at i and the global index
				// is inside the full list. Otherwise it is ejected with that global index.
				if (units.Count - 1 >= i && scrollUnitList.units.Count - 1 >= currentIndex){
					// A positive delete marks a placeholder. The parameterless constructor sets
					// delete = 1, so a placeholder's null unit is never read here.
					if(units[i].delete > 0){
						UnitBases[i].DeleteIcon();
					}else{
						UnitBases[i].EditUnitData(
							true,
							true,
							false,
							units[i].chara_no,
							units[i].unit.id,
							units[i].chara_exp,
							units[i].chara_level,
							units[i].skill_level,
							units[i].ability_count,
							units[i].luck,
							units[i].plus_s,
							units[i].plus_a,
							units[i].plus_d,
							
							units[i].growth_count,
							units[i].favorite_flag,
							
							true,
							true,
							sortType);
					}
				}
				else{
					UnitBases[i].SetEject(false, currentIndex);
				}
			}else{
				if (units.Count - 1 >= i && scrollUnitList.units.Count - 1 >= currentIndex){
					if (ed.IsAlbumChara(units[i].unit.id)){
						UnitBases[i].EditUnitData(
							true,
							true,
							false,
							units[i].chara_no,
							units[i].unit.id,
							units[i].chara_exp,
							units[i].chara_level,
							units[i].skill_level,
							units[i].ability_count,
							units[i].luck,
							units[i].plus_s,
							units[i].plus_a,
							units[i].plus_d,
							
							units[i].growth_count,
							units[i].favorite_flag,
							
							true,
							true,
							sortType);
					}else{
						UnitBases[i].SetEjectAlbum(false, currentIndex);
					}
				}else{
					UnitBases[i].SetEject(false, currentIndex);
				}
			}
		}
	}
	/// <summary>
	/// Calls SetActive only when the slot's current active state differs from the requested one.
	/// </summary>
	private void EnableIconObject(int _index, bool _isEnable)
	{
		if (UnitBases[_index].gameObject.activeSelf != _isEnable){
			UnitBases[_index].gameObject.SetActive(_isEnable);
		}
	}

	public override void Update ()
	{
		base.Update ();
	}
	
	/// <summary>
	/// Character stats inherited from Net.CharaData, plus the Unit, a skill type, an acquisition
	/// time converted by TimeUtil.GetUnixTime, and the delete flag that UpdateIconBaseData checks.
	/// </summary>
	[System.Serializable]
	public class UnitListData : Net.CharaData
	{
		public Unit unit;
		public int skillType = 0;
		public int getTime;
		public int delete;
		
		/// <summary>
		/// Builds an entry from individual stat values. _chara_id is stored as given and is not
		/// compared with _unit.
		/// </summary>
		public UnitListData(Unit _unit,
		                    ulong _chara_no,
		                    uint _chara_id,
		                    uint _chara_exp,
		                    uint _chara_level,
		                    uint _skill_level,
		                    uint _ability_count,
		                    uint _luck,
		                    uint _plus_s,
		                    uint _plus_a,
		                    uint _plus_d,
		                    uint _growth_count,
		                    byte _favorite_flag,
		                    int _skillType,
		                    DateTime _getTime,
		                    int _delete = 0)
		{
			unit = _unit;
			chara_no = _chara_no;
			chara_id = _chara_id;
			chara_exp = _chara_exp;
			chara_level = _chara_level;
			skill_level = _skill_level;
			ability_count = _ability_count;
			luck = _luck;
			plus_s = _plus_s;
			plus_a = _plus_a;
			plus_d = _plus_d;
			favorite_flag = _favorite_flag;
			growth_count = _growth_count;
			
			skillType = _skillType;
			getTime = TimeUtil.GetUnixTime(_getTime);
			delete = _delete;
		}
		
		/// <summary>
		/// Copies the stats field by field from an existing CharaData, so _charaData must be
		/// non-null.
		/// </summary>
		public UnitListData(Unit _unit,
		                    Net.CharaData _charaData,
		                    int _skillType,
		                    DateTime _getTime,
		                    int _delete = 0)
		{
			unit = _unit;
			chara_no = _charaData.chara_no;
			chara_id = _charaData.chara_id;
			chara_exp = _charaData.chara_exp;
			chara_level = _charaData.chara_level;
			skill_level = _charaData.skill_level;
			ability_count = _charaData.ability_count;
			luck = _charaData.luck;
			plus_s = _charaData.plus_s;
			plus_a = _charaData.plus_a;
			plus_d = _charaData.plus_d;
			favorite_flag = _charaData.favorite_flag;
			growth_count = _charaData.growth_count;
			
			skillType = _skillType;
			getTime = TimeUtil.GetUnixTime(_getTime);
			delete = _delete;
		}
		

		/// <summary>
		/// Placeholder entry with no Unit, zeroed stats and delete = 1.
		/// </summary>
		public UnitListData()
		{
			unit = null;

			chara_no = 0;
			chara_id = 0;
			chara_exp = 0;
			chara_level = 0;
			skill_level = 0;
			ability_count = 0;
			luck = 0;
			plus_s = 0;
			plus_a = 0;
			plus_d = 0;
			favorite_flag = 0;
			growth_count = 0;

			skillType = 0;
			getTime = 0;
			delete = 1;
		}
		
		#region ソート
		/// <summary>
		/// Sorts the given list in place and returns the same instance, and a null list is returned
		/// as-is. Unknown sort types fall back to CompareByListNo, like ListNo itself.
		/// </summary>
		public static List<UnitListData> SortList(List<UnitListData> _units, SortType _type, SortOrder _order)
		{
			if (_units == null){ return _units; }
			
			switch(_type){
			case(SortType.Attribute):
				_units.Sort(CompareByAttr1);
				break;
			case(SortType.Level):
				_units.Sort(CompareByLevel);
				break;
			case(SortType.Hp):
				_units.Sort(CompareByHp);
				break;
			case(SortType.Attack):
				_units.Sort(CompareByAtk);
				break;
			case(SortType.Reach):
				_units.Sort(CompareByReach);
				break;
			case(SortType.Rare):
				_units.Sort(CompareByRare);
				break;
			case(SortType.Cost):
				_units.Sort(CompareByCost);
				break;
			case(SortType.GetTime):
				_units.Sort(CompareByGetTime);
				break;
			case(SortType.MixCount):
				_units.Sort(CompareByMixCount);
				break;
			case(SortType.Luck):
				_units.Sort(CompareByLuck);
				break;
			case(SortType.Plus):
				_units.Sort(CompareByPlus);
				break;
			case(SortType.Favorite):
				_units.Sort(CompareByFavorite);
				break;
			case(SortType.CharNo):
				_units.Sort(CompareByCharaNo);
				break;
			case(SortType.ListNo):
				_units.Sort(CompareByListNo);
				break;
			default:
				_units.Sort(CompareByListNo);
				break;
			}
			
			// Descending order is the ascending result reversed, so tied entries also swap places.
			if(_order == SortOrder.down)
				_units.Reverse();
			
			return _units;
		}
		
		/// <summary>
		/// On a tie in the primary key, each comparator except CompareByGetTime defers to
		/// CompareSortUnitLv, which reads unit.albumId. Entries that reach it therefore need a
		/// non-null unit.
		/// </summary>
		public static int CompareByAttr1(UnitListData a, UnitListData b) { return (a.unit.attr - b.unit.attr == 0) ? CompareSortUnitLv(a, b) : a.unit.attr - b.unit.attr; }
		public static int CompareByAttr2(UnitListData a, UnitListData b) { return (a.unit.attr2 - b.unit.attr2 == 0) ? CompareSortUnitLv(a, b) : a.unit.attr2 - b.unit.attr2; }
		public static int CompareByType1(UnitListData a, UnitListData b) { return (a.unit.type - b.unit.type == 0) ? CompareSortUnitLv(a, b) : a.unit.type - b.unit.type; }
		public static int CompareByType2(UnitListData a, UnitListData b) { return (a.unit.type2 - b.unit.type2 == 0) ? CompareSortUnitLv(a, b) : a.unit.type2 - b.unit.type2; }
		
		/// <summary>
		/// The zero check uses the unsigned difference, and the result casts each level to int
		/// first. For levels 12 and 30 this gives 12 - 30 = -18.
		/// </summary>
		public static int CompareByLevel(UnitListData a, UnitListData b) { return (a.chara_level - b.chara_level == 0) ? CompareSortUnitLv(a, b) : ((int)(a.chara_level) - (int)(b.chara_level)); }
		public static int CompareByHp(UnitListData a, UnitListData b) { return (a.unit.GetHp(a.chara_level) - b.unit.GetHp(b.chara_level) == 0) ? CompareSortUnitLv(a, b) : a.unit.GetHp(a.chara_level) - b.unit.GetHp(b.chara_level); }
		public static int CompareByAtk(UnitListData a, UnitListData b) { return (a.unit.GetAtk(a.chara_level) - b.unit.GetAtk(b.chara_level) == 0) ? CompareSortUnitLv(a, b) : a.unit.GetAtk(a.chara_level) - b.unit.GetAtk(b.chara_level); }
		public static int CompareByDef(UnitListData a, UnitListData b) { return (a.unit.GetDef(a.chara_level) - b.unit.GetDef(b.chara_level) == 0) ? CompareSortUnitLv(a, b) : a.unit.GetDef(a.chara_level) - b.unit.GetDef(b.chara_level); }
		public static int CompareByCost(UnitListData a, UnitListData b) { return (a.unit.cost - b.unit.cost == 0) ? CompareSortUnitLv(a, b) : a.unit.cost - b.unit.cost; }
		public static int CompareByRare(UnitListData a, UnitListData b) { return (a.unit.rare - b.unit.rare == 0) ? CompareSortUnitLv(a, b) : a.unit.rare - b.unit.rare; }
		public static int CompareByReach(UnitListData a, UnitListData b) { return (a.unit.GetRange() - b.unit.GetRange() == 0) ? CompareSortUnitLv(a, b) : a.unit.GetRange() - b.unit.GetRange(); }
		public static int CompareByFavorite(UnitListData a, UnitListData b) { return (a.favorite_flag - b.favorite_flag == 0) ? CompareSortUnitLv(a, b) : a.favorite_flag - b.favorite_flag; }
		/// <summary>
		/// Orders by chara_no ascending with no tie-breaker, and getTime is not read.
		/// </summary>
		public static int CompareByGetTime(UnitListData a, UnitListData b) {
			if (a.chara_no > b.chara_no){
				return 1;
			}else if (a.chara_no < b.chara_no){
				return -1;
			}else{
				return 0;
			}
		}
		public static int CompareByMixCount(UnitListData a, UnitListData b) { return (a.growth_count - b.growth_count == 0) ? CompareSortUnitLv(a, b) : ((int)(a.growth_count) - (int)(b.growth_count)); }
		public static int CompareByLuck(UnitListData a, UnitListData b) { return (a.luck - b.luck == 0) ? CompareSortUnitLv(a, b) : ((int)(a.luck) - (int)(b.luck)); }
		/// <summary>
		/// Compares the sum of plus_s, plus_a and plus_d. For 3+0+2 against 1+1+1 the result is 5 -
		/// 3 = 2.
		/// </summary>
		public static int CompareByPlus(UnitListData a, UnitListData b) { return (a.plus_s+a.plus_a+a.plus_d - (b.plus_s+b.plus_a+b.plus_d) == 0) ? CompareSortUnitLv(a, b) : ((int)(a.plus_s+a.plus_a+a.plus_d) - (int)(b.plus_s+b.plus_a+b.plus_d)); }
		public static int CompareByCharaNo(UnitListData a, UnitListData b) { return (a.unit.sameId - b.unit.sameId == 0) ? CompareSortUnitLv(a, b) : ((int)(a.unit.sameId) - (int)(b.unit.sameId)); }
		public static int CompareByListNo(UnitListData a, UnitListData b) { return (a.unit.albumId - b.unit.albumId == 0) ? CompareSortUnitLv(a, b) : ((int)(a.unit.albumId) - (int)(b.unit.albumId)); }
		
		/// <summary>
		/// Tie-breaker: a different albumId orders by albumId ascending. For the same albumId,
		/// higher chara_level comes first, then higher ability_count, because b minus a is
		/// returned. For levels 40 and 20, (int)(20u - 40u) gives -20, so a sorts first.
		/// </summary>
		private static int CompareSortUnitLv(UnitListData a, UnitListData b){
			if (a.unit.albumId == b.unit.albumId){
				return (a.chara_level == b.chara_level) ? (int)(b.ability_count - a.ability_count) : (int)(b.chara_level - a.chara_level);
			}else{
				return (int)(a.unit.albumId - b.unit.albumId);
			}
		}
		#endregion

		// 一致するものしか残さない
		public static List<UnitListData> FilterList(List<UnitListData> _units, UnitFilter _filter)
		{
			// Returns a new list of the entries that pass _filter.IsMeets, in their original
			// order. A null list or a null filter returns the input unchanged.
			if (_units == null || _filter == null) { return _units; }
			List<UnitListData> retval = new List<UnitListData>();
			foreach (var unit in _units) {
				if (_filter.IsMeets(unit)) retval.Add(unit);
			}
			return retval;
		}
	}
}
