/*
 * Holds one owned character's state and builds it from the many records that carry the same stat
 * set: BoxData, Unit, FriendData, ItemPackageData, two opponent records and a room member record.
 * Every conversion constructor sets chara_no and chara_exp to 0 and copies the source's stats.
 * growth_count is copied from FriendData and PvPOopponentData, favorite_flag only from FriendData,
 * and both are set to 0 in the remaining constructors.
 */
using System;

namespace Net
{
	/// <summary>
	/// キャラデータ構造クラス
	/// </summary>
	[Serializable]
	public class CharaData
	{
		/// <summary>
		/// キャラ管理ID.
		/// </summary>
		public UInt64 chara_no;

		/// <summary>
		/// キャラID.
		/// </summary>
		public UInt32 chara_id;

		/// <summary>
		/// キャラ経験値.
		/// </summary>
		public UInt32 chara_exp;

		/// <summary>
		/// キャラレベル.
		/// </summary>
		public UInt32 chara_level;

		/// <summary>
		/// スキルレベル.
		/// </summary>
		public UInt32 skill_level;

		/// <summary>
		/// 能力付与回数.
		/// </summary>
		public UInt32 ability_count;

		/// <summary>
		/// 幸運.
		/// </summary>
		public UInt32 luck;

		/// <summary>
		/// 残り付与力.
		/// </summary>
		public UInt32 plus_s;

		/// <summary>
		/// 攻撃力加算.
		/// </summary>
		public UInt32 plus_a;

		/// <summary>
		/// 防御力加算.
		/// </summary>
		public UInt32 plus_d;

		/// <summary>
		/// 成長限界突破回数.
		/// </summary>
		public UInt32 growth_count;

		/// <summary>
		/// お気に入りフラグ.
		/// </summary>
		public Byte favorite_flag;

		/// <summary>
		/// デフォルトコンストラクタ.
		/// </summary>
		public CharaData()
		{
			// Initialize gives a fresh character level 1 and skill level 1, not 0.
			this.Initialize();
		}

		/// <summary>
		/// ボックス情報からの生成.
		/// </summary>
		/// <param name="_boxData">ボックス情報</param>
		public CharaData(BoxData _boxData)
		{
			// A box record has no experience or growth fields, so both start at 0. A BoxData from
			// the converter's non-character branch passes through chara_id 0 with levels and luck
			// of 1.
			this.chara_no      = 0;
			this.chara_id      = _boxData.chara_id      ;
			this.chara_exp     = 0; 
			this.chara_level   = _boxData.chara_level   ;
			this.skill_level   = _boxData.skill_level   ;
			this.ability_count = _boxData.ability_count ;
			this.luck          = _boxData.luck          ;
			this.plus_s        = _boxData.plus_s        ;
			this.plus_a        = _boxData.plus_a        ;
			this.plus_d        = _boxData.plus_d        ;
			this.growth_count  = 0                      ;
			this.favorite_flag = 0                      ;
		}

		/// <summary>
		/// ユニット情報元ステータスからの生成.
		/// </summary>
		/// <param name="_unit">ユニット情報</param>
		public CharaData(Unit _unit)
		{
			// Only the id is taken from the Unit; every other value matches Initialize, with level
			// and skill level at 1.
			this.chara_no      = 0         ;
			this.chara_id      = _unit.id  ;
			this.chara_exp     = 0         ; 
			this.chara_level   = 1         ;
			this.skill_level   = 1         ;
			this.ability_count = 0         ;
			this.luck          = 0         ;
			this.plus_s        = 0         ;
			this.plus_a        = 0         ;
			this.plus_d        = 0         ;
			this.growth_count  = 0         ;
			this.favorite_flag = 0         ;
		}

		/// <summary>
		/// プレイヤー情報からの生成.
		/// </summary>
		/// <param name="_friendData">プレイヤー情報</param>
		public CharaData(FriendData _friendData)
		{
			// FriendData extends PlayerData, which supplies the character fields read here. Of all
			// the constructors here, this is the only one that keeps favorite_flag.
			this.chara_no      = 0;
			this.chara_id      = _friendData.chara_id;
			this.chara_exp     = 0;
			this.chara_level   = _friendData.chara_level;
			this.skill_level   = _friendData.skill_level;
			this.ability_count = _friendData.ability_count;
			this.luck          = _friendData.luck;
			this.plus_s        = _friendData.plus_s;
			this.plus_a        = _friendData.plus_a;
			this.plus_d        = _friendData.plus_d;
			this.growth_count  = _friendData.growth_count;
			this.favorite_flag = _friendData.favorite_flag;
		}

