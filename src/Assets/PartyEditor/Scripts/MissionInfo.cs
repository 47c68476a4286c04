/*
 * Holds serializable mission definitions: maps, rewards, drop settings, sub-missions and
 * per-character bonus entries. It also builds per-map drop layouts at run time. Clone methods copy
 * the lists and arrays so an edited copy shares none of them with its source. Static helpers build
 * asset paths from a mission ID. DistributeMapEggs and DistributeMapGems take server drop lists
 * and keep the entries for one map ID. They turn 1-based enemy numbers into wave indices and check
 * them against that map's wave data. SubMissionReward turns its first non-zero currency field into
 * a single box item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class MissionInfo
{
	//ミッションのタイトル
	public string title = string.Empty;
	//言語リソースのID
	public string langMissionTitleId = string.Empty;	
	//マップリストのインデックスを保持
	public List<uint> mapList = new List<uint>();
	//難易度
	public int difficulty;
	//経験値
	public int exp;
	//キャラ経験値
	public int charaExp;
	//最小コイン
	public int minCoin;
	//最大コイン
	public int maxCoin;
	//グループ
	public int groupId;
	//回数違いを判別するための公開ID
	public int publicID;
	//1回しかプレイできないミッション化. //新出現パネル用
	public bool onlyOnce;
	//PROLOGUE EVENT ID
	public int prologueEventId;
	//EPILOGUE EVENT ID
	public int epilogueEventId;
	//会話 ID
	public int talkEventId;
	//HPを引き継ぐかどうか
	public bool keepHP;
	//HP回復を許可するかどうか
	public bool disableHpRecover;
	//復活を許可するかどうか
	public bool disableResurrect;
	//ドロップ率係数, 合成書簡以外使用しない
	public int dropRate;

	public MapItem.MainType	dropMainType;
	public MapItem.Type		dropSubType;
	public MapItem.Item 	dropItem;
	public int		dropValue;


	//ボス戦様カットイン
	public int		bossCutinImageId;
	//ボス戦様カットイン
	public string		bossCutinName;


	//サブミッション
	public List<SubMissionInfo> subMission = new List<SubMissionInfo>();
	/// <summary>
	/// Both limits are constants; GetDropEggMax caps how many egg drops DistributeMapEggs collects.
	/// </summary>
	public static int GetTitleMax() { return 12; }
	public static int GetDropEggMax() { return 10; }
	public int numItemBring = 1;

	public string clearConditions = string.Empty;

	//言語リソースのID
	public string clearConditionsId = string.Empty;

	//スタミナ消費値.
	public int 		stamina;

	public List<TokkouInfo> tokkouList	= new List<TokkouInfo>();


	/// <summary>
	/// Equals mapList.Count, so DistributeMapCoins sizes its array from the same list it loops
	/// over.
	/// </summary>
	public int mapCount
	{
		get { return mapList.Count; }
	}

	/// <summary>
	/// Linear search that returns the first entry whose charaID matches, or null when none does.
	/// </summary>
	public TokkouInfo GetTokkouInfo( int id )
	{
		foreach( var tokkouInfo in tokkouList ) {
			if( id == tokkouInfo.charaID ) {
				return tokkouInfo;
			}
		}
		return null;
	}


	//マップの敵データ
	private class Enemy
	{
		public Enemy( int mapIndex, int waveIndex, int index, int unitId, int dropRate )
		{
			this.mapIndex = mapIndex;
			this.waveIndex = waveIndex;
			this.index = index;
			this.unitId = unitId;
			this.dropRate = dropRate;
		}
		public int mapIndex;
		public int waveIndex;
		public int index;
		public int unitId;
		public int dropRate;
	}

	/// <summary>
	/// Read-only pair of map ID and zero-based wave index, collected before the wave data is
	/// checked.
	/// </summary>
	private struct DropInfo
	{
		public DropInfo( int map, int wave )
		{
			_mapID = map;
			_waveID = wave;
		}

		private int _mapID;
		private int _waveID;

		public int mapID  { get { return _mapID; } }
		public int waveID { get { return _waveID; } }
	}

	/// <summary>
	/// Same as DropInfo but also carries the rarity read from the matching position of the gem
	/// drop's rarity array.
	/// </summary>
	private struct GemDropInfo
	{
		public GemDropInfo(int map, int wave, int rarity)
		{
			this._mapID = map;
			this._waveID = wave;
			this.rarity = rarity;
		}

		private int _mapID;
		private int _waveID;
		public int rarity;

		public int mapID { get { return _mapID; } }
		public int waveID { get { return _waveID; } }
	}

	/// <summary>
	/// MemberwiseClone copies scalars and strings; the list fields are then replaced, so the copy
	/// and the source can be edited apart. A null or empty tokkouList yields an empty list, while
	/// subMission is iterated without a null check.
	/// </summary>
	public MissionInfo Clone ()
	{
		MissionInfo ret = (MissionInfo)MemberwiseClone();

		ret.mapList = new List<uint>(mapList);

		ret.subMission = new List<SubMissionInfo>();
		foreach (var i in subMission)
			ret.subMission.Add (i.Clone ());

		ret.tokkouList = new List<TokkouInfo>();
		if( tokkouList != null && tokkouList.Any() ) {
			foreach( var i in tokkouList ) {
				ret.tokkouList.Add( i.Clone() );
			}
		}

		return ret;
	}

	static public string GetAssetDir() { return "Assets/SourceResources/MissionData/"; }
	static public string GetAssetBinDir() { return "Assets/ImportAssets/MissionDataBin/"; }

	static public string GetPrefix() { return "Mission_"; }
	/// <summary>
	/// For example, mission 7 gives "Mission_7", and GetAssetPath(7) gives
	/// "Assets/SourceResources/MissionData/Mission_7.prefab".
	/// </summary>
	static public string GetAssetName( uint missionId ) { return GetPrefix() + missionId; }
	static public string GetAssetPath( uint missionId ) { return GetAssetPath( GetAssetName( missionId ) ); }
	static public string GetAssetPath( string name ) { return GetAssetDir() + name + ".prefab"; }
	/// <summary>
	/// Builds a path relative to the bin folder rather than from GetAssetBinDir, e.g.
	/// "MissionDataBin/Mission_7.bytes".
	/// </summary>
	static public string GetAssetBinPath( uint missionId ) { return "MissionDataBin/" + GetPrefix() + missionId + ".bytes"; }

	static public string GetPackingPrefix() { return "Mission"; }
	static public string GetPackingAssetName() { return GetPackingPrefix(); }
	/// <summary>
	/// Unlike GetAssetBinPath, ends at the prefix with no ID or extension.
	/// </summary>
	static public string GetPackingAssetBinPath() { return "MissionDataBin/" + GetPrefix(); }

	/// <summary>
	/// 適当にドロップをばら撒く, エピソードのランダムドロップ用
	/// </summary>
	/// <returns>The map eggs.</returns>
	/// <param name="mapIndex">Map index.</param>
	/// <param name="mapID">Map ID.</param>
	/// <param name="enemySets">Enemy sets.</param>
	/// <param name="missionDrops">Mission drops.</param>
	public DistributeMapEggs DistributeMapEggs(int mapIndex, uint mapID, EnemySetData[] enemySets, List<Net.DropUnitData> missionDrops )
	{
		List<DropInfo> rnd = new List<DropInfo>();

		foreach (var drop in missionDrops)
		{
			// Only drops for the requested map are gathered; drops for other maps in the same
			// mission are skipped here.
			if (mapID != drop.map_id) continue;

			// 抽選対象にする敵キャラクターのインデックス　1 - 3 とデータで指定する
			foreach( var num in drop.enemy )
			{
				int enemyNo = (int)num;
				rnd.Add (new DropInfo ((int)drop.map_id, enemyNo-1));
				// This check follows each add and only leaves the inner loop for the current drop.
				if (rnd.Count >= GetDropEggMax ()) break;
			}
		}

		DistributeMapEggs mapEggs = new DistributeMapEggs();
		foreach (var _drop in rnd) {
			// Entries in rnd already match mapID from the filter above.
			if (_drop.mapID != mapID) continue;
			
			List<WaveInfo> wave = enemySets [mapIndex].enemySet;
			// Wave indices beyond the map's enemy set are skipped instead of indexing out of
			// range.
			if (_drop.waveID >= wave.Count) continue;

			WaveInfo waveInfo = wave [_drop.waveID];
			if (waveInfo.count <= 0)  continue;
			int randomIndex = 0;
			// Random.Range with ints excludes the upper bound, so a wave of 3 enemies gives an
			// index of 0, 1 or 2; a single enemy always gets index 0.
			if (waveInfo.count > 1) {
				randomIndex = Random.Range (0, waveInfo.count);
			}
			mapEggs.eggs.Add (new DistributeEggs (_drop.waveID, randomIndex));				
		}

		// Orders by wave, then by enemy index within the wave.
		mapEggs.eggs.Sort ((x, y) => { return x.waveIndex == y.waveIndex ? x.index - y.index : x.waveIndex - y.waveIndex; });
		return mapEggs;
	}

	public int[] DistributeMapCoins()
	{
		// The upper bound gets +1 because the int overload of Random.Range excludes it, so maxCoin
		// itself can be drawn.
		int SumCoins = Random.Range( minCoin, maxCoin + 1 );

		int[] coins = new int[ mapCount ];
		for ( int i = 0; i < mapList.Count; i++ )
		{
			// Integer division drops the remainder. For example, 10 coins over 3 maps gives 3 per
			// map, and 1 coin is not given out; with no maps the array is empty and this line
			// never runs.
			coins[ i ] = SumCoins / mapCount;
		}

		return coins;
	}

	/// <summary>
	/// ジェムのドロップを敵に割り振る
	/// </summary>
	/// <returns>The map gems.</returns>
	/// <param name="mapIndex">Map index.</param>
	/// <param name="mapID">Map ID.</param>
	/// <param name="enemySets">Enemy sets.</param>
	/// <param name="missionGemDrops">Mission gem drops.</param>
	public DistributeMapGems DistributeMapGems(int mapIndex, uint mapID, EnemySetData[] enemySets, List<Net.DropGemData> missionGemDrops )
	{
		List<GemDropInfo> rnd = new List<GemDropInfo>();
		foreach (var gemDrop in missionGemDrops)
		{
			if (mapID != gemDrop.map_id) continue;

			// Reads rarity[i] beside enemy[i], so each gem drop needs a rarity entry for every
			// enemy entry.
			for (int i = 0; i < gemDrop.enemy.Length; i++)
			{
				int posNo = (int)gemDrop.enemy[i];
				int rarity = gemDrop.rarity[i];
				rnd.Add(new GemDropInfo((int)gemDrop.map_id, posNo - 1, rarity));
			}
		}

		DistributeMapGems mapGems = new DistributeMapGems();

		//敵の合計
		Dictionary<int, int> beforeGems = new Dictionary<int, int>();

		foreach (var _drop in rnd) {
			if (_drop.mapID != mapID) continue;

			List<WaveInfo> wave = enemySets [mapIndex].enemySet;

			if (_drop.waveID >= wave.Count) continue;

			WaveInfo waveInfo = wave [_drop.waveID];
			if (waveInfo.count <= 0)  continue;

			// Gems fill a wave's enemies in order instead of at random. For example, drops for
			// waves 0, 0, 1 give positions (0,0), (0,1), (1,0).
			if (beforeGems.ContainsKey(_drop.waveID))
			{
				int index = beforeGems[_drop.waveID];
				mapGems.gems.Add(new DistributeGems(_drop.waveID, index, _drop.rarity));
				beforeGems[_drop.waveID] += 1;
			}
			else
			{
				int index = 0;
				mapGems.gems.Add(new DistributeGems(_drop.waveID, index, _drop.rarity));
				index += 1;
				beforeGems.Add(_drop.waveID, index);
			}
		}

		mapGems.gems.Sort ((x, y) => { return x.waveIndex == y.waveIndex ? x.index - y.index : x.waveIndex - y.waveIndex; });
		return mapGems;
	}
}

[System.Serializable]
public class SubMissionInfo
{
	public int id;
	//名前
	public string name;
	//言語リソースのID
	public string langSubMissionNameId;
	//リザルトで使用する状態値
	public int state;
	//数値操作符号
	public int sign;
	//比較値
	public int value;
	//使用できない状態値
	public bool[] limited = new bool[32];
	//報酬
	public SubMissionReward subMissionReward = new SubMissionReward();

	/// <summary>
	/// The bool array is rebuilt with exactly 32 entries, so the source's limited array must hold
	/// at least 32.
	/// </summary>
	public SubMissionInfo Clone()
	{
		var ret = (SubMissionInfo)MemberwiseClone();
		ret.subMissionReward = subMissionReward.Clone();
		ret.limited = new bool [32];
		for( int i = 0; i < 32; ++i )
			ret.limited [i] = limited [i]; 
		return ret;
	}
}
//サブミッションの報酬
[System.Serializable]
public class SubMissionReward
{
	//サブミッションの報酬ユニットのデータ
	[System.Serializable]
	public class Unit
	{
		//ユニットのID
		public uint unitId;
		//ユニットのレベル
		public uint unitLv;
		//ユニットの数
		public int unitNum;
		//アビリティ数
		public int	ability;
		public int plus_s;
		public int plus_a;
		public int plus_d;
		public int luck;

		public Unit Clone()
		{
			return MemberwiseClone() as Unit;
		}
	}
	//名前
	public string name = string.Empty;
	//言語リソースのID
	public string langId	= string.Empty;
	//指輪
	public int ring;
	//秘石
	public int jewel;
	//ユニット
	public Unit[] units = new Unit[4];
	//FP
	public int fp;
	//ノーマルガチャストーン
	public int gemNormal;
	//レアガチャストーン
	public int gemRare;
	//特別ガチャストーン
	public int gemSpecial;

	/// <summary>
	/// Fills all four unit slots so GetUnits, GetConvertRewardItem and Clone never meet a null
	/// slot.
	/// </summary>
	public SubMissionReward()
	{
		for ( int i = 0; i < 4; ++i ) 
		{
			units[i] = new Unit();
		}
	}

	public ArenaRewardUnit[] GetUnits()
	{
		var list = new List<ArenaRewardUnit>();
		foreach( var unit in units ) 
		{
			// A slot whose unitId is 0 is empty and left out of the result.
			if ( (int)unit.unitId > 0 )
			{
				list.Add( new ArenaRewardUnit(unit.unitId, unit.unitLv ) );
			}
		}
		return list.ToArray();
	}

	//リワードの報酬に変換, クエスト報告用
	public Net.BoxData GetConvertRewardItem()
	{
		var data = new Net.BoxData();
		// Only one reward type is reported, picked in this order: jewel, ring, fp, normal, rare,
		// then special gems. For example, jewel 0, ring 5 and fp 100 give RING with num 5.
		if (jewel > 0) 
		{
			data.type = (uint)MasterDataTable.ItemType.JEWEL;
			data.num = (uint)jewel;
		} 
		else if (ring > 0) 
		{
			data.type = (uint)MasterDataTable.ItemType.RING;
			data.num = (uint)ring;
		}
		else if( fp > 0 )
		{
			data.type = (uint)MasterDataTable.ItemType.FRIEND_POINT;
			data.num = (uint)fp;
		}
		else if( gemNormal > 0 )
		{
			data.type = (uint)MasterDataTable.ItemType.GEM_NORMAL;
			data.num = (uint)gemNormal;
		}
		else if( gemRare > 0 )
		{
			data.type = (uint)MasterDataTable.ItemType.GEM_RARE;
			data.num = (uint)gemRare;
		}
		else if( gemSpecial > 0 )
		{
			data.type = (uint)MasterDataTable.ItemType.GEM_SPECIAL;
			data.num = (uint)gemSpecial;
		}
		else if (units.Length > 0)
		{
			data.type = (uint)MasterDataTable.ItemType.UNIT_SET;
			data.num = (uint)units[0].unitNum;
			data.chara_id = units[0].unitId;
			data.chara_level = units[0].unitLv;
			data.skill_level = 1;
			data.ability_count = (uint)units[0].ability;
			data.plus_s = (uint)units[0].plus_s;
			data.plus_a = (uint)units[0].plus_a;
			data.plus_d = (uint)units[0].plus_d;
			data.luck = (uint)units[0].luck;
		}
		return data;
	}

	public SubMissionReward Clone()
	{
		var ret = (SubMissionReward)MemberwiseClone();
		// Each Unit is cloned into a new array, so editing a copied reward's units leaves the
		// source unchanged.
		ret.units = new Unit[units.Length];
		for( int i = 0; i < units.Length; ++i )
			ret.units [i] = units [i].Clone ();
		return ret;
	}
}
