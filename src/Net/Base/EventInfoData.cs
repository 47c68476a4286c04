using System;

namespace Net
{
	/// <summary>
	/// アイベント配布情報DAO.
	/// </summary>
	[Serializable]
	public class EventInfoData
	{
		///==============================================
		/// フィールド
		///==============================================
		/// <summary>
		/// 登録通番
		/// </summary>
		public uint seq;
		/// <summary>
		/// 数量
		/// </summary>
		public uint num;
		/// <summary>
		/// アイテム種別
		/// </summary>
		public uint type;
		/// <summary>
		/// キャラクタID
		/// </summary>
		public uint chara_id;
		/// <summary>
		/// キャラクタレベル
		/// </summary>
		public uint chara_level;
		/// <summary>
		/// スキルレベル
		/// </summary>
		public uint skill_level;
		/// <summary>
		/// 能力付与回数
		/// </summary>
		public uint ability_count;
		/// <summary>
		/// 幸運
		/// </summary>
		public uint luck;
		/// <summary>
		/// 残り付与力
		/// </summary>
		public uint plus_s;
		/// <summary>
		/// 攻撃力加算
		/// </summary>
		public uint plus_a;
		/// <summary>
		/// 防御力加算
		/// </summary>
		public uint plus_d;
		/// <summary>
		/// アイテム取得済みかどうか(新規に○を付けるかどうか)
		/// </summary>
		public byte new_flag;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		//CLS_COMMENT(デフォルトコンストラクタ)
		public EventInfoData()
		{
			// All fields start at 0, including chara_level and skill_level, which CharaData
			// defaults to 1.
			this.Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// seq and new_flag are the fields BoxData(EventInfoData) does not copy, so they live
			// only on this object.
			this.seq            = 0;
			this.num            = 0;
			this.type           = 0;
			this.chara_id       = 0;
			this.chara_level    = 0;
			this.skill_level    = 0;
			this.ability_count  = 0;
			this.luck           = 0;
			this.plus_s         = 0;
			this.plus_a         = 0;
			this.plus_d         = 0;
			this.new_flag       = 0;
		}
	}
}
