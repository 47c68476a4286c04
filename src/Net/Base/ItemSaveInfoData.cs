using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// アイテム保存情報構造クラス.
	/// </summary>
	[Serializable]
	public class ItemSaveInfoData
	{
		///==============================================
		/// フィールド
		///==============================================
		/// <summary>
		/// ステータス
		/// </summary>
		public PlayerStatusData	u_status;

		/// <summary>
		/// 削除対象キャラクター管理ID(配列)
		/// </summary>
		public UInt64[]			delete_chara_no_list;

		/// <summary>
		/// キャラクター情報(連想配列)
		/// </summary>
		public Dictionary<string, CharaData> u_chara;

		/// <summary>
		/// キャラクター図鑑情報(連想配列)
		/// </summary>
		public Dictionary<string, CharaBookData> u_chara_book;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public ItemSaveInfoData()
		{
			this.Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// Only delete_chara_no_list starts as an empty array. u_status, u_chara and
			// u_chara_book start null, so readers must check them before use.
			this.u_status				= null;
			this.delete_chara_no_list	= new UInt64[0];
			this.u_chara				= null;
			this.u_chara_book			= null;
		}
	}
}
