/*
 * Holds the master parameters of one unit and reads whole lists of them from a binary blob. Unit
 * stores ids, image and voice keys, names, growth curves, skill and ability ids, drop settings,
 * three material recipes and price. Its methods derive values from those fields: stats at a level
 * through GetPowerValue, evolution checks, slot access by index, and a max-status check against a
 * Net.CharaData. UnitList.Import reads a 16-byte header and then fixed-size records, filling each
 * Unit in a fixed field order. Binary record sizes per format version are looked up through
 * GetBinSizeUnit and GetBinSizeEnemy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// ユニットのパラメータ
/// </summary>
[System.Serializable]
public class Unit
{
	/// <summary>
	/// Byte limits passed to reader.GetLenString in UnitList.Import when the four name and
	/// language-id strings are read.
	/// </summary>
	public const int MaxBytesNameJP	= 1536;
	public const int MaxBytesName2	= 1536;
	public const int MaxBytesLangId	= 1536;

	#region バイナリインポートアクセサ
	/// <summary>
	/// Record sizes in bytes for each binary format version, one pair for normal units and one for
	/// enemies. Some versions share a size, for example v0 and v1 for units, or v2 and v3 for
	/// units.
	/// </summary>
	private const int binSizeUnit_v0 = 204;
	private const int binSizeEnemy_v0 = 78;

	private const int binSizeUnit_v1 = 204;
	private const int binSizeEnemy_v1 = 78;

	private const int binSizeUnit_v2 = 216;
	private const int binSizeEnemy_v2 = 79;

	private const int binSizeUnit_v3 = 216;
	private const int binSizeEnemy_v3 = 89;

	private const int binSizeUnit_v4 = 229;
	private const int binSizeEnemy_v4 = 93;

	private const int binSizeUnit_v5 = 229;
	private const int binSizeEnemy_v5 = 97;

	private const int binSizeUnit_v6 = 239;
	private const int binSizeEnemy_v6 = 99;
	#endregion

	#region フィールド定義
	public uint	id = 0;
	public uint	sameId = 0;
	public int imageId = 0;
	public int cardImageId = 0;
	public int iconImageId = 0;
	public int cutInImageId = 0;
	public int gashaBgImageId = 0;
	public uint	albumId = 0;
	public int attr = 0;
	public int attr2 = 0;
	public int boneId = 1;
	public int type = 0;
	public int type2 = 0;
	public int type3 = 0;
	public int rare = 0;
	public int cost = 0;
	public int sex = 0;
	public int standBoneId = 0;
	public int standbySkillId = 0;
	public int standbySSkillId = 0;
	public int attackBoneId = 0;
	public int chainRate = 50;
	public string criId = string.Empty;
	public string attackVoice1 = string.Empty;
	public string attackVoice2 = string.Empty;
	public string skillVoice = string.Empty;
	public string sSkillVoice = string.Empty;
	public string mountEffect = string.Empty;

	public bool enabled = true;
    public string nameJP = string.Empty;
	public string langId = string.Empty;
    public string name2 = string.Empty;
	public string langId2 = string.Empty;
    public uint maxLevel = 99;
    /// <summary>
    /// Each growth curve is turned into a value at a level by GetPowerValue, together with
    /// maxLevel.
    /// </summary>
    public ExponentParam exp = new ExponentParam();
    public ExponentParam hp  = new ExponentParam();
    public ExponentParam atk = new ExponentParam();
	public bool isAllAttack = false;
    public ExponentParam def = new ExponentParam();
	public ExponentParam defPvP = new ExponentParam();
	public int start_chakura = 1;
	public int chakuraMax = 1;
	public int chakuraGaugeMax = 3;
    public uint dropId = 0;
	public uint dropUnitLevelMin = 1;
	public uint dropUnitLevelMax = 1;
	public uint dropSkillLevel = 1;
    public uint dropAbilityLevel = 0;
    public uint dropPlus_s = 0;
    public uint dropPlus_a = 0;
    public uint dropPlus_d = 0;
    public uint dropLuck = 0;
    public uint skillId = 0;
	public uint skillIdPvP = 0;
    public uint sSkillId = 0;
	public uint sSkillIdPvP = 0;
	public uint fieldSkillId = 0;
	public uint fieldSkillIdPvP = 0;
    public uint buddySkillId = 0;
    public uint circleNormalId = 0;
    public uint autoSkillId = 0;
    /// <summary>
    /// Ten ability slots, filled by ten reads in Import; abilityCount counts only the leading
    /// nonzero entries.
    /// </summary>
    public uint[] abilityID = new uint[10];
    public uint abilityStartLevel = 0;
    public uint aiid = 0;
    public uint evoId = 0;
    /// <summary>
    /// Material ids come in three groups of five: evoId with sozaiId0-4, evo2Id with sozai2Id0-4,
    /// and degId with sozai3Id0-4. The index-based Get/Set methods below map slots 0-4 onto them.
    /// </summary>
    public uint sozaiId0 = 0;
    public uint sozaiId1 = 0;
    public uint sozaiId2 = 0;
    public uint sozaiId3 = 0;
    public uint sozaiId4 = 0;
    public uint evo2Id = 0;
    public uint sozai2Id0 = 0;
    public uint sozai2Id1 = 0;
    public uint sozai2Id2 = 0;
    public uint sozai2Id3 = 0;
    public uint sozai2Id4 = 0;
    public uint degId = 0;
    public uint sozai3Id0 = 0;
    public uint sozai3Id1 = 0;
    public uint sozai3Id2 = 0;
    public uint sozai3Id3 = 0;
    public uint sozai3Id4 = 0;
    public uint price = 0;
	public uint mixExp = 0;
	#endregion

	#region フィールド定義(static)
	/// <summary>
	/// attrSpriteNames has eight entries, the same count as the members of attrEnum;
	/// typeSpriteNames has six.
	/// </summary>
	public static string[] attrSpriteNames = { "frame0", "puzzle_ball1_ky", "puzzle_ball2_he", "puzzle_ball3_ho", "puzzle_ball4_gu", "puzzle_ball5_so", "puzzle_ball6_to", "puzzle_ball7_mu" };
	public static string[] typeSpriteNames = { "frame0", "elements_fire", "elements_ice", "elements_wind", "elements_earth", "elements_thunder" };
	#endregion

	#region メソッド
	/// <summary>
	/// データ内容が全て最大になっているかをチェック
	/// </summary>
	/// <param name="_charaData">Data.</param>
	public bool isAllMaxStatus( Net.CharaData _charaData)
	{
		// this.rare is used as an index into four GameConfig arrays, so a rare beyond their length
		// throws IndexOutOfRangeException. All six checks must pass for true.
		if( _charaData.chara_level < this.maxLevel ) 					return false;	// Lv が最大承認値未満　なら NG
		// abilityCount stops at the first empty slot. For ids {5, 7, 0, ...} it is 2, so an
		// ability_count of 2 passes this check.
		if( _charaData.ability_count < this.abilityCount ) 				return false;	// 空きスロットが１個でもあるなら NG
		if( _charaData.plus_s < GameConfig.rarePlusSValues[this.rare] )	return false;	// s の想定値が足りていないなら NG
		if( _charaData.plus_a < GameConfig.rarePlusAValues[this.rare] )	return false;	// a の想定値が足りていないなら NG
		if( _charaData.plus_d < GameConfig.rarePlusDValues[this.rare] ) return false;	// d の想定値が足りていないなら NG
		if( _charaData.luck < GameConfig.rareLuckValues[this.rare] ) 	return false;	// luck の想定値が足りていないなら NG
		
		return true;
	}

	/// <summary>
	/// 素材キャラ判定
	/// </summary>
	public bool IsMaterialUnit() {
		// Mirrors _CanBattle at the same threshold of 90: type3 89 is battle-capable and not a
		// material, type3 90 is a material and cannot battle.
		return ( this.type3 >= 90 );
	}

	/// <summary>
	/// スキルを使うかどうか
	/// </summary>
	public bool IsUseSkill()
	{
		return ( this.skillId != 0 );
	}
	
	public bool IsUseSSkill()
	{
		return ( this.sSkillId != 0 );
	}

	/// <summary>
	/// Sale price grows linearly with level, e.g. price 100 at chara_level 20 gives 2000.
	/// </summary>
	public uint GetPrice(Net.CharaData unitData) {
		return this.price * unitData.chara_level;
	}

	/// <summary>
	/// 進化可能判定
	/// </summary>
	public bool IsEvoEnabled {
		get {
			// True if either evolution route is set up, i.e. it has a nonzero target id and a
			// nonzero first material.
			return ( this.IsEvoMixEnabled || this.IsEvo2MixEnabled );
		}
	}

	public bool isEvoEnabled {
		get {
			return false;
		}
	}

	/// <summary>
	/// 進化可否
	/// </summary>
	public bool IsEvoMixEnabled {
		get {
			return ( this.evoId > 0 && this.sozaiId0 > 0 );
		}
	}

	/// <summary>
	/// 進化２可否
	/// </summary>
	public bool IsEvo2MixEnabled {
		get {
			return ( this.evo2Id > 0 && this.sozai2Id0 > 0 );
		}
	}

	/// <summary>
	/// 出撃可能判定
	/// </summary>
	public bool CanBattle {
		get {
			return _CanBattle(type3);
		}
	}

	/// <summary>
	/// Static so callers holding only a type3 value can test it without a Unit instance.
	/// </summary>
	static public bool _CanBattle(int type3) {
		return ( type3 < 90 );
	}

#region  素材ユニット
	/// <summary>
	/// Indexes outside 0-4 return 0 here, whereas GetSozaiUnitId sends them to slot 0.
	/// </summary>
	public uint GetSozaiId( int no ) {
		switch( no ) {
			case 0:
				return this.sozaiId0;
			case 1:
				return this.sozaiId1;
			case 2:
				return this.sozaiId2;
			case 3:
				return this.sozaiId3;
			case 4:
				return this.sozaiId4;
			default:
				return 0;
		}
	}

	public uint GetSozai2Id( int no ) {
		switch( no ) {
			case 0:
				return this.sozai2Id0;
			case 1:
				return this.sozai2Id1;
			case 2:
				return this.sozai2Id2;
			case 3:
				return this.sozai2Id3;
			case 4:
				return this.sozai2Id4;
			default:
				return 0;
		}
	}

	/// <summary>
	/// An index outside 0-4 changes nothing.
	/// </summary>
	public void SetSozai3Id( int no, uint id ) {
		switch( no ) {
			case 0:
				this.sozai3Id0 = id;
				break;
			case 1:
				this.sozai3Id1 = id;
				break;
			case 2:
				this.sozai3Id2 = id;
				break;
			case 3:
				this.sozai3Id3 = id;
				break;
			case 4:
				this.sozai3Id4 = id;
				break;
		}
	}

	public uint GetSozai3Id( int no ) {
		switch( no ) {
			case 0:
				return this.sozai3Id0;
			case 1:
				return this.sozai3Id1;
			case 2:
				return this.sozai3Id2;
			case 3:
				return this.sozai3Id3;
			case 4:
				return this.sozai3Id4;
			default:
				return 0;
		}
	}

	public uint GetSozaiUnitId( int index ) {
		switch( index ) {
			// Any index other than 1-4, including negative ones, falls through to slot 0, e.g.
			// index 7 returns sozaiId0.
			default:
			case 0:
				return this.sozaiId0;
			case 1:
				return this.sozaiId1;
			case 2:
				return this.sozaiId2;
			case 3:
				return this.sozaiId3;
			case 4:
				return this.sozaiId4;
		}
	}

	/// <summary>
	/// 進化 素材配列取得
	/// </summary>
	public uint[] GetRecipe() {
		List<uint>	recipeArray = new List<uint>();
		// Collects the slot ids in order 0 to 4 through GetSozaiUnitId. GetRecipe2 and GetRecipe3
		// follow the same pattern for the second and third groups.
		for( int slotIdx = 0; slotIdx < 5; ++slotIdx ) {
			uint	sozaiUnitId	= this.GetSozaiUnitId( slotIdx );
			if ( sozaiUnitId >= 0 ) {
				recipeArray.Add( sozaiUnitId );
			}
		}
		return recipeArray.ToArray();
	}

	public uint GetSozai2UnitId( int index ) {
		switch( index ) {
			default:
			case 0:
				return this.sozai2Id0;
			case 1:
				return this.sozai2Id1;
			case 2:
				return this.sozai2Id2;
			case 3:
				return this.sozai2Id3;
			case 4:
				return this.sozai2Id4;
		}
	}

	/// <summary>
	/// 進化２ 素材配列取得
	/// </summary>
	public uint[] GetRecipe2() {
		List<uint>	recipeArray = new List<uint>();
		for( int slotIdx = 0; slotIdx < 5; ++slotIdx ) {
			uint	sozaiUnitId	= this.GetSozai2UnitId( slotIdx );
			if ( sozaiUnitId >= 0 ) {
				recipeArray.Add( sozaiUnitId );
			}
		}
		return recipeArray.ToArray();
	}

	public uint GetSozai3UnitId( int index ) {
		switch( index ) {
			default:
			case 0:
				return this.sozai3Id0;
			case 1:
				return this.sozai3Id1;
			case 2:
				return this.sozai3Id2;
			case 3:
				return this.sozai3Id3;
			case 4:
				return this.sozai3Id4;
		}
	}

	/// <summary>
	/// 覚醒３ 素材配列取得
	/// </summary>
	public uint[] GetRecipe3() {
		List<uint>	recipeArray = new List<uint>();
		for( int slotIdx = 0; slotIdx < 5; ++slotIdx ) {
			uint	sozaiUnitId	= this.GetSozai3UnitId( slotIdx );
			if ( sozaiUnitId >= 0 ) {
				recipeArray.Add( sozaiUnitId );
			}
		}
		return recipeArray.ToArray();
	}
#endregion

	public static class ID {
		/// <summary>
		/// Ids from 500000 upward count as test units: 499999 gives false, 500000 gives true.
		/// </summary>
		public static bool IsTestUnit( uint id ) { return ( id >= 500000 ); }
	};

	public static Color GetFavoriteColor( int frame ) {

		// Only the low six bits of frame are used, so the hue cycles every 64 frames. For example,
		// frame 70 gives 70 & 63 = 6 and a hue of 6/64 = 0.09375, at fixed saturation 0.5 and
		// value 1.0.
		float hue = ( frame & 63 ) / 64f;
		return new Utility.Hsv( hue, 0.5f, 1.0f ).ToColor();
	}

	public enum attrEnum { None, Ky, He, Ho, Gu, So, To, Mu };
	#endregion

	#region getパラメータ
	//int numにつき、0は実質1になります（１個も生産できない訳にはいかないので）
	public int CostWithAbility(uint abilityLevel) {
		int num = this.cost;
		//限界突破後に解放コスト1UPのテーブルと思われるが、
		//データ不備で過大コストが実行されバグ原因となっていたので値を補正
		abilityLevel = (uint)( this.abilityID.Length + 1 < abilityLevel ? (uint)(this.abilityID.Length + 1) : abilityLevel );
		// The result is never below 1, e.g. a cost of -3 or 0 returns 1 and a cost of 5 returns 5.
		num = Mathf.Max(1, num);
		return num;
	}
	#endregion

	#region メソッド(オブジェクトメソッド)
	/// <summary>
	/// Rounding argument that GetExp passes to GetPowerValue; the other stat getters pass a literal
	/// 1.
	/// </summary>
	public static readonly int expRound = 1;
	public string GetName() {
		// The two name parts are joined with no separator; either may be empty.
		return nameJP + name2;
	}

	public int GetExp(uint level) {
		return GetPowerValue(exp, maxLevel, level, expRound);
	}
	public int GetHp(uint level) {
		return GetPowerValue(hp, maxLevel, level, 1);
	}
	public int GetAtk(uint level) {
		return GetPowerValue(atk, maxLevel, level, 1);
	}
	public int GetDef(uint level) {
		return GetPowerValue(def, maxLevel, level, 1);
	}
	public int GetDefPvP(uint level) {
		return GetPowerValue(defPvP, maxLevel, level, 1);
	}
	public int GetRange() {
		// Looks up the circle record for circleNormalId in the ExternalData singleton on every
		// call.
		return SingleObject<ExternalData>.instance.GetCircleData(circleNormalId).width;
	}
	public string GetRangeTypeName() {
		string tmpNameStr = SingleObject<ExternalData>.instance.GetCircleData(circleNormalId).name;
		// A null or empty circle name is shown as "-".
		if (string.IsNullOrEmpty(tmpNameStr)) {
			return "-";
		} else {
			return tmpNameStr;
		}
	}

	/// <summary>
	/// マテリアルスロット数を返します
	/// </summary>
	/// <returns>マテリアルスロットの数</returns>
	public uint abilityCount
	{
		// Counts up to the first zero slot, so gaps are not skipped. For {3, 0, 8, ...} the result
		// is 1, and with no zero at all it is 10.
		get {
			int i = 0;
			for( ; i < abilityID.Length; ++i ){
				if( abilityID[i] == 0 ){ return (uint)i; }
			}
			return (uint)i;
		}
	}
	#endregion

	#region safe メソッド
	public static int GetBinSizeLegacy(bool isEnemy) {
		// Always the version 0 size, whatever MyVersion is.
		return isEnemy ? binSizeEnemy_v0 : binSizeUnit_v0;
	}
	/// <summary>
	/// With no version given, MyVersion (6) selects the v6 sizes.
	/// </summary>
	public static int GetBinSize(bool isEnemy, int version = UnitList.MyVersion) {
		return (isEnemy) ? GetBinSizeEnemy(version) : GetBinSizeUnit(version);
	}
	public static int GetBinSizeUnit(int version) {
		// Picks the highest listed version not above the requested one. Version 4 gives 229,
		// anything above 6 gives 239, and 0 or a negative version gives 204.
		if (version >= 6) {
			return binSizeUnit_v6;
		} else if (version >= 5) {
			return binSizeUnit_v5;
		} else if (version >= 4) {
			return binSizeUnit_v4;
		} else if (version >= 3) {
			return binSizeUnit_v3;
		} else if (version >= 2) {
			return binSizeUnit_v2;
		} else if (version >= 1) {
			return binSizeUnit_v1;
		}
		return binSizeUnit_v0;
	}
	public static int GetBinSizeEnemy(int version) {
		// Same selection as GetBinSizeUnit. For example, version 3 gives 89 and version 9 gives
		// 99.
		if (version >= 6) {
			return binSizeEnemy_v6;
		} else if (version >= 5) {
			return binSizeEnemy_v5;
		} else if (version >= 4) {
			return binSizeEnemy_v4;
		} else if (version >= 3) {
			return binSizeEnemy_v3;
		} else if (version >= 2) {
			return binSizeEnemy_v2;
		} else if (version >= 1) {
			return binSizeEnemy_v1;
		}
		return binSizeEnemy_v0;
	}
	public static int GetPowerValue(ExponentParam ep, uint maxLevel, uint level, int round = 1)
	{
		// Builds an Exponent from the three ExponentParam fields, maxLevel, the constant 1, round
		// and true, then evaluates it at level.
		Exponent exp = new Exponent(ep.s, ep.e, maxLevel, ep.p, 1, round, true);
		int r = exp.GetValue(level);
		return r;
	}
	#endregion	
}

/// <summary>
/// MonoBehaviour holding a list of Unit. Its static Import turns a binary blob into new Unit
/// objects and does not touch the units field.
/// </summary>
[System.Serializable]
public class UnitList : MonoBehaviour
{
	public List<Unit>	units = new List<Unit>();

	/// <summary>
	/// Four ints read in declaration order, which make up the 16 bytes skipped as HEADER_SIZE in
	/// Import.
	/// </summary>
	private class BinaryHeader {
		public int magic;
		public int version;
		public int normalLineSize;
		public int enemyLineSize;
	}
	
	public const int EnemyStartId	= 5000;	// 敵IDの開始
	public const int VIPStartId		= 4000;	// VIPのIDの開始

	public const int Magic		= 0x75757575;
	public const int MyVersion	= 6;
	
	/// <summary>
	/// Fixed project asset paths and bin names for the unit and enemy lists, so callers share one
	/// definition.
	/// </summary>
	public static string GetAssetPathUnit() { return "Assets/SourceResources/UnitData/UnitList.prefab"; }
	public static string GetAssetPathEnemy() { return "Assets/SourceResources/UnitData/EnemyUnitList.prefab"; }

	public static string GetImportAssetPathUnit() { return "Assets/ImportAsset/UnitData/UnitList.prefab"; }
	public static string GetImportAssetPathEnemy() { return "Assets/ImportAsset/UnitData/EnemyUnitList.prefab"; }

	public static string GetBinNameUnit() { return "&UnitDataBin/UnitList"; }
	public static string GetBinNameEnemy() { return "&UnitDataBin/EnemyUnitList"; }

	/// <summary>
	/// Reads the header, then as many records as fit in the rest of the buffer. Each record is
	/// filled field by field and then padded out to the header's line size.
	/// </summary>
	public static List<Unit> Import(byte[] trans, bool isEnemy) {
		BinDataImport reader = new BinDataImport(trans);
		BinaryHeader	binaryHeader	= new BinaryHeader();
		binaryHeader.magic = reader.GetInt();
		binaryHeader.version = reader.GetInt();
		binaryHeader.normalLineSize = reader.GetInt();
		binaryHeader.enemyLineSize = reader.GetInt();
		// The record size comes from the header, not from the binSize constants, so each file
		// states its own layout.
		int		lineSize	= isEnemy ? binaryHeader.enemyLineSize : binaryHeader.normalLineSize;
		int     HEADER_SIZE = 16;

		// Any trailing bytes that do not fill a whole record are ignored. For example, with
		// lineSize 239, a 733-byte buffer gives (733 - 16) / 239 = 3 records.
		int		lineNum		= (int)(trans.Length - HEADER_SIZE) / lineSize;
		List<Unit>		unitArray	= new List<Unit>();
		try {
			for (int lineIdx = 0; lineIdx < lineNum; ++lineIdx) {
			    Unit unitObject = new Unit();
				// Snapshot of reader.p before the field reads; it is used after them to measure
				// how much the fields consumed.
				int	usedSize	= reader.p;

				// The read order must match the byte layout of each record exactly. Reordering or
				// inserting a read here shifts every later field.
				unitObject.id = reader.GetUInt();					// id ユニエキス
                unitObject.sameId = reader.GetUInt();					// sameId
				unitObject.imageId = reader.GetInt();					// imageId
				unitObject.cardImageId = reader.GetInt();				// cardImageId
				unitObject.iconImageId = reader.GetInt();				// iconImageId
				unitObject.cutInImageId = reader.GetInt();				// cutinImageId
				unitObject.gashaBgImageId = reader.GetInt();				// gashaBGImageId
				unitObject.albumId = reader.GetUInt();				// albumId
				unitObject.boneId = reader.GetInt();					// boneId
				unitObject.standBoneId = reader.GetInt();				// standByMotion
				unitObject.standbySkillId = reader.GetInt();				// standbySkillId
				unitObject.standbySSkillId = reader.GetInt();			// standby_sskill_id
				unitObject.attackBoneId = reader.GetInt();				// attackMotion
				unitObject.chainRate = reader.GetInt();					// chainRate
				// Voice and effect keys use a limit of 40 in GetLenString; the name fields below
				// use the Unit.MaxBytes constants.
				unitObject.criId = reader.GetLenString(40);			    // criID
				unitObject.attackVoice1 = reader.GetLenString(40);	// attackVoice1
				unitObject.attackVoice2 = reader.GetLenString(40);	// attackVoice2
				unitObject.skillVoice = reader.GetLenString(40);		// skillVoice
				unitObject.sSkillVoice = reader.GetLenString(40);		// SskillVoice
				unitObject.mountEffect = reader.GetLenString(40);		// mountEffect
				unitObject.nameJP = reader.GetLenString(Unit.MaxBytesNameJP);		// nameJP
				unitObject.langId = reader.GetLenString(Unit.MaxBytesLangId);	// langId
				unitObject.name2 = reader.GetLenString(Unit.MaxBytesName2);		// name2
				unitObject.langId2 = reader.GetLenString(Unit.MaxBytesLangId);	// langId2
				unitObject.attr = reader.GetInt();					// attr
				unitObject.attr2 = reader.GetInt();					// attr2
				unitObject.type = reader.GetInt();					// type
				unitObject.type2 = reader.GetInt();					// type2
				unitObject.type3 = reader.GetInt();					// type3
				
				unitObject.rare = reader.GetInt();					// rare
				unitObject.cost = reader.GetInt();					// cost
				unitObject.sex = reader.GetInt();						// sex

				// These three values are read with GetShort, unlike the surrounding GetInt reads.
				unitObject.start_chakura = reader.GetShort();		// start_chakura //bugfix #3103:　味方ユニットへの反映
				unitObject.chakuraMax = reader.GetShort();	//bugfix #3103:　味方ユニットへの反映
				unitObject.chakuraGaugeMax = reader.GetShort();	//bugfix #3103:　味方ユニットへの反映

				unitObject.maxLevel = reader.GetUInt();			// level
				unitObject.exp.s = reader.GetInt();				// exp_s
				unitObject.exp.e = reader.GetInt();				// exp_e
				unitObject.exp.p = reader.GetShort();				// exp_p
				unitObject.hp.s = reader.GetInt();				// hp_s
				unitObject.hp.e = reader.GetInt();				// hp_e
				unitObject.hp.p = reader.GetShort();				// hp_ex
				unitObject.atk.s = reader.GetInt();			// ATK_s
				unitObject.atk.e = reader.GetInt();			// ATK_e
				unitObject.atk.p = reader.GetShort();			// ATK_p
				// One byte; any nonzero value means true.
				unitObject.isAllAttack = reader.GetByte() != 0;
				unitObject.def.s = reader.GetInt();			// DEF_s
				unitObject.def.e = reader.GetInt();			// DEF_e
				unitObject.def.p = reader.GetShort();			// DEF_p
				unitObject.defPvP.s = reader.GetInt();			// DEF_s
				unitObject.defPvP.e = reader.GetInt();			// DEF_e
				unitObject.defPvP.p = reader.GetShort();			// DEF_p

				unitObject.fieldSkillId = reader.GetUInt();       // fieldSkillId
				unitObject.fieldSkillIdPvP = reader.GetUInt();       // fieldSkillId
				unitObject.buddySkillId = reader.GetUInt();       // buddySkillId
				unitObject.circleNormalId = reader.GetUInt();     // circleNormalId
				unitObject.skillId = reader.GetUInt();            // skillId
				unitObject.skillIdPvP = reader.GetUInt();            // skillId
				unitObject.sSkillId = reader.GetUInt();           // Sskill_id
				unitObject.sSkillIdPvP = reader.GetUInt();           // Sskill_id
				unitObject.autoSkillId = reader.GetUInt();        // autoSkillId				
				// Exactly ten ability reads follow this one, matching the ten-element abilityID
				// array.
				unitObject.abilityStartLevel = reader.GetUInt();

				// GrowthData
				unitObject.abilityID[0] = reader.GetUInt();
				unitObject.abilityID[1] = reader.GetUInt();
				unitObject.abilityID[2] = reader.GetUInt();
				unitObject.abilityID[3] = reader.GetUInt();
				unitObject.abilityID[4] = reader.GetUInt();
				unitObject.abilityID[5] = reader.GetUInt();
				unitObject.abilityID[6] = reader.GetUInt();
				unitObject.abilityID[7] = reader.GetUInt();
				unitObject.abilityID[8] = reader.GetUInt();
				unitObject.abilityID[9] = reader.GetUInt();

				unitObject.dropId = reader.GetUInt();
				unitObject.dropUnitLevelMin = reader.GetUInt();
				unitObject.dropUnitLevelMax = reader.GetUInt();
				unitObject.dropSkillLevel = reader.GetUInt();
				unitObject.dropAbilityLevel = reader.GetUInt();
				unitObject.dropPlus_s = reader.GetUInt();
				unitObject.dropPlus_a = reader.GetUInt();
				unitObject.dropPlus_d = reader.GetUInt();
				unitObject.dropLuck = reader.GetUInt();
				unitObject.aiid = reader.GetUInt();				// aiid

				unitObject.evoId = reader.GetUInt();
				unitObject.sozaiId0 = reader.GetUInt();
				unitObject.sozaiId1 = reader.GetUInt();
				unitObject.sozaiId2 = reader.GetUInt();
				unitObject.sozaiId3 = reader.GetUInt();
				unitObject.sozaiId4 = reader.GetUInt();

				unitObject.evo2Id = reader.GetUInt();
				unitObject.sozai2Id0 = reader.GetUInt();
				unitObject.sozai2Id1 = reader.GetUInt();
				unitObject.sozai2Id2 = reader.GetUInt();
				unitObject.sozai2Id3 = reader.GetUInt();
				unitObject.sozai2Id4 = reader.GetUInt();

				unitObject.degId = reader.GetUInt();
				unitObject.sozai3Id0 = reader.GetUInt();
				unitObject.sozai3Id1 = reader.GetUInt();
				unitObject.sozai3Id2 = reader.GetUInt();
				unitObject.sozai3Id3 = reader.GetUInt();
				unitObject.sozai3Id4 = reader.GetUInt();

				unitObject.price = reader.GetUInt();				// price
				unitObject.mixExp = reader.GetUInt();				// mix_exp

				// After these two steps reader.p equals its value at record start plus lineSize,
				// whatever the fields used. For example, if the fields consumed 230 of 239 bytes,
				// 9 are skipped.
				usedSize = reader.p - usedSize;
				reader.p += lineSize - usedSize;

				// A unit is added only after all its reads finish, so a read that throws midway
				// leaves out that partial unit.
				unitArray.Add(unitObject);
			}
		}
		catch (Exception)
		{
		}
		// An exception inside the loop ends parsing, and the units completed so far are returned.
		return unitArray;
	}

}
