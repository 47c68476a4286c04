/*
 * Carries the fields common to every server reply: server time, status code, reason phrase, an
 * optional dialog header and body, an error message, and the main and asset bundle revisions. It
 * also carries a session ID. A reply is read either by the object constructor or by BaseInitialize
 * on an existing instance; both read the same seven keys through HttpConnect and build
 * dialog_message as a nested DialogData. The MonoBehaviour constructor sets only ssid, taken from
 * the NetworkManager, and neither reply path nor Initialize touches ssid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net
{
	/// <summary>
	/// 文言
	/// </summary>
	public class DialogData
	{
		/// <summary>
		/// ダイアログヘッダ
		/// </summary>
		public String header;
		
		/// <summary>
		/// ダイアログボディ
		/// </summary>
		public String body;
		
		/// <summary>
		/// Emptyコンストラクタ
		/// </summary>
		public DialogData()
		{
			// Header and body start empty, which matches the dialog_message that
			// CommonData.Initialize creates.
			this.Initialize();
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		public DialogData(object _value)
		{
			// A _value that is not a dictionary yields null here, and that null is passed to both
			// lookups.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			this.header                 = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "header");
			this.body                   = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "body");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.header = string.Empty;
			this.body   = string.Empty;
		}
	}
	
	/// <summary>
	/// 共通戻り情報DAO
	/// </summary>
	public class CommonData
	{
		/// <summary>
		/// 現在日時
		/// </summary>
		public DateTime date;

		/// <summary>
		/// ステータスコード
		/// </summary>
		public Int32 status_code;

		/// <summary>
		/// エラー判定用文字列取得
		/// </summary>
		public String reason_phrase;

		/// <summary>
		/// 文言
		/// </summary>
		public DialogData dialog_message;

		/// <summary>
		/// エラーメッセージ
		/// </summary>
		public String error_message;

		/// <summary>
		/// メインリビジョン
		/// </summary>
		public Int32 main_revision;
		
		/// <summary>
		/// アセットリビジョン
		/// </summary>
		public Int32 assetbundle_revision;

		/// <summary>
		/// セッションID
		/// </summary>
		public String ssid;

		/// <summary>
		/// Emptyコンストラクタ
		/// </summary>
		public CommonData()
		{
			// Initialize does not set ssid, so it stays null on this path.
			this.Initialize();
		}

		/// <summary>
		/// 送信用コンストラクタ (セッションIDをセット)
		/// </summary>
		public CommonData(MonoBehaviour _monoBehaviour)
		{
			// The direct cast throws InvalidCastException unless _monoBehaviour is a
			// NetworkManager. No other field is set, so dialog_message and the strings remain
			// null.
			this.ssid = ((NetworkManager)_monoBehaviour).ed.getSSId;
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		public CommonData(object _value)
		{
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			this.date                       = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "date");
			this.status_code                = HttpConnect.DeserializeObjectToKeyword<int>(dicValue, "status_code");
			this.reason_phrase              = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "reason_phrase");
			// dialog_message is read as a nested object rather than as a keyword value, so the
			// reply's dialog block becomes a DialogData in one call.
			this.dialog_message             = HttpConnect.DeserializeObjectToSingle<DialogData>(dicValue, "dialog_message");
			this.error_message              = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "error_message");
			this.main_revision              = HttpConnect.DeserializeObjectToKeyword<int>(dicValue, "main_revision");
			this.assetbundle_revision       = HttpConnect.DeserializeObjectToKeyword<int>(dicValue, "assetbundle_revision");
		}

		/// <summary>
		/// JSON情報セット
		/// </summary>
		public void BaseInitialize(object _value)
		{
			// Same key-by-key reads as the object constructor, but on an existing instance, so
			// ssid keeps whatever value it already had.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			this.date                       = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "date");
			this.status_code                = HttpConnect.DeserializeObjectToKeyword<int>(dicValue, "status_code");
			this.reason_phrase              = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "reason_phrase");
			this.dialog_message             = HttpConnect.DeserializeObjectToSingle<DialogData>(dicValue, "dialog_message");
			this.error_message              = HttpConnect.DeserializeObjectToKeyword<string>(dicValue, "error_message");
			this.main_revision              = HttpConnect.DeserializeObjectToKeyword<int>(dicValue, "main_revision");
			this.assetbundle_revision       = HttpConnect.DeserializeObjectToKeyword<int>(dicValue, "assetbundle_revision");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			this.date                   = new DateTime();
			this.status_code            = 0;
			this.reason_phrase          = string.Empty;
			// A fresh DialogData with empty texts rather than null, so header and body can be read
			// without a null check after a reset.
			this.dialog_message         = new DialogData();
			this.error_message          = string.Empty;
			this.main_revision          = 0;
			this.assetbundle_revision   = 0;
		}
	}
}
