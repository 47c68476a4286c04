/*
 * Holds one background entry as public fields: id, type, image URL, linked mission, sort order and
 * a start and end time. It is filled in one of two ways: the parameterless constructor sets zero,
 * empty-string and DateTime.MinValue defaults through Initialize, and the object constructor reads
 * each field by its own key through HttpConnect. The object constructor does not call Initialize
 * first, so each field it sets comes only from the helper's result for that key.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 背景タグDAO
	/// </summary>
	//CLS_COMMENT(背景タグDAO)
	[Serializable]
	public class BackgroundData
	{
		/// <summary>
		/// 背景ID
		/// </summary>
		//CLS_FIELD(背景ID)
		public UInt16        background_id;

		/// <summary>
		/// 背景種別（1:通常、2:ミッション）
		/// </summary>
		//CLS_FIELD(背景種別（1:通常、2:ミッション）)
		public UInt16        background_type;

		/// <summary>
		/// 背景画像URL
		/// </summary>
		//CLS_FIELD(背景画像URL)
		public String        background_img_url;

		/// <summary>
		/// ミッションID
		/// </summary>
		//CLS_FIELD(ミッションID)
		public UInt32        mission_id;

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
		public BackgroundData()
		{
			// Defaults come only from Initialize; the object constructor below never runs it.
			this.Initialize();
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		//CLS_COMMENT(JSON情報セットコンストラクタ)
		public BackgroundData(object _value)
		{
			// The as-cast yields null when _value is not a Dictionary<string,object>, and that
			// null is passed unchecked to every lookup below.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			// Each key string must match the JSON field name exactly; the generic argument sets
			// the type the helper returns for that key.
			this.background_id                  = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "background_id");
			this.background_type                = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "background_type");
			this.background_img_url             = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "background_img_url");
			this.mission_id                     = HttpConnect.DeserializeObjectToKeyword<UInt32>(dicValue, "mission_id");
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
			this.background_id                  = 0      ;
			this.background_type                = 0      ;
			this.background_img_url             = string.Empty      ;
			this.mission_id                     = 0     ;
			this.sort_no                        = 0     ;
			// new DateTime() is DateTime.MinValue, which is the default for both ends of the
			// period.
			this.op_date                        = new DateTime();
			this.ed_date                        = new DateTime();
		}
	}
}
