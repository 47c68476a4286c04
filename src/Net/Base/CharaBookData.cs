using System;

namespace Net
{
	/// <summary>
	/// キャラ図鑑DAO
	/// </summary>
	//CLS_COMMENT(キャラ図鑑DAO)
	[Serializable]
	public class CharaBookData
	{
		/// <summary>
		/// キャラクタID
		/// </summary>
		//CLS_FIELD(キャラクタID)
		public UInt32        chara_id;

		/// <summary>
		/// 取得済フラグ
		/// </summary>
		//CLS_FIELD(取得済フラグ)
		public Byte          get_flag;

		/// <summary>
		/// Emptyコンストラクタ
		/// </summary>
		//CLS_COMMENT(Emptyコンストラクタ)
		public CharaBookData()
		{
			// Both the id and the flag start at 0.
			this.Initialize();
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_chara_id">キャラID</param>
		/// <param name="_get_flag">取得状態</param>
		public CharaBookData(uint _chara_id, byte _get_flag)
		{
			// Sets both fields directly, so skipping Initialize here leaves nothing unset.
			// get_flag is stored as given, with no range check.
			this.chara_id = _chara_id;
			this.get_flag = _get_flag;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			this.chara_id       = 0      ;
			this.get_flag       = 0     ;
		}
	}
}
