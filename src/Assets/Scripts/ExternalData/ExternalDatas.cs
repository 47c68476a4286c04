/*
 * Keeps the session-wide game state that screens share, reached through the ExternalData
 * singleton. Unit lookups and asset hand-offs pass through to the unit table and rm. Campaign
 * lists are stored by id and filtered by the device clock each time they are read. Character
 * screens work on shared selection state. _selectCharaData, _beforeAwakeCharaData and the
 * long-press entry drive the detail and awaken views. selectCharaList and _unitIconBases hold
 * picks for team editing, selling and mixing, and team editing writes straight into
 * userInfo.playerData. A team snapshot must be cached before the Modified checks are meaningful,
 * and the cost and experience getters read the current selection each time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Net;
using Prime31;

/// <summary>
/// このプロジェクトを通じて共有されるデータについて
/// 複雑なので1つのクラスにまとめた
/// singletonなのででどっからでもアクセスできます
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	#region// * Export

	/// <summary>
	/// These forwarders pass paths and loaded assets to rm unchanged, with no checks of their own.
	/// </summary>
	public void AddStageBannerStoryPath( string path ) { rm.AddStageBannerStoryPath( path ); }
	public void AddStageBannerEventPath( string path ) { rm.AddStageBannerEventPath( path ); }
	public void SetThumbnailTextrue( UnityEngine.Object asset ) { rm.LoadThumbnailTextrue( asset ); }
	public void SetHelpData( UnityEngine.Object asset ) { rm.LoadHelpData( asset ); }

	/// <summary>
	/// An unloaded table or an unknown id gives DummyUnit instead of an exception. Callers such as
	/// getSellCoin and getEvolveCost read the result's fields without a null check.
	/// </summary>
	public Unit GetUnit( uint unitId )
	{
		if( units == null || !units.ContainsKey( unitId ) )
			return DummyUnit;
		return units[ unitId ];
	}

	public void SetHomeButtons( UnityEngine.Object asset ) { rm.LoadHomeButtons( asset ); }
	public void SetPvPNaviCharaTexture( UnityEngine.Object asset ) { rm.SetPvPNaviCharaTexture( asset ); }
	/// <summary>
	/// The order matters here: the current tutorial list is rebuilt only after rm has loaded the
	/// new tutorial data.
	/// </summary>
	public void SetTutorialData( UnityEngine.Object asset )
	{
		rm.LoadTutorialData( asset );
		LoadCurrentTutorialList();
	}

	/// <summary>
	/// The first read creates an empty MixResultData. Assigning null makes the next read create a
	/// fresh one, so readers do not get null back.
	/// </summary>
	public MixResultData mixResultData
	{
		get
		{
			if (_mixResultData == null)
				ResetMixResultData ();
			return _mixResultData;
		}
		set
		{
			_mixResultData = value;
		}
	}

	public void ResetMixResultData()
	{
		_mixResultData = new MixResultData ();
	}
	
	/// <summary>
	/// Both ends are inclusive, and the local clock is read for each comparison. For example, with
	/// a window from 10:00 to 12:00, a check at exactly 12:00 still counts as open.
	/// </summary>
	public bool IsOpenDateTime( DateTime _openDateTime , DateTime _endDateTime )
	{
		return _openDateTime <= DateTime.Now && _endDateTime >= DateTime.Now;
	}

	// ストア関連
	// url
	public string getStoreURL{ get { return (nm.startUpData != null)? nm.startUpData.url_store : string.Empty; } }
	/// <summary>
	/// The template comes from GetLanguageData using the key shown, and {0} is filled with the
	/// amount. If the lookup returns the key unchanged, an amount of 3 gives "3個".
	/// </summary>
	public string getPurchaseItemAmountText( ushort _amount ) { return string.Format( GetLanguageData( "{0}個" ) , _amount ); }
	/// <summary>
	/// This returns the product's price string exactly as the IAP product holds it.
	/// </summary>
	public string getPurchaseItemPriceCurrencyCode( IAPProduct _product ) { return _product.price; }
	
	#endregion

	#region// * ClearExternalData
	
	void ClearExternalData()
	{
		_isFirstOpenWebview = false;
	}

	/// <summary>
	/// The Set*CampaignListData methods only add ids that are not already present. Replacing the
	/// three dictionaries here is what lets a new server list take the place of old entries.
	/// </summary>
	void ClearCampaignExternalData()
	{
		missionCampaignListData = new Dictionary<uint, MissionCampaignData>();
		growthCampaignListData = new Dictionary<uint, GrowthCampaignData>();
		pvpCampaignListData = new Dictionary<uint, PvPCampaignData>();
	}
	
	#endregion

	#region// * Campaign Mission/Growth

	// mission campaign setting
	public void SetMissionCampaignListData( Dictionary< string , MissionCampData > _m_camp_mission )
	{
		// A null table is ignored. For each id, the first row seen is kept and later rows with the
		// same mission_camp_id are skipped, so re-sending a list does not change existing entries.
		if( _m_camp_mission == null )
			return;

		foreach( var l_row in _m_camp_mission.Values )
		{
			if( !missionCampaignListData.ContainsKey( l_row.mission_camp_id ) )
				missionCampaignListData.Add( l_row.mission_camp_id , new MissionCampaignData( l_row ) );
		}
	}


	// now open mission campaigns
	Dictionary<uint , MissionCampaignData > getOpenMissionCampaignListData
	{
		// A new dictionary is built on every read, with no caching. A campaign therefore starts or
		// stops applying as soon as the clock crosses its window.
		get
		{
			Dictionary<uint , MissionCampaignData > l_out_list = new Dictionary<uint, MissionCampaignData>();
			foreach( var l_list in missionCampaignListData )
			{
				if( IsOpenDateTime( l_list.Value.op_date , l_list.Value.ed_date ) ) { l_out_list.Add( l_list.Key , l_list.Value ); }
			}
			return l_out_list;
		}
	}


	// get mission campaigns
	public Dictionary<GameConfig.MissionCampaignType , float > GetMissionCampaigns( uint _mission_id )
	{
		// Keys are campaign types. At most one open campaign of each type may list a given
		// mission, because Dictionary.Add rejects a repeated key.
		var l_out = new Dictionary<GameConfig.MissionCampaignType , float >();

		
		foreach( var l_row in getOpenMissionCampaignListData.Values )
		{
			// The mission id is compared as its decimal text, so mission 42 is looked for as "42".
			if ( l_row.missionList.Contains( _mission_id.ToString() ) )
				l_out.Add( (GameConfig.MissionCampaignType)l_row.campaignType , l_row.correction );
		}
		return l_out;
	}

	
	// growth campaign setting
	public void SetGrowthCampaignListData( Dictionary< string , GrowthCampData > _m_camp_growth )
	{
		if( _m_camp_growth == null )
			return;

		foreach( var l_row in _m_camp_growth.Values )
		{
			if( !growthCampaignListData.ContainsKey( l_row.camp_growth_id ) )
				growthCampaignListData.Add( l_row.camp_growth_id , new GrowthCampaignData( l_row ) );
		}
	}


	// now open growth campaigns
	Dictionary<uint , GrowthCampaignData > getOpenGrowthCampaignListData
	{
		get
		{
			Dictionary<uint , GrowthCampaignData > l_out_list = new Dictionary<uint, GrowthCampaignData>();
			foreach( var l_row in growthCampaignListData )
			{
				if( IsOpenDateTime( l_row.Value.op_date , l_row.Value.ed_date ) ) { l_out_list.Add( l_row.Key , l_row.Value ); }
			}
			return l_out_list;
		}
	}
	
	
	// get growth campaigns
	public Dictionary<GameConfig.GrowthCampaignType , float > GetGrowthCampaigns()
	{
		var l_out = new Dictionary<GameConfig.GrowthCampaignType , float >();

		// Every open growth campaign is included, keyed by type. Two open campaigns of the same
		// type would make Add reject the second.
		foreach( var l_row in getOpenGrowthCampaignListData.Values )
			l_out.Add( (GameConfig.GrowthCampaignType)l_row.campaignType , l_row.correction );
		
		return l_out;
	}


	/// <summary>
	/// Corrections are stored as thousandths. For example, an open CostCutCampaign with correction
	/// 800 gives a multiplier of 0.8. When no campaign of that type is open, the neutral 1.0 is
	/// returned.
	/// </summary>
	public float getOpenGrowthCampaignValue( GameConfig.GrowthCampaignType _campaignType )
	{
		var l_open_data = GetGrowthCampaigns();
		if ( l_open_data.Count < 1 ) return 1.0f;
		if ( l_open_data.ContainsKey( _campaignType ) ) return ((float)l_open_data[ _campaignType ] / 1000f );
		return 1.0f;
	}


	/// <summary>
	/// Only the first entry the dictionary enumerates is used for the label and colour. With no
	/// open growth campaign, the result is null.
	/// </summary>
	public GrowthCampaignObject getOpenGrowthCampaignObjData()
	{
		var l_open_data = GetGrowthCampaigns();
		if ( l_open_data.Count < 1 ) return null;
		foreach ( var l_row in l_open_data )
			return new GrowthCampaignObject(){ label = GetLanguageData( GameConfig.growthCampaignTextList[ l_row.Key ] ) , color = GameConfig.growthCampaignTextColorList[ l_row.Key ] };
		return null;
	}


	// pvp campaign setting
	public void SetPvPCampaignListData(Dictionary<string, PvPCampData> _m_camp_pvp)
	{
		// PvP campaign ids are cast to uint to key the dictionary. As with the other lists, the
		// first row for an id wins.
		if (_m_camp_pvp == null)
			return;

		foreach (var l_row in _m_camp_pvp.Values)
		{
			if (!pvpCampaignListData.ContainsKey((uint)l_row.camp_pvp_id))
				pvpCampaignListData.Add((uint)l_row.camp_pvp_id, new PvPCampaignData(l_row));
		}
	}


	// now open pvp campaigns
	Dictionary<uint, PvPCampaignData> getOpenPvPCampaignListData
	{
		get
		{
			Dictionary<uint, PvPCampaignData> l_out_list = new Dictionary<uint, PvPCampaignData>();
			foreach (var l_row in pvpCampaignListData)
			{
				if (IsOpenDateTime(l_row.Value.op_date, l_row.Value.ed_date)) { l_out_list.Add(l_row.Key, l_row.Value); }
			}
			return l_out_list;
		}
	}


	// get pvp campaigns
	public Dictionary<GameConfig.PvPCampaignType, float> GetPvPCampaigns()
	{
		var l_out = new Dictionary<GameConfig.PvPCampaignType, float>();

		foreach (var l_row in getOpenPvPCampaignListData.Values)
			l_out.Add((GameConfig.PvPCampaignType)l_row.campaignType, l_row.correction);

		return l_out;
	}

	#endregion

	
	// ロングプレス中のCharaData
	public bool IsLongPressCharaDataDetail{ get { return !( _longPressCharaDataDetail == null ); } }
	/// <summary>
	/// This can be null. getDatailCharaData prefers it over the selected character whenever it is
	/// set.
	/// </summary>
	public Net.CharaData longPressCharaDataDetail{ get{ return _longPressCharaDataDetail; } }
	
	// 詳細を表示しているCharaDataを取得
	public Net.CharaData getDatailCharaData{ get{ return ( IsLongPressCharaDataDetail )? longPressCharaDataDetail : selectCharaData; } }

	// 強化中のキャラData
	public Net.CharaData selectCharaData
	{
		// This never returns null. When nothing has been set, or after a restore left the field
		// null, an empty CharaData is created and kept.
		get
		{
			if( _selectCharaData == null )
				_selectCharaData = new Net.CharaData();
			return _selectCharaData;
		}
	}
	
	// 強化中のキャラテクスチャ
	public UnityEngine.Texture2D selectCharaTexture { get { return _selectCharaTexture; } }

	// 覚醒前のキャラData
	public Net.CharaData beforeAwakeCharaData
	{
		// This creates an empty record on read, so code that only wants to know whether a saved
		// pre-awaken character exists should use validbeforeAwakeCharaData instead.
		get
		{
			if( _beforeAwakeCharaData == null )
				_beforeAwakeCharaData = new Net.CharaData();
			return _beforeAwakeCharaData;
		}
	}
	
	public bool validbeforeAwakeCharaData
	{
		get
		{
			// The backing field is tested first so that the check does not create an object. A
			// record is valid only when both chara_no and chara_id are non-zero.
			if( _beforeAwakeCharaData == null )
				return false;
			return ( beforeAwakeCharaData.chara_no != 0 && beforeAwakeCharaData.chara_id != 0 );
		}
	}
	

	// フレンドデータセット
	public void SetSelectCharaData( Net.FriendData _friendData )
	{
		_selectCharaData = new Net.CharaData( _friendData );
	}
	public void SetSelectCharaData( Net.CharaData _charaData ){ _selectCharaData = _charaData; }

	// 選択したキャラのテクスチャをセット
	public void SetSelectCharaTexture( Texture2D _charaTexture ) { _selectCharaTexture = _charaTexture; }

	// 覚醒後のキャラをセット
	public void SetAfterAwakeCharaData( Net.CharaData _afterCharaData )
	{
		// The awaken flow works in two steps: the current selection is saved as the pre-awaken
		// character, and the new data becomes the selection. RestoreAfterAwakeCharaData reverses
		// this, and ClearAfterAwakeCharaData drops the saved copy. A second call before either one
		// overwrites the saved copy with the first result.
		_beforeAwakeCharaData = _selectCharaData;
		_selectCharaData = _afterCharaData;
	}
	
	public void SetAfterAwakeCharaData( uint _chara_id )
	{
		// The record is built from the master Unit. An unknown id therefore yields data based on
		// DummyUnit.
		Unit l_unit = GetUnit( _chara_id );
		SetAfterAwakeCharaData( new Net.CharaData( l_unit ) );
	}
	public void SetAfterAwakeCharaData( ulong _chara_no )
	{
		// If the player does not own this chara_no, an empty CharaData is used, and the swap still
		// happens.
		Net.CharaData l_charadata = GetPlayerCharaData( _chara_no );
		l_charadata = ( l_charadata != null )? l_charadata : new Net.CharaData();
	   SetAfterAwakeCharaData( l_charadata );
	}
	
	// 強化のキャラをセット
	public void SetSelectCharaData( uint _chara_id )
	{
		// The selection comes from master data, not from an owned character. Fields that exist
		// only on owned characters take whatever the Unit constructor gives.
		Unit l_unit = GetUnit( _chara_id );
		_selectCharaData = new Net.CharaData( l_unit );
	}
	public void SetSelectCharaData( ulong _chara_no )
	{
		Net.CharaData l_charadata = GetPlayerCharaData( _chara_no );
		_selectCharaData = ( l_charadata != null )? l_charadata : new Net.CharaData();
	}
	
	/// <summary>
	/// A new record is built from the arguments alone. Fields not passed here keep their CharaData
	/// defaults, and no owned data is read.
	/// </summary>
	public void SetSelectCharaData( ulong _chara_no , uint _chara_id , uint _chara_exp , uint _chara_level , uint _skill_level , uint _ability_count , uint _luck , uint _plus_s , uint _plus_a , uint _plus_d , uint _growth_count , byte _favorite_flag )
	{
		var l_charadata = new Net.CharaData();
		l_charadata.chara_no = _chara_no;
		l_charadata.chara_id = _chara_id;
		l_charadata.chara_exp = _chara_exp;
		l_charadata.chara_level = _chara_level;
		l_charadata.skill_level = _skill_level;
		l_charadata.ability_count = _ability_count;
		l_charadata.luck = _luck;
		l_charadata.plus_s = _plus_s;
		l_charadata.plus_a = _plus_a;
		l_charadata.plus_d = _plus_d;
		l_charadata.growth_count = _growth_count;
		l_charadata.favorite_flag = _favorite_flag;
		_selectCharaData = l_charadata;
	}
	
	// 「探す」からキャラ詳細を見る時
	public void SetSelectOtherCharaData( Net.CharaData _charaData )
	{
		// A null argument becomes an empty record, which keeps the field non-null.
		if( !( _charaData == null ) )
			_selectCharaData = _charaData;
		else
			_selectCharaData = new Net.CharaData();
	}
	
	// 覚醒後のキャラを元に戻す
	public void RestoreAfterAwakeCharaData()
	{
		// If nothing was saved by SetAfterAwakeCharaData, the field becomes null here. The
		// selectCharaData getter then replaces it with an empty record.
		_selectCharaData = _beforeAwakeCharaData;
		_beforeAwakeCharaData = null;
	}
	
	// 覚醒前のキャラを削除
	public void ClearAfterAwakeCharaData(){ _beforeAwakeCharaData = null; }
	
	// 強化中のキャラをクリア
	public void ClearSelectCharaData(){ _selectCharaData = new Net.CharaData(); }
	
	// ロングプレス中のCharaDataをセット
	public void SetLongPressCharaDataDetail( Net.CharaData _charaData ) { _longPressCharaDataDetail = _charaData; }
	public void ClearLongPressCharaDataDetail() { _longPressCharaDataDetail = null; }

	// キャラ詳細のNEXTでの遷移コールバック
	public Action charaDetailNextCallback { get { return _charaDetailNextCallback; } set { _charaDetailNextCallback = value; } }

	public Action charaDetailNextUnderCallback { get { return _charaDetailNextUnderCallback; } set { _charaDetailNextUnderCallback = value; } }

	// IdからUnitIconBaseがあるか
	public bool IsExsistSelectUnitIconBase( UnitIconBase _iconBase )
	{
		// Icons are matched by parsing their object names as integers. "12" and "012" count as the
		// same id. A name that does not parse never matches, so AddSelectUnitIconBases adds such
		// an icon every time.
		int selectUnitIconBaseId = 0;
		if( Int32.TryParse( _iconBase.name , out selectUnitIconBaseId ) )
		{
			foreach( var iconBase in _unitIconBases )
			{
				int iconBaseId = 0;
				if( Int32.TryParse( iconBase.name , out iconBaseId ) ) { if( selectUnitIconBaseId == iconBaseId ) { return true; } }
			}
		}
		return false;
	}

	// UnitIconBaseを登録
	public void AddSelectUnitIconBases( UnitIconBase _iconBase )
	{
		// Duplicates are judged by the parsed name, as described above. Only a new id is appended.
		if( IsExsistSelectUnitIconBase( _iconBase ) ) { return; }
		_unitIconBases.Add( _iconBase );
	}

	// UnitIconBaseを削除
	public void RemoveSelectUnitIconBases( UnitIconBase _iconBase )
	{
		// 同じIdのものを全て削除する
		if( IsExsistSelectUnitIconBase( _iconBase ) )
		{
			// Presence is tested by parsed name, but removal matches charaNo. Walking backwards
			// lets RemoveAt take out every match without skipping the entry that shifts into the
			// freed index.
			for( int i = _unitIconBases.Count - 1 ; i > -1 ; i-- )
			{
				if( _unitIconBases[ i ].charaNo == _iconBase.charaNo )
					_unitIconBases.RemoveAt( i );
			}
		}
	}

	// 登録されたUnitIconBaseを取得
	public List<UnitIconBase> GetSelectUnitIconBases { get { return _unitIconBases; } }

	/// ドラッグ中のListに登録されたUnitIconBaseをクリア
	public void ClearSelectUnitIconBases() { _unitIconBases.Clear(); }

	/// ドラッグ中の位置を調べる
	public bool IsDragPosition( UnitIconBase _iconBase ) { return IsExsistSelectUnitIconBase( _iconBase ); }

	/// NEW確認
	public bool IsNewChara( ulong _chara_no ){ try{ if( userInfo != null && userInfo.newCharas != null ) return userInfo.newCharas.Contains( _chara_no ); }catch( Exception ) { } return false; }
	
	/// フレンドのNEW確認
	public bool IsNewFriend( ulong _player_id ){ try{ if( userInfo != null && userInfo.newFriends != null ) return userInfo.newFriends.Contains( _player_id ); }catch( Exception ) { } return false; }

	/// アルバムにキャラがあるか確認
	public bool IsAlbumChara( uint _charaId ) { try { if( userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_book != null ) return userInfo.playerData.u_chara_book.ContainsKey( _charaId.ToString() ); }catch( Exception ) { } return false; }

	// アルバムの取得フラグをチェック
	public bool IsGetAlbumChara( uint _charaId ) { if( IsAlbumChara( _charaId ) ) { return( userInfo.playerData.u_chara_book[ _charaId.ToString() ].get_flag != 0 ); } return true; }
	
	/// チーム情報を保存
	public void CacheCharaTeamMissionData()
	{
		// The fields are copied one by one, so later edits to the live team do not change the
		// snapshot. The indexer throws if the current team number has no entry.
		var team = userInfo.playerData.u_chara_team_mission[ getCurrentMissionTeamNo.ToString() ];
		charaTeamMissionTemp = new Net.CharaTeamMissionData();
		charaTeamMissionTemp.team_no				= team.team_no;
		charaTeamMissionTemp.member1_chara_no = team.member1_chara_no;
		charaTeamMissionTemp.member2_chara_no = team.member2_chara_no;
		charaTeamMissionTemp.member3_chara_no = team.member3_chara_no;
		charaTeamMissionTemp.member4_chara_no = team.member4_chara_no;
		charaTeamMissionTemp.member5_chara_no = team.member5_chara_no;
		charaTeamMissionTemp.main_team_flag		= team.main_team_flag;
	}
	
	/// 変更アリをチェック
	public bool ModifiedCharaTeamMissionData()
	{
		// Without a snapshot, the team is reported as modified. Callers therefore assume a change
		// unless CacheCharaTeamMissionData ran first.
		if( charaTeamMissionTemp == null ) return true;
		var team = userInfo.playerData.u_chara_team_mission[ getCurrentMissionTeamNo.ToString() ]; 
		return
		(
			charaTeamMissionTemp.team_no				!= team.team_no				||
			charaTeamMissionTemp.member1_chara_no	!= team.member1_chara_no	||
			charaTeamMissionTemp.member2_chara_no	!= team.member2_chara_no	||
			charaTeamMissionTemp.member3_chara_no	!= team.member3_chara_no	||
			charaTeamMissionTemp.member4_chara_no	!= team.member4_chara_no	||
			charaTeamMissionTemp.member5_chara_no	!= team.member5_chara_no	||
			charaTeamMissionTemp.main_team_flag		!= team.main_team_flag
		);
	}


	/// PvPのチーム情報を保存
	public void CacheCharaTeamPvPData()
	{
		// This is the PvP counterpart. Only three member slots are copied, matching the PvP team
		// data.
		var team = userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamNo.ToString()];

		charaTeamPvPTemp = new Net.CharaTeamPvPData();
		charaTeamPvPTemp.team_no = team.team_no;
		charaTeamPvPTemp.member1_chara_no = team.member1_chara_no;
		charaTeamPvPTemp.member2_chara_no = team.member2_chara_no;
		charaTeamPvPTemp.member3_chara_no = team.member3_chara_no;
		charaTeamPvPTemp.main_team_flag = team.main_team_flag;
	}

	/// 変更アリをチェック
	public bool ModifiedCharaTeamPvPData()
	{
		// As with mission teams, a missing snapshot counts as a change.
		if (charaTeamPvPTemp == null) return true;
		var team = userInfo.playerData.u_chara_team_pvp[getCurrentPvPTeamNo.ToString()];
		return
		(
			charaTeamPvPTemp.team_no			!= team.team_no				||
			charaTeamPvPTemp.member1_chara_no	!= team.member1_chara_no	||
			charaTeamPvPTemp.member2_chara_no	!= team.member2_chara_no	||
			charaTeamPvPTemp.member3_chara_no	!= team.member3_chara_no	||
			charaTeamPvPTemp.main_team_flag		!= team.main_team_flag
		);
	}

	/// 現在チームを参照中か
	public bool isMemberChange{ get; set; }


// 選択しているキャラの合計金額（コスト）を取得
	public int getSelectCharaCost
	{
		// Entries whose chara is no longer owned are skipped. For example, two owned picks with
		// unit costs 10 and 15 give 25.
		get
		{
			int l_out = 0;
			foreach( var l_row in selectCharaList )
			{
				if ( IsExsistCharaData( l_row.chara_no ) )
				{
					var lc_unit = GetUnit( GetPlayerCharaData( l_row.chara_no ).chara_id );
					l_out += lc_unit.cost;
				}
			}
			return l_out;
		}
	}

	// get list
	public List<ulong> selectCharaNoList
	{
		get
		{
			// Null entries are dropped. A new list is built on each read, so the cost getters
			// below rebuild it each time they run.
			List<ulong> l_outList = new List<ulong>();
			if( selectCharaList != null && selectCharaList.Count > 0 )
			{
				foreach( var _row in selectCharaList )
				{
					if( _row != null )
						l_outList.Add( _row.chara_no );
				}
			}
			return l_outList;
		}
	}
	
	// 選択しているキャラがいくつかを取得
	public int GetSelectCharaCount() { return selectCharaList.Count; }
	public int GetActiveCharaCount
	{
		get
		{
			// Only entries with a non-zero chara_no are counted. Entries holding 0 take up list
			// space but are not active.
			int l_out = 0;
			foreach( var l_row in selectCharaList ){ if( l_row.chara_no > 0 ) l_out ++; }
			return l_out;
		}
	}

	// 選択しているキャラがどの位置にいるのかを取得
	public int GetSelectCharaIndex( ulong _chara_no )
	{
		// The result is the position within selectCharaList, and null entries still take a
		// position. When the chara is not found, the result is Count: three entries give 3, one
		// past the last index.
		var l_out = 0;
		foreach( var _row in selectCharaList )
		{
			if ( _row != null )
				if( _row.chara_no == _chara_no ) return l_out;
			l_out ++;
		}
		
		return l_out;
	}
	
	// 選択しているキャラがチームリーダーか
	public bool IsLeaderChara( ulong _chara_no )
	{
		// The leader is whatever comes first in getCurrentTeamCharaNos. Any exception while
		// reading it, such as a missing or empty team, gives false.
		try	{ if( getCurrentTeamCharaNos[ 0 ] == _chara_no ) { return true; } }catch( Exception ){ }
		return false;
	}

	public bool IsPvPLeaderChara(ulong _chara_no)
	{
		try { if (getCurrentPvPTeamCharaNos[0] == _chara_no) { return true; } }catch (Exception) { }
		return false;
	}

	/// <summary>
	/// This is true only when the list has entries and the first one holds chara_no 0. An empty
	/// list returns false.
	/// </summary>
	public bool IsSelectCharaEmpty(){ return selectCharaList.Count > 0 && selectCharaList[ 0 ].chara_no < 1; }
	
	// 強化する時のリーダーチェック
	public bool IsSelectLeaderChara()
	{
		// Only the first selected entry is checked against the leader of the current mission team.
		return selectCharaList.Count > 0 && IsLeaderChara( selectCharaList[ 0 ].chara_no );
	}

	public bool IsSelectPvPLeaderChara()
	{
		return selectCharaList.Count > 0 && IsPvPLeaderChara(selectCharaList[0].chara_no);
	}
	
	// 強化対象がすでに存在しているかを確認
	public bool IsExistSelectChara( ulong _chara_no )
	{
		// This is a linear scan that skips null entries.
		foreach( var l_row in selectCharaList ){ if( l_row != null && l_row.chara_no == _chara_no ) { return true; } }
		return false;
	}
	
	// 強化対象から除外
	public void RemoveSelectChara( ulong _chara_no )
	{
		// The loop walks backwards so that every entry with this chara_no is removed, duplicates
		// included.
		for( int i = selectCharaList.Count - 1 ; i > -1 ; i -- )
		{
			if( selectCharaList[ i ] != null && selectCharaList[ i ].chara_no == _chara_no ) { selectCharaList.RemoveAt(  i ) ; }
		}
	}

	// 選択データを登録する
	public void AddSelectCharaData( ulong _chara_no , int _location_id )
	{
		// ドラッグ中の場合は既に存在している
		if( !IsExistSelectChara( _chara_no ) )
		{
			// The team slot is stored with the entry. A chara_no already in the list is not added
			// again, and its first slot is kept.
			selectCharaList.Add( new SelectCharaData( _chara_no , _location_id ) );
		}
	}
	
	// 選択データを削除する
	public void RemoveSelectCharaData( ulong _chara_no  )
	{
		if( IsExistSelectChara( _chara_no ) )
		{
			RemoveSelectChara( _chara_no );
		}
	}
	
	// MissionTeamDataを削除する
	public void DeleteTeamCharaData( ulong _charaNo )
	{
		// Empty slots hold 0, so 0 is rejected here; otherwise the first empty slot would match.
		// Only the first slot holding the chara is cleared, checked from member1 to member5.
		if( _charaNo < 1 ) { return; }
		
		if( _charaNo == userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member1_chara_no )			userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member1_chara_no = 0;
		else if( _charaNo == userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member2_chara_no )	userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member2_chara_no = 0;
		else if( _charaNo == userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member3_chara_no )	userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member3_chara_no = 0;
		else if( _charaNo == userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member4_chara_no )	userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member4_chara_no = 0;
		else if( _charaNo == userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member5_chara_no )	userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member5_chara_no = 0;
	}
	
	// MissionTeamDataをセットする
	public void SetMissionTeamLocation( ulong _chara_no , int _location_id )
	{
		// Locations 1 to 4 write member1 to member4, location 6 writes member5, location 5 writes
		// nothing, and any other value is ignored.
		switch( _location_id )
		{
			case 1:
				userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member1_chara_no = _chara_no;
				break;
			case 2:
				userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member2_chara_no = _chara_no;
				break;
			case 3:
				userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member3_chara_no = _chara_no;
				break;
			case 4:
				userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member4_chara_no = _chara_no;
				break;
			case 5: break;
			case 6:
				userInfo.playerData.u_chara_team_mission[ getCurrentTeamName ].member5_chara_no = _chara_no;
				break;
		}
	}
	
	// MissionTeamDataの入れ替え
	public void ChangeMissionTeamLocation()
	{
		// This runs only with exactly two picks, which are swapped. For example, if A holds
		// location 1 and B holds location 3, both slots are cleared, then member1 becomes B and
		// member3 becomes A. Clearing first stops the second delete from wiping a slot just
		// filled.
		if( selectCharaList.Count == 2 )
		{
			var l_first = selectCharaList[ 0 ];
			var l_second = selectCharaList[ 1 ];

			// fix location_id
			var l_scl = GetCharaNoLocationId( l_second.chara_no );
			// The second pick's stored location is replaced with its slot in the current team when
			// the chara is in that team. A result of 0, meaning it is not in the team, keeps the
			// stored value.
			if( l_scl != 0 ) { l_second.location_id = l_scl; }
			
			// 本来の入れ替え逆
			var l_changeSelectCharaData01 = new SelectCharaData( l_second.chara_no , l_first.location_id );
			var l_changeSelectCharaData02 = new SelectCharaData( l_first.chara_no , l_second.location_id );

			// データを一度削除
			DeleteTeamCharaData( l_first.chara_no );
			DeleteTeamCharaData( l_second.chara_no );

			SetMissionTeamLocation( l_changeSelectCharaData01.chara_no , l_changeSelectCharaData01.location_id );
			SetMissionTeamLocation( l_changeSelectCharaData02.chara_no , l_changeSelectCharaData02.location_id );
		}
	}

	public void DeleteMissionTeamLocation()
	{
		// Only the first pick's slot in the current mission team is cleared. Its selectCharaList
		// entry stays.
		if( selectCharaList.Count > 0 )
		{
			var l_first = selectCharaList[ 0 ];

			// データを一度削除
			DeleteTeamCharaData( l_first.chara_no );
		}
	}
	
	// 選択したキャラ情報をクリア
	public void ClearAllSelectCharaData(){ selectCharaList.Clear(); }
	
	// 直前の登録したUnitIconBaseを繰り戻す
	public void ClearLastSelectUnitIconBase()
	{
		// This undoes the most recent AddSelectUnitIconBases. An empty list is left as it is.
		if( _unitIconBases.Count > 0 )
			_unitIconBases.RemoveAt( _unitIconBases.Count - 1 );
	}
	
	// charaDataListにチャラがいるか
	public bool IsExsistCharaData( ulong _seqNo ){ return userCharas.ContainsKey( _seqNo.ToString() ); }

	// MissionCharaTeamに登録された情報をselectCharaListにAddする
	public void SetUnitAddMultiDeckMembers() 
	{
		// The selection is rebuilt from the current team. getCurrentTeamCharaDatas must have at
		// least five entries. Null members are skipped, and member i gets location i+1, so 1 to 5.
		ClearAllSelectCharaData ();
		var l_charaList = getCurrentTeamCharaDatas;

		for ( int i = 0; i < 5; i ++ ){
			int index = i+1;
			if( l_charaList[ i ] != null ) 
				AddSelectCharaData( l_charaList[ i ].chara_no, index );
		}
	}
	
	// 所属キャラ数を取得
	public uint getPlayerCharaCount { get { if ( userInfo == null || userInfo.playerData == null ) return 0; return (uint)userInfo.playerData.u_chara.Count; } }
	// 所属キャラリスト
	public Dictionary<string , Net.CharaData > userCharas { get { try{ if ( userInfo != null && userInfo.playerData != null ) return userInfo.playerData.u_chara; } catch( Exception ) { } return null; } }
	// 所属キャラを取得
	public Net.CharaData GetPlayerCharaData( ulong _chara_no ){ try{ if( userInfo == null || userInfo.playerData == null ) return null; if( userInfo.playerData.u_chara.ContainsKey( _chara_no.ToString() ) ) return userInfo.playerData.u_chara[ _chara_no.ToString() ]; } catch( Exception ) { } return null; }
	// キャラのお気に入りをセット
	public void SetPlayerCharaDataFavorite( ulong _chara_no , byte _favorite_flag ){ try { if( userInfo == null || userInfo.playerData == null ) return; if( userInfo.playerData.u_chara.ContainsKey( _chara_no.ToString() ) ) userInfo.playerData.u_chara[ _chara_no.ToString() ].favorite_flag = _favorite_flag; }catch( Exception ) { } }
	
    // MissionCharaTeamに保存されている場所を取得
	public int GetCharaNoLocationId( ulong _chara_no )
	{
		// The result is the 1-based position in the current team. Chara 0, a chara not in the
		// team, or any exception gives 0.
		try
		{
			if( _chara_no == 0 ) { return 0; }
			for( int i = 0 ; i < 5 ; i ++ ) { if( getCurrentTeamCharaNos[ i ] == _chara_no ) { return ( i + 1 ); } }
		}catch( Exception ) { }
		return 0; // チームに編成していない 「探す」等からチーム表示した時、ここにくる
	}

	// 現在のチームメンバーか
	public bool IsExsistCurrentTeamMember( ulong _chara_no ) { try{ return getCurrentTeamCharaNos.Contains( _chara_no ); }catch( Exception ) { } return false; }
	// 現在のPvPチームメンバーか
	public bool IsExsistCurrentPvPTeamMember(ulong _chara_no) { try { return getCurrentPvPTeamCharaNos.Contains(_chara_no); } catch (Exception) { } return false; }
	// どこかのチームメンバーか
	public bool IsExsistAllTeamMember( ulong _chara_no )
	{
		try
		{
			// Every mission team (five slots) and every PvP team (three slots) is searched. If the
			// player data or either team dictionary is missing, the result is false.
			if ( userInfo != null && userInfo.playerData != null && userInfo.playerData.u_chara_team_mission != null && userInfo.playerData.u_chara_team_pvp != null ) 	
			{
				foreach( var item in userInfo.playerData.u_chara_team_mission.Values )
				{
					if ( item.member1_chara_no == _chara_no ) return true;
					if ( item.member2_chara_no == _chara_no ) return true;
					if ( item.member3_chara_no == _chara_no ) return true;
					if ( item.member4_chara_no == _chara_no ) return true;
					if ( item.member5_chara_no == _chara_no ) return true;
				}
				
				foreach (var item in userInfo.playerData.u_chara_team_pvp.Values)
				{
					if (item.member1_chara_no == _chara_no) return true;
					if (item.member2_chara_no == _chara_no) return true;
					if (item.member3_chara_no == _chara_no) return true;
				}
				return false;
			}
		}
		catch( Exception ) { }
		return false;
	}

	// 強化する時の除外キャラをチェック
	public bool IsExsistMixChara()
	{
		// 強化対象が選択されていない時は処理しない
		if( selectCharaData == null || !IsExistSelectChara( selectCharaData.chara_no ) ) { return false; }
		
		// 素材が選択されていない時は処理しない
		foreach( var l_row in selectCharaNoList ) { if( !IsExistSelectChara( l_row ) ) { return false; } }
		return true;
	}

	// 進化する時の除外キャラをチェック
	public bool IsExsistEvolveChara()
	{
		// 進化対象が選択されていない時は処理しない
		if( selectCharaData == null || !IsExistSelectChara( selectCharaData.chara_no ) ) { return false; }
		
		// 素材が選択されていない時は処理しない
		foreach( var l_row in selectCharaNoList ) { if( GetPlayerCharaData( l_row ) == null ) { return false; }}
		// This line is reached only when the target is in selectCharaList and every selected
		// number still resolves to an owned chara.
		return true;
	}
	
	// 強化と素材で同じキャラの組み合わせがないかどうか
	public bool IsExsistSameNo()
	{
		// 素材が選択されていない時は処理しない
		foreach( var l_row in selectCharaNoList ) { if( l_row == selectCharaData.chara_no ) { return true; } }
		// This line is reached when no selected entry shares the target's chara_no, which includes
		// an empty selection.
		return false;
	}

	// 売却ゴールド計算
	public uint getSellCoin{ get
		{
			// Each owned pick adds unit price times its level. For example, price 100 at level 5
			// plus price 50 at level 2 gives 600. Picks that are no longer owned add nothing.
			uint l_out = 0;
			foreach( var l_seqNo in selectCharaNoList )
			{
				var l_charaData = GetPlayerCharaData( l_seqNo );
				if( l_charaData != null ) 
				{
					var l_unit = GetUnit( l_charaData.chara_id );
					l_out += ( l_unit.price * l_charaData.chara_level );
				}
			}
			return l_out;
		}
	}

	/// 強化コストを計算
	public uint getMixCost
	{
		get
		{
			uint l_out = 0;
			var l_charaData = selectCharaData;
			if( l_charaData != null )
			{
				// This is 1.0 unless a cost-cut growth campaign is open. For example, a correction
				// of 800 makes it 0.8.
				float costSaleCampaigns = getOpenGrowthCampaignValue( GameConfig.GrowthCampaignType.CostCutCampaign );
				// The cost is 100 × target level × number of picks × campaign multiplier,
				// truncated to uint. For example, level 10 with 3 picks and a multiplier of 0.8
				// gives 2400.
				l_out = (uint)( ( 100 * l_charaData.chara_level ) * selectCharaNoList.Count * costSaleCampaigns );
			}
			return l_out;
		}
	}
	

	/// 進化コストを計算
	public uint getEvolveCost
	{
		get
		{
			uint l_out = 0;
			var l_charaData = selectCharaData;
			if( l_charaData != null )
			{
				var lc_unit = SingleObject<ExternalData>.instance.GetUnit( l_charaData.chara_id );
				var l_recipe = lc_unit.GetRecipe();
				var l_list = new List<uint>();
				// Zero recipe entries are empty slots and do not count as materials.
				foreach( uint l_row in l_recipe ) { if ( l_row < 1 ) continue ; l_list.Add( l_row ); }
				// For example, maxLevel 50 with three non-zero recipe entries gives 100 × 50 × 3 =
				// 15000.
				l_out = (uint)( ( 100 * lc_unit.maxLevel ) * l_list.Count );
			}
			return l_out;
		}
	}


	/// 強化で取得する合計獲得経験値を計算
	public uint getMixAddExp
	{
		get
		{
			uint l_out = 0;
			var l_charaData = selectCharaData;
			if( l_charaData != null )
			{
				var l_unit = GetUnit( l_charaData.chara_id );
				
				if( l_unit != null )
				{
					foreach( var l_row in selectCharaNoList )
					{
						var l_mixCharaData = GetPlayerCharaData( l_row );
						if( l_mixCharaData != null )
						{
							var l_mixUnit = GetUnit( l_mixCharaData.chara_id );
							if ( l_mixUnit != null )
							{
								// A pick adds experience only when both the target and the
								// material have an attribute above 0.
								if ( l_unit.attr > 0 && l_mixUnit.attr > 0 )
								{
									// A matching attribute multiplies the gain by 1.5. A material
									// unit scales each level above 1 at full rate, and other units
									// at a quarter.
									var l_attr = ( l_unit.attr == l_mixUnit.attr )? 1.5f : 1.0f;
									var l_type = ( l_mixUnit.IsMaterialUnit() )? 1.0f : 0.25f;

									float l_mixExp = (float)l_mixUnit.mixExp;
									float l_charaLevel = (float)l_mixCharaData.chara_level;

									// For example, take mixExp 200 at level 5. A non-material unit
									// with the same attribute gives (200 + 200×4×0.25)×1.5 = 600.
									// A material unit with a different attribute gives 200 + 200×4
									// = 1000.
									var l_mixCurrentExp = ( l_mixExp + l_mixExp * ( ( l_charaLevel - 1.0f ) * l_type ) ) * l_attr;

									// Each pick is rounded up before being added, so fractions
									// never add up across picks.
									l_out += (uint)( Mathf.CeilToInt( l_mixCurrentExp ) );
								}
							}
						}
					}
				}
			}
			
			return l_out;
		}
	}

	public bool IsPlusSMax( ulong _chara_no )
	{
		// An unowned chara is never at maximum. Otherwise plus_s is compared with the limit for
		// the unit's rarity, taken from GameConfig.
		if( !IsExsistCharaData( _chara_no ) ) { return false; }
		var l_chara = GetPlayerCharaData( _chara_no );
		var l_unit = GetUnit( l_chara.chara_id );
		return l_chara.plus_s >= GameConfig.rarePlusSValues[ l_unit.rare ];
	}

	// CharaData AよりAtkが最大か
	public bool IsPlusAMax( ulong _chara_no )
	{
		// This is the attack counterpart of IsPlusSMax, using plus_a and the rarity table for
		// attack.
		if( !IsExsistCharaData( _chara_no ) ) { return false; }
		var l_chara = GetPlayerCharaData( _chara_no );
		var l_unit = GetUnit( l_chara.chara_id );
		return l_chara.plus_a >= GameConfig.rarePlusAValues[ l_unit.rare ];
	}
}
