using System;

namespace Net
{
	/// <summary>
	/// キャラクターチームミッションDAO
	/// </summary>
	//CLS_COMMENT(キャラクターチームミッションDAO)
	[Serializable]
	public class CharaTeamMissionData
	{
		/// <summary>
		/// 番号
		/// </summary>
		//CLS_FIELD(番号)
		public UInt32        team_no;

		/// <summary>
		/// キャラ管理ID 1
		/// </summary>
		//CLS_FIELD(キャラ管理ID 1)
		public UInt64        member1_chara_no;

		/// <summary>
		/// キャラ管理ID 2
		/// </summary>
		//CLS_FIELD(キャラ管理ID 2)
		public UInt64        member2_chara_no;

		/// <summary>
		/// キャラ管理ID 3
		/// </summary>
		//CLS_FIELD(キャラ管理ID 3)
		public UInt64        member3_chara_no;

		/// <summary>
		/// キャラ管理ID 4
		/// </summary>
		//CLS_FIELD(キャラ管理ID 4)
		public UInt64        member4_chara_no;

		/// <summary>
		/// キャラ管理ID 5
		/// </summary>
		//CLS_FIELD(キャラ管理ID 5)
		public UInt64        member5_chara_no;

		/// <summary>
		/// メインチームフラグ
		/// </summary>
		//CLS_FIELD(メインチームフラグ)
		public Byte          main_team_flag;

		/// <summary>
		/// Emptyコンストラクタ
		/// </summary>
		//CLS_COMMENT(Emptyコンストラクタ)
		public CharaTeamMissionData()
		{
			// A team here has five member slots, against three in CharaTeamPvPData.
			this.Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		//CLS_COMMENT(初期化)
		public void Initialize()
		{
			// Resets team_no, all five slot ids and main_team_flag to 0, so calling it on a used
			// instance drops every member.
			this.team_no            = 0      ;
			this.member1_chara_no   = 0     ;
			this.member2_chara_no   = 0     ;
			this.member3_chara_no   = 0     ;
			this.member4_chara_no   = 0     ;
			this.member5_chara_no   = 0     ;
			this.main_team_flag     = 0     ;
		}
	}
}
