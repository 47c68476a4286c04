/*
 * Holds one friend-point gacha entry: id, banner image URL, banner character id string, name,
 * ticker, detail link, single-draw cost, and a start and end time. Fields are set either to zero,
 * empty-string and DateTime.MinValue defaults by Initialize through the parameterless constructor,
 * or read key by key from a parsed JSON dictionary through HttpConnect by the object constructor.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// ガチャ[友情]タグDAO
	/// </summary>
	//CLS_COMMENT(ガチャ[友情]タグDAO)
	[Serializable]
	public class GashaFriendData
	{
		/// <summary>
		/// ガチャ友情ID
		/// </summary>
		//CLS_FIELD(ガチャ友情ID)
		public UInt16        gasha_friend_id;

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
		/// 単発の消費友情点
		/// </summary>
		//CLS_FIELD(単発の消費友情点)
		public UInt16        once_consume_num;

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
		public GashaFriendData()
		{
			this.Initialize();
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		//CLS_COMMENT(JSON情報セットコンストラクタ)
		public GashaFriendData(object _value)
		{
			// A _value that is not a dictionary becomes null and is handed to every lookup;
			// Initialize is not run first.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			this.gasha_friend_id            = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "gasha_friend_id");
			this.banner_img_url             = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "banner_img_url");
			// banner_chara_ids is kept as one raw string; this class does not split it into ids.
			this.banner_chara_ids           = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "banner_chara_ids");
			this.name                       = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "name");
			this.ticker                     = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "ticker");
			this.detail_url                 = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "detail_url");
			// The single-draw cost is read as UInt16, so the field can only hold 0 to 65535.
			this.once_consume_num           = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "once_consume_num");
			this.op_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "op_date");
			this.ed_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			this.gasha_friend_id            = 0      ;
			// Strings reset to string.Empty rather than null.
			this.banner_img_url             = string.Empty      ;
			this.banner_chara_ids           = string.Empty      ;
			this.name                       = string.Empty      ;
			this.ticker                     = string.Empty      ;
			this.detail_url                 = string.Empty      ;
			this.once_consume_num           = 0      ;
			// Both ends of the period reset to DateTime.MinValue.
			this.op_date                    = new DateTime();
			this.ed_date                    = new DateTime();
		}
	}
}