		/// <summary>
		/// アイベント配布情報からの構築
		/// </summary>
		/// <param name="_packageData">パッケージ情報</param>
		public CharaData(ItemPackageData _packageData)
		{
			this.chara_no      = 0;
			// Only index 0 of each array is read, so a package that lists several characters
			// yields just the first. An empty chara_id array, which is the ItemPackageData
			// default, throws IndexOutOfRangeException.
			this.chara_id      = _packageData.chara_id[0];
			this.chara_exp     = 0;
			this.chara_level   = _packageData.chara_level[0];
			this.skill_level   = _packageData.skill_level[0];
			this.ability_count = _packageData.ability_count[0];
			this.luck          = _packageData.luck[0];
			this.plus_s        = _packageData.plus_s[0];
			this.plus_a        = _packageData.plus_a[0];
			this.plus_d        = _packageData.plus_d[0];
			this.growth_count  = 0;
			this.favorite_flag = 0;
		}

		/// <summary>
		/// 対戦相手情報からの構築
		/// </summary>
		/// <param name="_opponentData">対戦相手情報</param>
		public CharaData(PvPOopponentData _opponentData)
		{
			// This opponent record supplies growth_count, unlike the per-character opponent record
			// below, which leaves it at 0.
			this.chara_no      = 0;
			this.chara_id      = _opponentData.chara_id;
			this.chara_exp     = 0;
			this.chara_level   = _opponentData.chara_level;
			this.skill_level   = _opponentData.skill_level;
			this.ability_count = _opponentData.ability_count;
			this.luck          = _opponentData.luck;
			this.plus_s        = _opponentData.plus_s;
			this.plus_a        = _opponentData.plus_a;
			this.plus_d        = _opponentData.plus_d;
			this.growth_count  = _opponentData.growth_count;
			this.favorite_flag = 0;
		}

		/// <summary>
		/// 対戦相手情報からの構築
		/// </summary>
		/// <param name="_opponentData">対戦相手キャラクター情報</param>
		public CharaData(PvPOopponentCharaData _opponentData)
		{
			this.chara_no      = 0;
			this.chara_id      = _opponentData.chara_id;
			this.chara_exp     = 0;
			this.chara_level   = _opponentData.chara_level;
			this.skill_level   = _opponentData.skill_level;
			this.ability_count = _opponentData.ability_count;
			this.luck          = _opponentData.luck;
			this.plus_s        = _opponentData.plus_s;
			this.plus_a        = _opponentData.plus_a;
			this.plus_d        = _opponentData.plus_d;
			this.growth_count  = 0;
			this.favorite_flag = 0;
		}

		/// <summary>
		/// PvPルーム内プレイヤー情報からの構築
		/// </summary>
		/// <param name="_pvpMemberCharaData">対戦相手キャラクター情報</param>
		public CharaData(PvPMemberCharaData _pvpMemberCharaData)
		{
			// Same mapping as the opponent-character constructor: growth_count and favorite_flag
			// are not carried over and start at 0.
			this.chara_no = 0;
			this.chara_id = _pvpMemberCharaData.chara_id;
			this.chara_exp = 0;
			this.chara_level = _pvpMemberCharaData.chara_level;
			this.skill_level = _pvpMemberCharaData.skill_level;
			this.ability_count = _pvpMemberCharaData.ability_count;
			this.luck = _pvpMemberCharaData.luck;
			this.plus_s = _pvpMemberCharaData.plus_s;
			this.plus_a = _pvpMemberCharaData.plus_a;
			this.plus_d = _pvpMemberCharaData.plus_d;
			this.growth_count = 0;
			this.favorite_flag = 0;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// BoxData.Initialize zeroes every field, but here chara_level and skill_level go back
			// to 1.
			this.chara_no       = 0         ;
			this.chara_id       = 0         ;
			this.chara_exp      = 0         ; 
			this.chara_level    = 1         ;
			this.skill_level    = 1         ;
			this.ability_count  = 0         ;
			this.luck           = 0         ;
			this.plus_s         = 0         ;
			this.plus_a         = 0         ;
			this.plus_d         = 0         ;
			this.growth_count   = 0         ;
			this.favorite_flag  = 0         ;
		}
	}
}
