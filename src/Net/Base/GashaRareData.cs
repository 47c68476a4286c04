/*
 * Holds one gacha entry. It carries display data (banner, name, ticker, detail link, confirm
 * message), costs for single and consecutive draws, first-free and bonus settings, two extra
 * package strings, sort order, and a start and end time. The object constructor reads all 22
 * fields by key from a parsed JSON dictionary through HttpConnect; the parameterless constructor
 * and Initialize set the same 22 fields to zero, empty-string or DateTime.MinValue defaults. This
 * class does not parse the package fields; they stay raw strings.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// ガチャ[レア]タグDAO
	/// </summary>
	//CLS_COMMENT(ガチャ[レア]タグDAO)
	[Serializable]
	public class GashaRareData
	{
		/// <summary>
		/// ガチャレアID
		/// </summary>
		//CLS_FIELD(ガチャレアID)
		public UInt16        gasha_rare_id;

		/// <summary>
		/// ガチャレア種別
		/// </summary>
		//CLS_FIELD(ガチャレア種別)
		public UInt16        gasha_rare_type;

		/// <summary>
		/// バナー画像
		/// </summary>
		//CLS_FIELD(バナー画像)
		public String        banner_img_url;

		/// <summary>
		/// バナー用キャラクタID群
		/// </summary>
		//CLS_FIELD(バナー用キャラクタID群)
		public String        banner_chara_ids;

		/// <summary>
		/// ガチャ名
		/// </summary>
		//CLS_FIELD(ガチャ名)
		public String        name;

		/// <summary>
		/// ガチャ標語
		/// </summary>
		//CLS_FIELD(ガチャ標語)
		public String        ticker;

		/// <summary>
		/// バナー詳細リンク
		/// </summary>
		//CLS_FIELD(バナー詳細リンク)
		public String        detail_url;
		
		/// <summary>
		/// 確認メッセージ
		/// </summary>
		//CLS_FIELD(確認メッセージ)
		public String        confirm_message;

		/// <summary>
		/// 単発の消費石
		/// </summary>
		//CLS_FIELD(単発の消費石)
		public UInt16        once_consume_num;

		/// <summary>
		/// [初期値]無料フラグ
		/// </summary>
		//CLS_FIELD([初期値]無料フラグ)
		public Byte          first_free_flag;

		/// <summary>
		/// [初期値]無料回数
		/// </summary>
		//CLS_FIELD([初期値]無料回数)
		public UInt16        first_free_count;

		/// <summary>
		/// 連続フラグ
		/// </summary>
		//CLS_FIELD(連続フラグ)
		public Byte          continuity_flag;

		/// <summary>
		/// 連続回数
		/// </summary>
		//CLS_FIELD(連続回数)
		public UInt16        continuity_count;

		/// <summary>
		/// 連続の消費石
		/// </summary>
		//CLS_FIELD(連続の消費石)
		public UInt16        continuity_consume_num;

		/// <summary>
		/// 連続で付与される個数
		/// </summary>
		//CLS_FIELD(連続で付与される個数)
		public UInt16        continuity_fixed;

		/// <summary>
		/// 初回のみ追加付与パッケージ
		/// </summary>
		//CLS_FIELD(初回のみ追加付与パッケージ)
		public String        once_addtion_item_package;

		/// <summary>
		/// 連続のみ追加付与パッケージ
		/// </summary>
		//CLS_FIELD(連続のみ追加付与パッケージ)
		public String        continuity_addtion_item_package;

		/// <summary>
		/// ボーナス付与フラグ
		/// </summary>
		//CLS_FIELD(ボーナス付与フラグ)
		public Byte          bonus_flag;

		/// <summary>
		/// 付与するまでの回数
		/// </summary>
		//CLS_FIELD(付与するまでの回数)
		public UInt16        bonus_count;

		/// <summary>
		/// ソート順
		/// </summary>
		//CLS_FIELD(ソート順)
		public UInt32        sort_no;

		/// <summary>
		/// 開始日時
		/// </summary>
		//CLS_FIELD(開始日時)
		public DateTime      op_date;

		/// <summary>
		/// 終了日時
		/// </summary>
		//CLS_FIELD(終了日時)
		public DateTime      ed_date;

		/// <summary>
		/// Emptyコンストラクタ
		/// </summary>
		//CLS_COMMENT(Emptyコンストラクタ)
		public GashaRareData()
		{
			this.Initialize();
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		//CLS_COMMENT(JSON情報セットコンストラクタ)
		public GashaRareData(object _value)
		{
			// A _value that is not a dictionary becomes null and goes to every lookup; the
			// defaults from Initialize are not applied first.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			this.gasha_rare_id                  = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "gasha_rare_id");
			this.gasha_rare_type                = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "gasha_rare_type");
			this.banner_img_url                 = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "banner_img_url");
			this.banner_chara_ids               = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "banner_chara_ids");
			this.name                           = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "name");
			this.ticker                         = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "ticker");
			this.detail_url                     = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "detail_url");
			// confirm_message is read like the other display strings and stored as is.
			this.confirm_message                = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "confirm_message");
			this.once_consume_num               = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "once_consume_num");
			// Flags are read as Byte and their counts separately as UInt16. Flag and count are
			// independent fields, so a count can be nonzero while its flag is 0.
			this.first_free_flag                = HttpConnect.DeserializeObjectToKeyword<Byte>(dicValue, "first_free_flag");
			this.first_free_count               = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "first_free_count");
			this.continuity_flag                = HttpConnect.DeserializeObjectToKeyword<Byte>(dicValue, "continuity_flag");
			// The consecutive draw is described by four values read in turn: flag, count, cost and
			// fixed number.
			this.continuity_count               = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "continuity_count");
			this.continuity_consume_num         = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "continuity_consume_num");
			this.continuity_fixed               = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "continuity_fixed");
			// Both extra package fields stay raw strings, and each key must be spelled exactly as
			// the field name, addtion included.
			this.once_addtion_item_package      = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "once_addtion_item_package");
			this.continuity_addtion_item_package = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "continuity_addtion_item_package");
			// The bonus settings come as a flag and a count, following the same pattern as the
			// free and consecutive settings.
			this.bonus_flag                     = HttpConnect.DeserializeObjectToKeyword<Byte>(dicValue, "bonus_flag");
			this.bonus_count                    = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "bonus_count");
			// sort_no is UInt32, wider than the UInt16 id and type fields.
			this.sort_no                        = HttpConnect.DeserializeObjectToKeyword<UInt32>(dicValue, "sort_no");
			this.op_date                        = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "op_date");
			this.ed_date                        = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			this.gasha_rare_id                  = 0      ;
			this.gasha_rare_type                = 0      ;
			this.banner_img_url                 = string.Empty      ;
			this.banner_chara_ids               = string.Empty      ;
			this.name                           = string.Empty      ;
			this.ticker                         = string.Empty      ;
			this.detail_url                     = string.Empty      ;
			this.confirm_message                = string.Empty      ;
			this.once_consume_num               = 0      ;
			// Every flag and every count resets to 0.
			this.first_free_flag                = 0      ;
			this.first_free_count               = 0      ;
			this.continuity_flag                = 0      ;
			this.continuity_count               = 0      ;
			this.continuity_consume_num         = 0      ;
			this.continuity_fixed               = 0      ;
			// Package strings reset to string.Empty rather than null.
			this.once_addtion_item_package      = string.Empty      ;
			this.continuity_addtion_item_package = string.Empty      ;
			this.bonus_flag                     = 0      ;
			this.bonus_count                    = 0      ;
			this.sort_no                        = 0     ;
			// Both ends of the period reset to DateTime.MinValue.
			this.op_date                        = new DateTime();
			this.ed_date                        = new DateTime();
		}
	}
}
