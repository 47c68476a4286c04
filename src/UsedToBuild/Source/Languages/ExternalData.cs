using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

using System.Xml.Serialization;

using Net;

/// <summary>
/// 外部データクラス
/// 各画面から参照できる情報を保持
/// ロード処理（レイヤー含む）からアクセスしない
/// @see GlobalData
/// </summary>
public partial class ExternalData : SingleObject <ExternalData>
{
	/// <summary>
	/// 現在使用中のユニットリストの取得
	/// </summary>
	/// <returns></returns>
	public List<ulong> GetCurrentUseUnits
	{
		get {return currentUseUnits;}
	}

	/// <summary>
	/// 現在編成中のPvPチームに編成されているキャラクターと、
	/// お気に入りフレンドのデータ配列
	/// </summary>
	public Net.CharaData[] getCurrentPvPTeamAddFriendCharaDatas
	{
		get
		{
			List<Net.CharaData> team = new List<Net.CharaData>();

			try
			{
				var teamData = userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName];
				if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member1_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				team.Add( null );

				if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member2_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				team.Add( null );

				if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member3_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				team.Add( null );	// お気に入りフレンドステージ用
			}
			catch ( System.Exception )
			{
			}

			return team.ToArray();
		}
	}

	public List<Net.CharaData> GetPvPTeamCharaDatas( uint _team_no )
	{
		List<Net.CharaData> team = new List<Net.CharaData>();

		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member1_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member2_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member3_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}
		}
		catch ( System.Exception )
		{
		}

		return team;
	}

	public uint GetPvPTeamTotalHp( uint _team_no )
	{
		uint hp = 0U;

		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				Net.CharaData charaData = userCharas[teamData.member1_chara_no.ToString()];
				hp += ( uint )GetUnit( charaData.chara_id ).GetHp( charaData.chara_level );
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				Net.CharaData charaData = userCharas[teamData.member2_chara_no.ToString()];
				hp += ( uint )GetUnit( charaData.chara_id ).GetHp( charaData.chara_level );
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				Net.CharaData charaData = userCharas[teamData.member3_chara_no.ToString()];
				hp += ( uint )GetUnit( charaData.chara_id ).GetHp( charaData.chara_level );
			}
		}
		catch ( System.Exception )
		{
		}

		return hp;
	}

	public uint GetPvPTeamTotalCost( uint _team_no )
	{
		uint cost = 0U;

		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				Net.CharaData charaData = userCharas[teamData.member1_chara_no.ToString()];
				cost += ( uint )GetUnit( charaData.chara_id ).cost;
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				Net.CharaData charaData = userCharas[teamData.member2_chara_no.ToString()];
				cost += ( uint )GetUnit( charaData.chara_id ).cost;
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				Net.CharaData charaData = userCharas[teamData.member3_chara_no.ToString()];
				cost += ( uint )GetUnit( charaData.chara_id ).cost;
			}
		}
		catch ( System.Exception )
		{
		}

		return cost;
	}
	public uint GetPvPOpponentTeamTotalCost( List<Net.CharaData> _charas )
	{
		uint cost = 0U;

		try
		{
			foreach ( Net.CharaData charaData in _charas )
			{
				Unit unit = GetUnit( charaData.chara_id );
				if ( unit != null )
				{
					cost += (uint)unit.cost;
				}
			}
		}
		catch ( System.Exception )
		{
		}

		return cost;
	}
	public uint GetPvPOpponentTeamTotalHp( List<Net.CharaData> _charas )
	{
		uint hp = 0U;

		try
		{
			foreach ( Net.CharaData charaData in _charas )
			{
				Unit unit = GetUnit( charaData.chara_id );
				if ( unit != null )
				{
					hp += ( uint )unit.GetHp( charaData.chara_level );
				}
			}
		}
		catch ( System.Exception )
		{
		}

		return hp;
	}

	// プレイヤーの現在のチームの wabdb_no 一覧
	private List<ulong> getCurrentPvPTeamCharaNos
	{
		get
		{
			List<ulong> teamList = new List<ulong>();
			var teamData = userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member1_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member2_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member3_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			return teamList;
		}
	}

	public List<ulong> GetPvPTeamCharaNos( uint _team_no )
	{
		try
		{
			List<ulong> teamList = new List<ulong>();
			var teamData = userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member1_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member2_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member3_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			return teamList;
		}
		catch ( UnityException )
		{
		}

		return null;
	}

	/// <summary>
	/// 指定されたチームに wabws_no を追加登録する
	/// </summary>
	public void AddPvPTeamCharaNo( uint _team_no, ulong _chara_no, int _location_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )];
			switch ( _location_no )
			{
				case 0: teamData.member1_chara_no = _chara_no; break;
				case 1: teamData.member2_chara_no = _chara_no; break;
				case 2: teamData.member3_chara_no = _chara_no; break;
			}

			userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 現在のチームに wabws_no を追加登録する
	/// </summary>
	public void AddPvPTeamCharaNo( int _location_no, ulong _chara_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName];
			switch ( _location_no )
			{
				case 0: teamData.member1_chara_no = _chara_no; break;
				case 1: teamData.member2_chara_no = _chara_no; break;
				case 2: teamData.member3_chara_no = _chara_no; break;
			}

			userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 指定されたチームをすべて空にする
	/// </summary>
	public void RemoveAllPvPTeamCharaNos( uint _team_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )];
			teamData.member1_chara_no = 0;
			teamData.member2_chara_no = 0;
			teamData.member3_chara_no = 0;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 現在のチームをすべて空にする
	/// </summary>
	public void RemoveAllCurrentPvPTeamCharaNos()
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName];
			teamData.member1_chara_no = 0;
			teamData.member2_chara_no = 0;
			teamData.member3_chara_no = 0;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 指定チームの指定場所から wabdw_no を削除する
	/// </summary>
	public void RemovePvPTeamCharaNo( uint _team_no, int _location_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )];
			switch ( _location_no )
			{
				case 0: teamData.member1_chara_no = 0; break;
				case 1: teamData.member2_chara_no = 0; break;
				case 2: teamData.member3_chara_no = 0; break;
			}

			userInfo.playerData.u_chara_team_pvp[this.GetPvPTeamName( _team_no )] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	public void RemoveCurrentPvPTeamCharaNo( ulong _chara_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName];
			if ( teamData.member1_chara_no == _chara_no )
			{
				teamData.member1_chara_no = 0;
			}
			else if ( teamData.member2_chara_no == _chara_no )
			{
				teamData.member2_chara_no = 0;
			}
			else if ( teamData.member3_chara_no == _chara_no )
			{
				teamData.member3_chara_no = 0;
			}

			userInfo.playerData.u_chara_team_pvp[this.getCurrentPvPTeamName] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 対戦相手のチームデータを返す
	/// </summary>
	public Net.CharaData[] getPvPOpponentTeam
	{
		get
		{
			List<Net.CharaData> team = new List<Net.CharaData>();

			if ( this.nm.pvpStartData != null )
			{
				foreach ( var chara in this.nm.pvpStartData.opponent_chara_list.Values )
				{
					if ( chara == null || chara.chara_id < 1 )
					{
						team.Add( new Net.CharaData() );
						continue;
					}

					team.Add( new Net.CharaData( chara ) );
				}
			}

			//自分以外のキャラは全部空にする
			for ( int i = 0, count = team.Count - 3; i < count; ++i )
			{
				team.Add( new Net.CharaData() );
			}

			return team.ToArray();
		}
	}

	/// <summary>
	/// ユニットのチーム一覧を取得しデータにセットする。
	/// </summary>
	public void SetUnitPvPAddMultiDeckMembers()
	{
		ClearAllSelectCharaData();

		//自分のチーム
		var teamData = this.getCurrentPvPTeamCharaDatas;
		for ( int no = 0; no < 3; ++no )
		{
			int location = no + 1;
			if ( teamData[no] != null )
			{
				AddSelectCharaData( teamData[no].chara_no, location );
			}
		}
	}

	/// <summary>
	/// プレイヤーが編成できる最大限のコストランクを返す。
	/// </summary>
	public uint getMaxTeamCost
	{
		get
		{
			try
			{
				RankTableData rankTableData = GetRankTable( (int)this.getPlayerRank );
				return rankTableData.cost;
			}
			catch ( UnityException )
			{
			}

			return 0;
		}
	}

	/// <summary>
	/// 現在のチームのコストを返す
	/// </summary>
	public int GetCurrentTeamCost()
	{
		return GetMissionTeamCost( (uint)this.getCurrentMissionTeamNo );
	}

	/// <summary>
	/// 現在のチームのHPを足した値を返す
	/// </summary>
	public int GetCurrentTeamHP()
	{
		return GetMissionTeamHP( (uint)this.getCurrentMissionTeamNo );
	}

	/// <summary>
	/// 指定されたチーム番号のコストを返す
	/// </summary>
	public int GetMissionTeamCost( uint _team_no )
	{
		try
		{
			List<Net.CharaData> teamDatas = GetTeamCharaDatas( _team_no, false );
			int totalCost = 0;

			foreach ( Net.CharaData charaData in teamDatas )
			{
				if ( charaData != null )
				{
					Unit unit = GetUnit( charaData.chara_id );
					totalCost += unit.cost;
				}
			}

			return totalCost;
		}
		catch ( UnityException )
		{
		}

		return 0;
	}

	/// <summary>
	/// 指定されたチーム番号のHPを足した値を返す。
	/// </summary>
	public int GetMissionTeamHP( uint _team_no )
	{
		try
		{
			List<Net.CharaData> teamDatas = GetTeamCharaDatas( _team_no, false );
			int hp = 0;

			foreach ( Net.CharaData charaData in teamDatas )
			{
				if ( charaData != null )
				{
					if ( charaData.chara_id == 0 )
					{
						continue;
					}
					Unit unit = GetUnit( charaData.chara_id );
					hp += unit.GetHp( charaData.chara_level );
				}
			}

			//フレンドステージ中のみフレンドのHPも加算
			if ( userInfo.isFriendData )
			{
				if ( transitParam.to == 1501U || transitParam.to == 1507U )
				{
					Unit unit = GetUnit( userInfo.friendData.GetCharaData().chara_id );
					hp += unit.GetHp( userInfo.friendData.GetCharaData().chara_level );
				}
			}

			return hp;
		}
		catch ( UnityException )
		{
		}

		return 0;
	}
	/// <summary>
	/// 編成場所を変更した際のコストデータ
	/// </summary>
	public void SetUpLocationCostInfo()
	{
		totalCost = getCurrentTeamCost;
		currentCost = this.userInfo.GetDeckCost();
		usedCost = totalCost - currentCost;

		currentUseUnits = getCurrentTeamCharaNos; // キャラクターが配置されている現在のチームキャラ一覧
	}
	public int totalCost{ get; private set; }
	public int currentCost{ get; private set; }
	public int usedCost{ get; private set; }

	/// <summary>
	/// 指定されたチーム番号を現在のミッションチームにする
	/// </summary>
	public void SetCurrentMissionTeam( int _team_no )
	{
		if ( userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_team_mission != null )
		{
			if ( getCurrentTeamName != GetMissionTeamName( _team_no ) )
			{
				userInfo.playerData.u_chara_team_mission[getCurrentTeamName].main_team_flag = 0;
				userInfo.playerData.u_chara_team_mission[GetMissionTeamName( _team_no )].main_team_flag = 1;
				isMemberChange = true;
			}
		}
	}

	/// <summary>
	/// 所持している編成データのチーム数を返す
	/// </summary>
	public int getMissionTeamCount
	{
		get
		{
			if ( userInfo != null && userInfo.playerData != null )
			{
				return userInfo.playerData.u_chara_team_mission.Count;
			}

			return 0;
		}
	}

	public int getPvPTeamCount
	{
		get
		{
			if ( userInfo != null && userInfo.playerData != null )
			{
				return userInfo.playerData.u_chara_team_pvp.Count;
			}

			return 0;
		}
	}

	/// <summary>
	/// 現在のチーム
	/// </summary>
	public string getCurrentTeamName
	{
		get
		{
			foreach ( KeyValuePair<string, Net.CharaTeamMissionData> teamData in userInfo.playerData.u_chara_team_mission )
			{
				if ( teamData.Value.main_team_flag != 0 )
				{
					return teamData.Key;
				}
			}

			return null;
		}
	}

	/// <summary>
	/// 指定されたチーム番号からチーム名を取得する
	/// </summary>
	public string GetMissionTeamName( int _team_no )
	{
		return this.GetMissionTeamName( (uint)_team_no );
	}

	public string GetMissionTeamName( uint _team_no )
	{
		if ( userInfo == null )
		{
			return null;
		}

		return ( Mathf.Clamp( (float)_team_no, 1, (float)this.getMissionTeamCount ) ).ToString();
	}

	/// <summary>
	/// 現在のミッションチーム番号を取得する
	/// </summary>
	public int getCurrentMissionTeamNo
	{
		get
		{
			int teamNo = 1;
			foreach ( KeyValuePair<string, Net.CharaTeamMissionData> teamData in userInfo.playerData.u_chara_team_mission )
			{
				if ( teamData.Value.main_team_flag != 0 )
				{
					if ( !Int32.TryParse( teamData.Key, out teamNo ) )
					{
					}
					return teamNo;
				}
			}

			return teamNo;
		}
	}

	/// <summary>
	/// 現在選択中のPvPチーム番号を返す
	/// </summary>
	public int getCurrentPvPTeamNo
	{
		get
		{
			int teamNo = 1;
			foreach ( KeyValuePair<string, Net.CharaTeamPvPData> teamData in userInfo.playerData.u_chara_team_pvp )
			{
				if ( teamData.Value.main_team_flag != 0 )
				{
					if ( !Int32.TryParse( teamData.Key, out teamNo ) )
					{
					}
					return teamNo;
				}
			}

			return teamNo;
		}
	}

	/// <summary>
	/// 現在のチームのリーダー情報を取得する
	/// </summary>
	public Net.CharaData getCurrentTeamLeaderData
	{
		get
		{
			try
			{
				List<Net.CharaData> charaDatas = new List<Net.CharaData>( this.getCurrentTeamCharaDatas );
				if ( charaDatas.Count < 1 )
				{
					return new Net.CharaData();
				}
				return charaDatas[0];
			}
			catch ( UnityException )
			{
			}

			return new Net.CharaData();
		}
	}

	/// <summary>
	/// 現在編成中のミッションチームに編成されているキャラクター情報（フレンド含まず）
	/// </summary>
	public Net.CharaData[] getCurrentTeamCharaDatas
	{
		get
		{
			List<Net.CharaData> team = new List<Net.CharaData>();

			try
			{
				var teamData = userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName];
				if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member1_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member2_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}
				
				if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member3_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member4_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member4_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member5_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member5_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}
			}
			catch ( System.Exception )
			{
			}

			return team.ToArray();
		}
	}

	/// <summary>
	/// 現在編成中のミッションチームに編成されているキャラクターとフレンドのデータ
	/// </summary>
	public Net.CharaData[] getCurrentTeamAddFriendCharaDatas
	{
		get
		{
			List<Net.CharaData> team = new List<Net.CharaData>();

			try
			{
				var teamData = userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName];
				if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member1_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member2_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member3_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member4_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member4_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userInfo.isFriendData )
				{
					team.Add( userInfo.friendData.GetCharaData() );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member5_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member5_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

			}
			catch ( System.Exception )
			{
			}

			return team.ToArray();
		}
	}

	/// <summary>
	/// 現在編成中のミッションチームに編成されているキャラクターのリーダーとサポートキャラのデータ
	/// </summary>
	public Net.CharaData[] getCurrentTeamLeaders
	{
		get
		{
			List<Net.CharaData> team = new List<Net.CharaData>();

			try
			{
				var teamData = userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName];
				if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member1_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}

				if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
				{
					team.Add( userCharas[teamData.member3_chara_no.ToString()] );
				}
				else
				{
					team.Add( null );
				}
			}
			catch ( System.Exception )
			{
			}

			return team.ToArray();
		}
	}

	/// <summary>
	/// 指定された番号のチームを編成しているキャラクターとフレンドのデータをリストで返却する
	/// </summary>
	public List<Net.CharaData> GetTeamCharaDatas( uint _team_no, bool isFriendData )
	{
		List<Net.CharaData> team = new List<Net.CharaData>();

		try
		{
			var teamData = userInfo.playerData.u_chara_team_mission[GetMissionTeamName( _team_no )];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member1_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member2_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member3_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}

			if ( userCharas.ContainsKey( teamData.member4_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member4_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}

			//フレンドデータが存在すれば
			if ( isFriendData && userInfo.isFriendData )
			{
				team.Add( userInfo.friendData.GetCharaData() );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}

			if ( userCharas.ContainsKey( teamData.member5_chara_no.ToString() ) == true )
			{
				team.Add( userCharas[teamData.member5_chara_no.ToString()] );
			}
			else
			{
				team.Add( new Net.CharaData() );
			}
		}
		catch ( System.Exception )
		{
		}

		return team;
	}

	private int getCurrentTeamCost
	{
		get
		{
			int cost = 0;
			foreach ( Net.CharaData charaData in this.getCurrentTeamAddFriendCharaDatas )
			{
				if ( charaData == null )
				{
					continue;
				}

				if ( charaData.chara_id > 0 )
				{
					cost += this.GetUnit( charaData.chara_id ).cost;
				}
			}
			return cost;
		}
	}

	/// 現在のユーザーチームのユニット番号一覧
	private List<ulong> getCurrentTeamCharaNos
	{
		get
		{
			List<ulong> teamList 					= new List<ulong>();
			var teamData 							= userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member1_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member2_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member3_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member4_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member4_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userInfo.isFriendData )
			{
				teamList.Add( 0 );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member5_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member5_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			return teamList;
		}
	}

	public List<ulong> GetTeamCharaNos( uint _team_no )
	{
		try
		{
			List<ulong> teamList = new List<ulong>();
			var teamData = userInfo.playerData.u_chara_team_mission[this.GetMissionTeamName( _team_no )];
			if ( userCharas.ContainsKey( teamData.member1_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member1_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member2_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member2_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member3_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member3_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member4_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member4_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userInfo.isFriendData )
			{
				teamList.Add( 0 );
			}
			else
			{
				teamList.Add( 0 );
			}

			if ( userCharas.ContainsKey( teamData.member5_chara_no.ToString() ) == true )
			{
				teamList.Add( teamData.member5_chara_no );
			}
			else
			{
				teamList.Add( 0 );
			}

			return teamList;
		}
		catch ( UnityException )
		{
		}

		return null;
	}

	/// <summary>
	/// 指定された番号のチームに wabws_no を追加登録する
	/// </summary>
	public void AddTeamCharaNo( uint _team_no, ulong _chara_no, int _location_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_mission[this.GetMissionTeamName( _team_no )];
			switch ( _location_no )
			{
				case 0: teamData.member1_chara_no = _chara_no; break;
				case 1: teamData.member2_chara_no = _chara_no; break;
				case 2: teamData.member3_chara_no = _chara_no; break;
				case 3: teamData.member4_chara_no = _chara_no; break;
				case 4: break;
				case 5: teamData.member5_chara_no = _chara_no; break;
			}

			userInfo.playerData.u_chara_team_mission[this.GetMissionTeamName( _team_no )] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 現在のチームに wabws_no を追加登録する
	/// </summary>
	public void AddTeamCharaNo( int _location_no, ulong _chara_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName];
			switch ( _location_no )
			{
				case 0: teamData.member1_chara_no = _chara_no; break;
				case 1: teamData.member2_chara_no = _chara_no; break;
				case 2: teamData.member3_chara_no = _chara_no; break;
				case 3: teamData.member4_chara_no = _chara_no; break;
				case 4: break;
				case 5: teamData.member5_chara_no = _chara_no; break;
			}

			userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 指定された番号のチームをすべて空にする
	/// </summary>
	public void RemoveAllTeamCharaNos( uint _team_no )
	{
		try
		{
			var teamData 		= userInfo.playerData.u_chara_team_mission[this.GetMissionTeamName( _team_no )];
			teamData.member1_chara_no = 0;
			teamData.member2_chara_no = 0;
			teamData.member3_chara_no = 0;
			teamData.member4_chara_no = 0;
			teamData.member5_chara_no = 0;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 現在のチームをすべて空にする
	/// </summary>
	public void RemoveAllCurrentTeamCharaNos()
	{
		try
		{
			var teamData 		= userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName];
			teamData.member1_chara_no = 0;
			teamData.member2_chara_no = 0;
			teamData.member3_chara_no = 0;
			teamData.member4_chara_no = 0;
			teamData.member5_chara_no = 0;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 指定されたチーム番号から指定された場所に編成されている wabws_no を削除する
	/// </summary>
	public void RemoveTeamCharaNo( uint _team_no, int _location_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_mission[this.GetMissionTeamName( _team_no )];
			switch ( _location_no )
			{
				case 0: teamData.member1_chara_no = 0; break;
				case 1: teamData.member2_chara_no = 0; break;
				case 2: teamData.member3_chara_no = 0; break;
				case 3: teamData.member4_chara_no = 0; break;
				case 4: break;
				case 5: teamData.member5_chara_no = 0; break;
			}

			userInfo.playerData.u_chara_team_mission[this.GetMissionTeamName( _team_no )] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	public void RemoveCurrentTeamCharaNo( ulong _chara_no )
	{
		try
		{
			var teamData = userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName];
			if ( teamData.member1_chara_no == _chara_no )
			{
				teamData.member1_chara_no = 0;
			}
			else if ( teamData.member2_chara_no == _chara_no )
			{
				teamData.member2_chara_no = 0;
			}
			else if ( teamData.member3_chara_no == _chara_no )
			{
				teamData.member3_chara_no = 0;
			}
			else if ( teamData.member4_chara_no == _chara_no )
			{
				teamData.member4_chara_no = 0;
			}
			else if ( teamData.member5_chara_no == _chara_no )
			{
				teamData.member5_chara_no = 0;
			}

			userInfo.playerData.u_chara_team_mission[this.getCurrentTeamName] = teamData;
		}
		catch ( UnityException )
		{
		}
	}

	/// <summary>
	/// 指定されたメンバーとの交換を行った際にコスト制限を超えるかどうか
	/// </summary>
	public bool IsLocationChangeCostOver( int _unitCost )
	{
		int currentCost = this.getPlayerTeamCost - this.GetCurrentTeamCost();
		
		// 交換するキャラのコストを現在コストに足す
		if ( this.selectCharaList.Count > 0 )
		{
			Net.CharaData charaData = GetPlayerCharaData( selectCharaList[0].chara_no );
			if ( charaData != null && charaData.chara_id > 0 )
			{
				Unit unit = GetUnit( charaData.chara_id );
				if ( unit != null && unit.id > 0 )
				{
					currentCost += unit.cost;
				}
			}

			if ( ( currentCost - _unitCost ) < 0 )
			{
				return true;
			}
		}
		return false;
	}

	public bool IsLocationChangeCostOverMulti( int _unitCost )
	{
		int currentCost = this.getPlayerTeamCost;

		foreach ( SelectCharaData _selectCharaData in this.selectCharaList )
		{
			Net.CharaData charaData = GetPlayerCharaData( _selectCharaData.chara_no );
			Unit unit = GetUnit( charaData.chara_id );
			currentCost -= unit.cost;
		}
		
		return ( currentCost - _unitCost ) < 0; 
	}

	/// <summary>
	/// 指定された種類のスプライトデータ一覧を返します。
	/// 
	/// この処理に必要なファイルは、コード生成プログラムにより生成されます。
	/// </summary>
	public class SpriteFileList
	{
		ResourceManager.SpriteTextType type;
		List<string> cacheList;
		
		public SpriteFileList( ResourceManager.SpriteTextType type )
		{
			this.type = type;
		}

		public List<string> GetList()
		{
			if ( cacheList == null )
			{
				cacheList = new List<string>(
					SingleObject<ExternalData>.instance.rm.LoadSpriteText( type ).Split( new char[]{ '\n', '\r' } ) );
			}
			return cacheList;
		}
	}

	/// <summary>
	/// ミックス画面に必要な情報
	/// キャラ覚醒画面でも使用しています。
	/// </summary>
	public class MixResultData
	{
		public MixResultData()
		{
			oldCharaData = new Net.CharaData();
			newCharaData = new Net.CharaData();
		}

		/// <summary>
		/// ミックス前のキャラクター情報
		/// </summary>
		public Net.CharaData oldCharaData { get; private set; }
	
		/// <summary>
		/// ミックス後のキャラクター情報
		/// </summary>
		public Net.CharaData newCharaData { get; private set; }

		public void SetCharaData( Net.CharaData _oldCharaData, Net.CharaData _newCharaData )
		{
			oldCharaData = _oldCharaData;
			newCharaData = _newCharaData;
		}

		/// <summary>
		/// スキルのレベルが上がったかどうか
		/// </summary>
		/// <returns></returns>
		public uint GetAbilityDiff()
		{
			if ( newCharaData.ability_count <= oldCharaData.ability_count )
			{
				return 0U;
			}

			return newCharaData.ability_count - oldCharaData.ability_count;
		}

		public uint GetLevelDiff()
		{
			if ( newCharaData.chara_level <= oldCharaData.chara_level )
			{
				return 0U;
			}

			return newCharaData.chara_level - oldCharaData.chara_level;
		}

		public uint GetLuckDiff()
		{
			if ( newCharaData.luck <= oldCharaData.luck )
			{
				return 0U;
			}

			return newCharaData.luck - oldCharaData.luck;
		}

		/// <summary>
		/// 運が最大値に上がったかどうか
		/// </summary>
		/// <returns></returns>
		public bool GetMaxLuckAchievement()
		{
			return ( ( oldCharaData.luck != newCharaData.luck ) && ( newCharaData.luck >= 99U ) )
				? true : false;
		}
	}

	/// <summary>
	/// キャンペーン情報基底クラス
	/// </summary>
	public class CampaignDataBase
	{
		public ushort campaignType;
		public float correction;
		public System.DateTime op_date;
		public System.DateTime ed_date;
	}

#if false // duplicate of ExternalData.MissionCampaignData: the fuller copy (with its constructor) is in Assets/Scripts/Model/ExternalData.cs
	/// <summary>
	/// ミッション情報
	/// </summary>
	public partial class MissionCampaignData : CampaignDataBase
	{
		public string[] missionList;
	}
#endif
}
