using System;

namespace Net
{
	/// <summary>
	/// ガチャレアカウンタDAO各要素
	/// </summary>
	//CLS_COMMENT(ガチャレアカウンタDAO各要素)
	[Serializable]
	public class GashaRareCounterEachData
	{
		/// <summary>
		/// ガチャレアID
		/// </summary>
		//CLS_FIELD(ガチャレアID)
		public UInt32        gasha_rare_id;

		/// <summary>
		/// 累計回数
		/// </summary>
		//CLS_FIELD(累計回数)
		public UInt32        counter_all;

		/// <summary>
		/// Emptyコンストラクタ
		/// </summary>
		//CLS_COMMENT(Emptyコンストラクタ)
		public GashaRareCounterEachData()
		{
			// Both the id and the running total start at 0.
			this.Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			// gasha_rare_id is UInt32 here but UInt16 in GashaRareData.
			this.gasha_rare_id              = 0      ;
			this.counter_all                = 0      ;
		}
	}
}
