using System;

namespace Net
{
	/// <summary>
	/// パッケージ情報DAO
	/// </summary>
	[Serializable]
	public class ItemPackageData
	{
		/// <summary>
		/// 種別
		/// </summary>
		public uint type;

		/// <summary>
		/// 個数
		/// </summary>
		public uint num;

		/// <summary>
		/// キャラクタID
		/// </summary>
		public uint[] chara_id;

		/// <summary>
		/// キャラクタレベル
		/// </summary>
		public uint[] chara_level;

		/// <summary>
		/// 能力付与回数
		/// </summary>
		public uint[] ability_count;

		/// <summary>
		/// 幸運
		/// </summary>
		public uint[] luck;

		/// <summary>
		/// 残り付与力
		/// </summary>
		public uint[] plus_s;

		/// <summary>
		/// 攻撃力加算
		/// </summary>
		public uint[] plus_a;

		/// <summary>
		/// 防御力加算
		/// </summary>
		public uint[] plus_d;

		/// <summary>
		/// スキルレベル
		/// </summary>
		public uint[] skill_level;

		/// <summary>
		/// 抽選確率
		/// </summary>
		public uint[] weight;

		/// <summary>
		/// インスタンス生成
		/// </summary>
		public ItemPackageData()
		{
			this.Initialize();
		}

		/// <summary>
		/// データの初期化
		/// </summary>
		public void Initialize()
		{
			// Arrays start empty rather than null, so chara_id.Length is 0 and
			// BoxData.GetConvertItemPackageDataToBoxData builds a single entry. The per-character
			// arrays are parallel and are read by the same index.
			this.type          = 0     ;
			this.num           = 0     ;
			this.chara_id      = new uint[0]     ;
			this.chara_level   = new uint[0]     ;
			this.ability_count = new uint[0]     ;
			this.luck          = new uint[0]     ;
			this.plus_s        = new uint[0]     ;
			this.plus_a        = new uint[0]     ;
			this.plus_d        = new uint[0]     ;
			this.skill_level   = new uint[0]     ;
			this.weight        = new uint[0]     ;
		}
	}
}
