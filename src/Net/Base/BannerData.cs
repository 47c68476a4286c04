/*
 * Holds one banner entry: id, division, image URL, target scene, external URL, summary, popup
 * text, sort order and a start and end time. The parameterless constructor sets zero, empty-string
 * and DateTime.MinValue defaults through Initialize. The object constructor fills each field by
 * key from a parsed JSON dictionary through HttpConnect. Initialize can also be called later to
 * reset an instance to the same defaults.
 */
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// バナータグDAO
	/// </summary>
	//CLS_COMMENT(バナータグDAO)
	[Serializable]
	public class BannerData
	{
		/// <summary>
		/// バナーID
		/// </summary>
		//CLS_FIELD(バナーID)
		public UInt16        banner_id;

		/// <summary>
		/// バナータイプ
		/// </summary>
		//CLS_FIELD(バナータイプ)
		public UInt16        banner_division;

		/// <summary>
		/// バナー画像
		/// </summary>
		//CLS_FIELD(バナー画像)
		public String        banner_img_url;

		/// <summary>
		/// 対象シーン
		/// </summary>
		//CLS_FIELD(対象シーン)
		public String        scene;

		/// <summary>
		/// 外部URL
		/// </summary>
		//CLS_FIELD(外部URL)
		public String        url;

		/// <summary>
		/// サマリー
		/// </summary>
		//CLS_FIELD(サマリー)
		public String        summary;

		/// <summary>
		/// 外部URLポップアップ
		/// </summary>
		//CLS_FIELD(外部URLポップアップ)
		public String        popup;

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
		public BannerData()
		{
			// Goes through Initialize so that the five string fields start as empty strings rather
			// than null.
			this.Initialize();
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		//CLS_COMMENT(JSON情報セットコンストラクタ)
		public BannerData(object _value)
		{
			// A _value that is not a dictionary becomes null here and is handed to every lookup as
			// is; no defaults are set beforehand.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			this.banner_id                  = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "banner_id");
			this.banner_division            = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "banner_division");
			this.banner_img_url             = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "banner_img_url");
			// scene, url, summary and popup are all read as strings by the same helper, each under
			// its own key.
			this.scene                      = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "scene");
			this.url                        = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "url");
			this.summary                    = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "summary");
			this.popup                      = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "popup");
			this.sort_no                    = HttpConnect.DeserializeObjectToKeyword<UInt32>(dicValue, "sort_no");
			// Both dates are requested as DateTime, so any conversion of the JSON value into a
			// date happens inside the helper.
			this.op_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "op_date");
			this.ed_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			this.banner_id                  = 0      ;
			this.banner_division            = 0      ;
			this.banner_img_url             = string.Empty      ;
			this.scene                      = string.Empty      ;
			this.url                        = string.Empty      ;
			this.summary                    = string.Empty      ;
			// Strings reset to string.Empty rather than null, so code that reads them after a
			// reset needs no null check.
			this.popup                      = string.Empty      ;
			this.sort_no                    = 0     ;
			this.op_date                    = new DateTime();
			this.ed_date                    = new DateTime();
		}
	}
}
