/*
 * Extends PlayerData with friend state (status, hidden date, favorite flag, friend point bonus)
 * and with room fields (comment, password, stage, mission, capacity, player count). Instances come
 * from defaults, from a PlayerData, or from a joining player's first multiplayer character. They
 * can also be overwritten by the chainable SetParam and SetParamForRoom, which return the same
 * instance. GetCharaData copies the embedded character stats back into a new CharaData.
 */
using System;

namespace Net
{
	/// <summary>
	/// フレンドタグDAO
	/// </summary>
	//CLS_COMMENT(フレンドタグDAO)
	[Serializable]
	public class FriendData : PlayerData
	{
		/// <summary>
		/// フレンドステータス
		/// </summary>
		//CLS_FIELD(フレンドステータス)
		public UInt32        friend_status;

		/// <summary>
		/// 非表示日時
		/// </summary>
		//CLS_FIELD(非表示日時)
		public DateTime      hidden_date;

		/// <summary>
		/// お気に入りフラグ
		/// </summary>
		//CLS_FIELD(お気に入りフラグ)
		public Byte          favorite_flag;

		/// <summary>
		/// 加算友情ポイント
		/// </summary>
		//CLS_FIELD(加算友情ポイント)
		public UInt16        add_friend_point;

		/// <summary>
		/// マルチのルーム名
		/// </summary>
		public string comment;

		/// <summary>
		/// パスワード
		/// </summary>
		public string password;

		/// <summary>
		/// ステージID
		/// </summary>
		public int stageId;

		/// <summary>
		/// ステージ種別
		/// </summary>
		public int stageType;

		/// <summary>
		/// ミッションid
		/// </summary>
		public uint missionId;

		/// <summary>
		/// ルーム人数
		/// </summary>
		public int maxPlayers;

		/// <summary>
		/// 現在のプレイヤー数
		/// </summary>
		public int playerCount;

		/// <summary>
		/// Emptyコンストラクタ
		/// </summary>
		//CLS_COMMENT(Emptyコンストラクタ)
		public FriendData()
		{
			// Only Initialize sets add_friend_point to 5 and the timestamps to DateTime.Now; every
			// other path sets add_friend_point to 0.
			this.Initialize();
		}
		/// <summary>
		/// プレイヤーデータから生成する
		/// </summary>
		/// <param name="_playerData"></param>
		public FriendData(PlayerData _playerData)
		{
			// Copies each PlayerData field listed here one by one. Initialize is not run, so
			// hidden_date and the room fields keep their type defaults: DateTime.MinValue, null
			// strings and zeros.
			this.player_id          = _playerData.player_id;
			this.player_name        = _playerData.player_name;
			this.public_id          = _playerData.public_id;
			this.player_rank        = _playerData.player_rank;
			this.last_access_date   = _playerData.last_access_date;
			this.last_login_date    = _playerData.last_login_date;
			this.chara_id           = _playerData.chara_id;
			this.chara_level        = _playerData.chara_level;
			this.skill_level        = _playerData.skill_level;
			this.ability_count      = _playerData.ability_count;
			this.luck               = _playerData.luck;
			this.plus_s             = _playerData.plus_s;
			this.plus_a             = _playerData.plus_a;
			this.plus_d             = _playerData.plus_d;
			this.growth_count       = _playerData.growth_count;
			this.in_date            = _playerData.in_date;
			// The three friend fields start at 0 because a plain player record has none of them.
			this.friend_status      = 0;
			this.favorite_flag      = 0;
			this.add_friend_point   = 0;
		}
		/// <summary>
		/// プレイヤーデータから生成する
		/// </summary>
		/// <param name="_joinPlayerData"></param>
		public FriendData(MultiJoinPlayerData _joinPlayerData)
		{
			// Player identity comes from the join record and every character stat from element 0
			// of u_chara_multi, which must hold at least one entry or the indexing throws.
			this.player_id          = _joinPlayerData.player_id;
			this.player_name        = _joinPlayerData.player_name;
			this.public_id          = 0;
			this.player_rank        = _joinPlayerData.player_rank;
			this.last_access_date   = new DateTime();
			this.last_login_date    = new DateTime();
			this.chara_id           = _joinPlayerData.u_chara_multi[0].chara_id;
			this.chara_level        = _joinPlayerData.u_chara_multi[0].chara_level;
			this.skill_level        = _joinPlayerData.u_chara_multi[0].skill_level;
			this.ability_count      = _joinPlayerData.u_chara_multi[0].ability_count;
			this.luck               = _joinPlayerData.u_chara_multi[0].luck;
			this.plus_s             = _joinPlayerData.u_chara_multi[0].plus_s;
			this.plus_a             = _joinPlayerData.u_chara_multi[0].plus_a;
			this.plus_d             = _joinPlayerData.u_chara_multi[0].plus_d;
			// Only the low 16 bits of the source's growth_count are kept before the ushort cast;
			// for example, 0x00012345 becomes 0x2345.
			this.growth_count       = (ushort)(_joinPlayerData.u_chara_multi[0].growth_count & 0x0000FFFF);
			this.in_date            = new DateTime();
			this.friend_status      = 0;
			this.favorite_flag      = 0;
			this.add_friend_point   = 0;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			this.player_id           = 0;
			this.player_name         = string.Empty;
			this.public_id           = 0;
			this.player_rank         = 1;
			// Timestamps take the local clock time of the reset, so two resets give different
			// values.
			this.last_access_date    = DateTime.Now;
			this.last_login_date     = DateTime.Now;
			this.chara_id            = 0;
			this.chara_level         = 1;
			this.skill_level         = 1;
			this.ability_count       = 0;
			this.luck                = 1;
			this.plus_s              = 0;
			this.plus_a              = 0;
			this.plus_d              = 0;
			this.growth_count        = 0;
			this.in_date             = DateTime.Now;
			this.friend_status       = 0;
			this.favorite_flag       = 0;
			// add_friend_point defaults to 5 here, while the other constructors and both SetParam
			// methods set it to 0.
			this.add_friend_point    = 5;
		}

