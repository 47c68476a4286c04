/*
 * Holds one shop entry: id, a consumed-item package string, a granted-item package string, sort
 * order, and a start and end time. The parameterless constructor sets zero, empty-string and
 * DateTime.MinValue defaults through Initialize. The object constructor reads each field by key
 * from a parsed JSON dictionary through HttpConnect.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 購入店タグDAO
	/// </summary>
	//CLS_COMMENT(購入店タグDAO)
	[Serializable]
	public class JewalShopData
	{
		/// <summary>
		/// 購入店ID
		/// </summary>
		//CLS_FIELD(購入店ID)
		public UInt16        jewel_shop_id;

		/// <summary>
		/// 消費アイテム情報
		/// </summary>
		//CLS_FIELD(消費アイテム情報)
		public String        consume_item_package;

		/// <summary>
		/// 付与アイテム情報
		/// </summary>
		//CLS_FIELD(付与アイテム情報)
		public String        get_item_package;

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
		public JewalShopData()
		{
			this.Initialize();
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		//CLS_COMMENT(JSON情報セットコンストラクタ)
		public JewalShopData(object _value)
		{
			// A _value that is not a dictionary becomes null and is passed to every lookup;
			// Initialize does not run first.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			this.jewel_shop_id              = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "jewel_shop_id");
			// Both package fields are kept as raw strings; this class does not turn them into
			// ItemPackageData.
			this.consume_item_package       = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "consume_item_package");
			this.get_item_package           = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "get_item_package");
			// sort_no is read as UInt32, like the sort fields of the other entries.
			this.sort_no                    = HttpConnect.DeserializeObjectToKeyword<UInt32>(dicValue, "sort_no");
			this.op_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "op_date");
			this.ed_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			this.jewel_shop_id              = 0      ;
			// Strings reset to string.Empty rather than null.
			this.consume_item_package       = string.Empty      ;
			this.get_item_package           = string.Empty      ;
			this.sort_no                    = 0     ;
			// Both ends of the period reset to DateTime.MinValue.
			this.op_date                    = new DateTime();
			this.ed_date                    = new DateTime();
		}
	}
}
