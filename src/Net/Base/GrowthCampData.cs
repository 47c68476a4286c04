using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// 陣営ダウンロードタグDAO
	/// </summary>
	//CLS_COMMENT(陣営ダウンロードタグDAO)
	[Serializable]
	public class GrowthCampData
	{
		/// <summary>
		/// 陣営ダウンロードID
		/// </summary>
		public UInt32        camp_growth_id;

		/// <summary>
		/// 陣営種別
		/// </summary>
		//CLS_FIELD(陣営種別)
		public UInt16        camp_growth_type;

		/// <summary>
		/// 補正値
		/// </summary>
		//CLS_FIELD(補正値)
		public UInt16        correction;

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
		public GrowthCampData()
		{
			// All numbers start at 0 and both dates at DateTime.MinValue.
			this.Initialize();
		}

		/// <summary>
		/// JSON情報セットコンストラクタ
		/// </summary>
		//CLS_COMMENT(JSON情報セットコンストラクタ)
		public GrowthCampData(object _value)
		{
			// The as cast yields null instead of throwing when _value is not a
			// Dictionary<string,object>.
			Dictionary<string,object> dicValue = _value as Dictionary<string,object> ;

			// camp_growth_id is read as UInt32, while type and correction are UInt16. Initialize
			// is not called on this path.
			this.camp_growth_id             = HttpConnect.DeserializeObjectToKeyword<UInt32>(dicValue, "camp_growth_id");
			this.camp_growth_type           = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "camp_growth_type");
			this.correction                 = HttpConnect.DeserializeObjectToKeyword<UInt16>(dicValue, "correction");
			this.op_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "op_date");
			this.ed_date                    = HttpConnect.DeserializeObjectToKeyword<DateTime>(dicValue, "ed_date");
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			this.camp_growth_id             = 0     ;
			this.camp_growth_type           = 0      ;
			this.correction                 = 0      ;
			this.op_date                    = new DateTime();
			this.ed_date                    = new DateTime();
		}
	}
}
