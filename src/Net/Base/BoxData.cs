/*
 * Describes one received item or character as a flat record. It can be built empty, copied from an
 * EventInfoData, set from a type and a count, or expanded from an ItemPackageData.
 * GetConvertItemPackageDataToBoxData is the branching path: a package that lists character IDs
 * becomes one BoxData per listed character, each with num 1, and a package without them becomes a
 * single BoxData that carries the package count. Every constructor and the converter leave box_no
 * at 0, in_date at DateTime.MinValue and both message strings empty.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// ボックスデータ構造クラス.
	/// </summary>
	[Serializable]
	public class BoxData
	{
		///==============================================
		/// フィールド
		///==============================================
		/// <summary>
		/// ボックスNO
		/// </summary>
		public UInt64      box_no;
		/// <summary>
		/// 受信日時
		/// </summary>
		public DateTime    in_date;
		/// <summary>
		/// メッセージ件名
		/// </summary>
		public String      message_title;
		/// <summary>
		/// メッセージ本文
		/// </summary>
		public String      message_detail;
		/// <summary>
		/// 数量
		/// </summary>
		public UInt32      num;
		/// <summary>
		/// アイテム種別
		/// </summary>
		public UInt32      type;
		/// <summary>
		/// キャラクタID
		/// </summary>
		public UInt32      chara_id;
		/// <summary>
		/// キャラクタレベル
		/// </summary>
		public UInt32      chara_level;
		/// <summary>
		/// スキルレベル
		/// </summary>
		public UInt32      skill_level;
		/// <summary>
		/// 能力付与回数
		/// </summary>
		public UInt32      ability_count;
		/// <summary>
		/// 幸運
		/// </summary>
		public UInt32      luck;
		/// <summary>
		/// 残り付与力
		/// </summary>
		public UInt32      plus_s;
		/// <summary>
		/// 攻撃力加算
		/// </summary>
		public UInt32      plus_a;
		/// <summary>
		/// 防御力加算
		/// </summary>
		public UInt32      plus_d;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		//CLS_COMMENT(デフォルトコンストラクタ)
		public BoxData()
		{
			// Every field, including type and num, starts at 0 here.
			this.Initialize();
		}

		/// <summary>
		/// アイベント配布情報からの構築
		/// </summary>
		/// <param name="_eventInfoData">アイベント配布情報</param>
		//CLS_COMMENT(アイベント配布情報からの構築)
		public BoxData(EventInfoData _eventInfoData)
		{
			// The event record has no box number, date or message text, so these get the same
			// defaults Initialize gives; the other ten fields are copied one to one.
			this.box_no         = 0;
			this.in_date        = new DateTime();
			this.message_title  = string.Empty;
			this.message_detail = string.Empty;
			this.num            = _eventInfoData.num            ;
			this.type           = _eventInfoData.type           ;
			this.chara_id       = _eventInfoData.chara_id       ;
			this.chara_level    = _eventInfoData.chara_level    ;
			this.skill_level    = _eventInfoData.skill_level    ;
			this.ability_count  = _eventInfoData.ability_count  ;
			this.luck           = _eventInfoData.luck           ;
			this.plus_s         = _eventInfoData.plus_s         ;
			this.plus_a         = _eventInfoData.plus_a         ;
			this.plus_d         = _eventInfoData.plus_d         ;
		}

		/// <summary>
		/// アイテム配布情報からの構築
		/// </summary>
		/// <param name="_type">アイテム種別</param>
		/// <param name="_num">個数</param>
		//CLS_COMMENT(アイテム配布情報からの構築)
		public BoxData(uint _type, uint _num)
		{
			// Only type and num carry data. Every character attribute is 0, including chara_level,
			// skill_level and luck, which the converter's non-character branch sets to 1 instead.
			this.box_no         = 0;
			this.in_date        = new DateTime();
			this.message_title  = string.Empty;
			this.message_detail = string.Empty;
			this.num            = _num;
			this.type           = _type;
			this.chara_id       = 0;
			this.chara_level    = 0;
			this.skill_level    = 0;
			this.ability_count  = 0;
			this.luck           = 0;
			this.plus_s         = 0;
			this.plus_a         = 0;
			this.plus_d         = 0;
		}

		/// <summary>
		/// アイテム配布情報化
		/// </summary>
		/// <param name="_itemPackageData">アイテム配布情報</param>
		/// <returns>アイテム情報群</returns>
		//CLS_COMMENT(アイテム配布情報化)
		static public List<BoxData> GetConvertItemPackageDataToBoxData(ItemPackageData _itemPackageData)
		{
			//大本のリストを用意.
			List<BoxData> packageList = new List<BoxData>();

			//武器の場合は複数入り.
			if(_itemPackageData.chara_id.Length > 0)
			{
				//個数分作成する.
				for(int i = 0; i < _itemPackageData.chara_id.Length; ++i)
				{
					// Element i of the parallel arrays becomes its own box. Every array from
					// chara_level to plus_d must be at least as long as chara_id, or indexing at i
					// throws IndexOutOfRangeException. For example, chara_id {10, 20} gives two
					// boxes, and the second takes chara_level[1], luck[1] and so on.
					BoxData boxData = new BoxData();
					boxData.box_no         = 0;
					boxData.in_date        = new DateTime();
					boxData.message_title  = string.Empty;
					boxData.message_detail = string.Empty;
					// The package's own num is not used in this branch; the number of list entries
					// carries the quantity.
					boxData.num            = 1;
					boxData.type           = _itemPackageData.type;
					boxData.chara_id       = _itemPackageData.chara_id[i];
					boxData.chara_level    = _itemPackageData.chara_level[i];
					boxData.skill_level    = _itemPackageData.skill_level[i];
					boxData.ability_count  = _itemPackageData.ability_count[i];
					boxData.luck           = _itemPackageData.luck[i];
					boxData.plus_s         = _itemPackageData.plus_s[i];
					boxData.plus_a         = _itemPackageData.plus_a[i];
					boxData.plus_d         = _itemPackageData.plus_d[i];
					packageList.Add(boxData);
				}
			}
			else
			{
				// Reached when chara_id is empty, as it is after ItemPackageData.Initialize. A
				// null chara_id would already have thrown on .Length above.
				BoxData boxData = new BoxData();
				boxData.box_no         = 0;
				boxData.in_date        = new DateTime();
				boxData.message_title  = string.Empty;
				boxData.message_detail = string.Empty;
				boxData.num            = _itemPackageData.num;
				boxData.type           = _itemPackageData.type;
				boxData.chara_id       = 0;
				// Level, skill level and luck become 1 here, while Initialize and the (type, num)
				// constructor leave them at 0. A package with type 5 and num 3 yields one box:
				// type 5, num 3, chara_id 0, both levels 1, luck 1.
				boxData.chara_level    = 1;
				boxData.skill_level    = 1;
				boxData.ability_count  = 0;
				boxData.luck           = 1;
				boxData.plus_s         = 0;
				boxData.plus_a         = 0;
				boxData.plus_d         = 0;
				packageList.Add(boxData);
			}
			// Both branches add at least one entry, so the returned list is never empty.
			return packageList;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.box_no         = 0;
			this.in_date        = new DateTime();
			this.message_title  = string.Empty;
			this.message_detail = string.Empty;
			this.num            = 0;
			this.type           = 0;
			this.chara_id       = 0;
			this.chara_level    = 0;
			this.skill_level    = 0;
			this.ability_count  = 0;
			this.luck           = 0;
			this.plus_s         = 0;
			this.plus_a         = 0;
			this.plus_d         = 0;
		}
	}
}