		/// <summary>
		/// パラメータセット
		/// </summary>
		public FriendData SetParam(
			uint  _chara_id,
			uint  _chara_level,
			ulong _player_id       = 0, 
			uint  _player_rank     = 1, 
			string _player_name    = "", 
			uint  _ability_count   = 0, 
			uint  _luck            = 0, 
			uint  _plus_s          = 0, 
			uint  _plus_a          = 0, 
			uint  _plus_d          = 0, 
			byte  _favorite_flag   = 0)
		{
			// Overwrites the listed fields and returns this, so the call can be chained after new
			// FriendData(). When only the two required arguments are passed, luck becomes 0,
			// whereas Initialize gives 1.
			this.player_id          = _player_id;
			this.player_name        = _player_name;
			this.public_id          = 0;
			this.player_rank        = _player_rank;
			this.last_access_date   = new DateTime();
			this.last_login_date    = new DateTime();
			this.chara_id           = _chara_id;
			this.chara_level        = _chara_level;
			// skill_level has no parameter and is 0 after this call, as is growth_count, whatever
			// the instance held before.
			this.skill_level        = 0;
			this.ability_count      = _ability_count;
			this.luck               = _luck;
			this.plus_s             = _plus_s;
			this.plus_a             = _plus_a;
			this.plus_d             = _plus_d;
			this.growth_count       = 0;
			this.in_date            = new DateTime();
			this.friend_status      = 0;
			// hidden_date and the room fields are not touched here and keep their previous values.
			this.favorite_flag      = _favorite_flag;
			this.add_friend_point   = 0;

			return this;
		}

		/// <summary>
		/// パラメータセット(ルーム一覧表示用)
		/// </summary>
		public FriendData SetParamForRoom(
			uint _chara_id
			, uint _chara_level
			, ulong _player_id
			, uint _player_rank
			, string _player_name
			, string _comment
			, string _password
			, int _stageId
			, int _stageType
			, uint _missionId
			, int _maxPlayers
			, int _playerCount)
		{
			// Room-listing variant: apart from id and level, stats are fixed (luck 1, all other
			// bonuses 0), and the room fields come from the arguments. favorite_flag and
			// hidden_date are left as they were.
			this.player_id = _player_id;
			this.player_name = _player_name;
			this.public_id = 0;
			this.player_rank = _player_rank;
			this.last_access_date = new DateTime();
			this.last_login_date = new DateTime();
			this.chara_id = _chara_id;
			this.chara_level = _chara_level;
			this.skill_level = 0;
			this.growth_count = 0;
			this.ability_count = 0;
			this.luck = 1;
			this.plus_s = 0;
			this.plus_a = 0;
			this.plus_d = 0;
			this.growth_count = 0;
			this.in_date = new DateTime();
			this.friend_status = 0;
			this.add_friend_point = 0;
			this.comment = _comment;
			this.password = _password;
			this.stageId = _stageId;
			this.stageType = _stageType;
			this.missionId = _missionId;
			this.maxPlayers = _maxPlayers;
			this.playerCount = _playerCount;

			return this;
		}

		/// <summary>
		/// キャラデータの作成
		/// </summary>
		public CharaData GetCharaData()
		{
			CharaData charaData = new CharaData();

			// chara_no is set to 0xffffffffffffffff (UInt64.MaxValue) rather than the 0 that the
			// CharaData conversion constructors use; chara_exp stays at the 0 set by new
			// CharaData().
			charaData.chara_no      = 0xffffffffffffffff;
			charaData.chara_id      = this.chara_id;
			charaData.chara_level   = this.chara_level;
			charaData.skill_level   = this.skill_level;
			charaData.ability_count = this.ability_count;
			charaData.luck          = this.luck;
			charaData.plus_s        = this.plus_s;
			charaData.plus_a        = this.plus_a;
			charaData.plus_d        = this.plus_d;
			charaData.growth_count  = this.growth_count;
			charaData.favorite_flag = this.favorite_flag;

			return charaData;
		}
	}
}
