using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Net;
using Photon;

public partial class ExternalData : SingleObject<ExternalData>
{
	public MissionInfo GetMissionInfo(uint _missionId)
	{
		if (missionInfoList.ContainsKey(_missionId))
			return missionInfoList[_missionId];
		return null;
	}

	public MissionInfo GetMissionInfo(int battleType, int type, int stageIndex, int missionIndex)
	{
		return stageInfo.GetMissionInfo(type, stageIndex, missionIndex);
	}
	
	public MissionPlayMode GetMissionPlayMode()
	{
		if (userInfo != null)
			return (MissionPlayMode)userInfo.missionMode;
		return MissionPlayMode.None;
	}

	public bool IsAvailableMilestone()
	{
		if (string.IsNullOrEmpty(userInfo.hash))
			return false;

		if (userInfo.rejoinCount > 0)
			return false;

		if (GetMissionPlayMode() != MissionPlayMode.Solo)
			return false;

		return true;
	}
	
	public void SetMissionPlayMode(MissionPlayMode _mode)
	{
		if (userInfo != null)
			userInfo.missionMode = (ushort)_mode;
	}

    public void ResetMissionPlayMode()
    {
        if (userInfo != null)
            userInfo.missionMode = (ushort)ExternalData.MissionPlayMode.None;
    }

	public bool isMissionSelected
	{
		get
		{
			if (userInfo != null)
				return (userInfo.missionMode != (ushort)MissionPlayMode.None);
			else
				return false;
		}
	}

	public void ResetStageListUpdateTimer()
	{
		newDungeonListUpdateTime = 0;
	}

	public void ApplyAllData()
	{
		ApplyAllStageData();
	}

	public void ApplyAllStageData()
	{
		SetStoryMissionProgress();
		SetHardMissionProgress();
		SetEventMissionProgress();

		newDungeonListUpdateTime = TimeUtil.GetNowTime();
	}
	
	public bool IsNewMission(Dictionary<uint, MissionClearData> missions, uint missionId)
	{
		if (missions.ContainsKey(missionId))
			return false;
		return true;
	}
	
	public bool IsClearMission(Dictionary<uint, MissionClearData> missions, uint missionId)
	{
		if (IsNewMission(missions, missionId))
			return false;
		return IsClearMission(missions[missionId]);
	}
	
	public bool IsClearMission(MissionClearData mission)
	{
		return (mission.clear_flag == 1);
	}
	
	public void SetStoryMissionProgress()
	{
		progressStoryStages.Clear();
		progressStoryMissions.Clear();
		
		foreach (StageData stage in stageInfo.stages[0].stageList)
		{
			if (stage.enabled == false) continue;
			
			int missionCount = stage.missionList.Count;
			int lastIndex = missionCount - 1;
			
			if (missionCount < 1)
				continue;
			
			if (progressStoryStages.ContainsKey(stage.id) == false)
				progressStoryStages.Add(stage.id, false);

			if (IsClearMission(playerMissions, stage.missionList[lastIndex]) == false)
				break;				
			
			progressStoryStages[stage.id] = true;
		}
		
		foreach (KeyValuePair<int, bool> stagePair in progressStoryStages)
		{
			StageData stage = GetStageData(GameConfig.StageCategory.Story, stagePair.Key);
			if (stage != null)
			{
				Dictionary<int, bool> missions = new Dictionary<int, bool>();
				
				foreach (uint missionId in stage.missionList)
				{
					if (IsClearMission(playerMissions, missionId) == false)
					{
						if (progressStoryMissions.ContainsKey((int)missionId) == false)
						{
							missions.Add((int)missionId, false);
							
							if (progressStoryMissions.ContainsKey(stage.id) == false)
							{
								progressStoryMissions.Add(stage.id, missions);
								userInfo.AddNewMission(missionId);
							}
							return;
						}
					}
					else
					{
						if (progressStoryMissions.ContainsKey((int)missionId) == false)
						{
							missions.Add((int)missionId, true);
						}
						else
						{
							missions[(int)missionId] = true;
						}
					}
				}
				
				if (progressStoryMissions.ContainsKey(stage.id) == false)
				{
					progressStoryMissions.Add(stage.id, missions);
				}
			}
		}
	}
	
	public void SetHardMissionProgress()
	{
		progressHardStages.Clear();
		progressHardMissions.Clear();
		
		List<StageData> hardStages = stageInfo.stages[2].stageList;
		int found = 0;
		
		foreach (StageData stage in stageInfo.stages[0].stageList)
		{
			if (stage.enabled == false) continue;
			
			int missionCount = stage.missionList.Count;
			int lastIndex = missionCount - 1;
			
			if (missionCount < 1)
				continue;
			
			if (IsClearMission(playerMissions, stage.missionList[lastIndex]) == false)
				break;
			
			if (hardStages.Count < found + 1)
				break;
			
			StageData hardStage = hardStages[found];
			
			if (hardStage.enabled == false) continue;
			
			if (progressHardStages.ContainsKey(hardStage.id) == false)
			{
				int hardMissionCount = hardStage.missionList.Count;
				int hardMissionLastIndex = hardMissionCount - 1;
				
				if (hardMissionCount < 1)
					continue;
				
				uint hardMissionId = hardStage.missionList[hardMissionLastIndex];
				
				if (IsClearMission(playerMissions, hardMissionId) == false)
				{
					progressHardStages.Add(hardStage.id, false);
					break;
				}
				progressHardStages.Add(hardStage.id, true);
			}
			found++;
		}
		
		foreach (KeyValuePair<int, bool> stagePair in progressHardStages)
		{
			StageData stage = GetStageData(GameConfig.StageCategory.Hard, stagePair.Key);
			if (stage != null)
			{
				Dictionary<int, bool> missions = new Dictionary<int, bool>();
				
				foreach (uint missionId in stage.missionList)
				{
					if (IsClearMission(playerMissions, missionId) == false)
					{
						if (missions.ContainsKey((int)missionId) == false)
						{
							missions.Add((int)missionId, false);
							
							if (progressHardMissions.ContainsKey(stage.id) == false)
							{
								progressHardMissions.Add(stage.id, missions);
								userInfo.AddNewMission(missionId);
							}
							break;
						}
					}
					else
					{
						if (missions.ContainsKey((int)missionId) == false)
						{
							missions.Add((int)missionId, true);
						}
						else
						{
							missions[(int)missionId] = true;
						}
					}
				}
				
				if (progressHardMissions.ContainsKey(stage.id) == false)
				{
					progressHardMissions.Add(stage.id, missions);
				}
			}
		}
	}
	
	public void SetEventMissionProgress()
	{
		progressEventStages.Clear();
		progressEventMissions.Clear();
		
		foreach (StageData stage in stageInfo.stages[1].stageList)
		{
			if (stage.enabled == false) continue;
			
			int missionCount = stage.missionList.Count;
			
			if (missionCount < 0)
				continue;
			
			if (progressEventStages.ContainsKey(stage.id) == false)
			    progressEventStages.Add(stage.id, false);
			
			int completeCount = 0;
			foreach (uint missionId in stage.missionList)
			{
				if (IsNewMission(playerMissions, missionId))
				{
					userInfo.AddNewMission(missionId);
				}
				else if (IsClearMission(playerMissions[missionId]))
				{
					completeCount++;	
				}
			}
			
			if (completeCount == missionCount)
			{
				progressEventStages[stage.id] = true;
			}
		}
		
		foreach (KeyValuePair<int, bool> stagePair in progressEventStages)
		{
			StageData stage = GetStageData(GameConfig.StageCategory.Event, stagePair.Key);
			if (stage != null)
			{
				Dictionary<int, bool> missions = new Dictionary<int, bool>();
				
				foreach (uint missionId in stage.missionList)
				{
					if (missions.ContainsKey((int)missionId) == false)
					{
						missions.Add((int)missionId, IsClearMission(playerMissions, missionId));
					}
				}
				
				if (progressEventMissions.ContainsKey(stage.id) == false)
				{
					progressEventMissions.Add(stage.id, missions);
				}
			}
		}
	}

	public void DeleteMissionSaveData()
	{
		if (userInfo != null)
		{
			userInfo.hash = string.Empty;
			userInfo.rejoinCount = 0;
			userInfo.dropUnitsData.Clear();
			userInfo.dropGemsData.Clear();
		}
	}

	public void SetMissionStoryMode(uint _missionId, GameConfig.StoryMode _mode, Action _StoryStart, Action _StoryCancel)
	{
		MissionInfo missionInfo = GetMissionInfo(_missionId);
		if (missionInfo != null)
		{
			switch (_mode)
			{
				case GameConfig.StoryMode.Prologue:
					{
						if (0 < missionInfo.prologueEventId)
							missionStoryData = new MissionStoryData(_missionId, (int)_mode, (uint)missionInfo.prologueEventId);
						else
						{
							_StoryCancel();
							return;
						}
					}
					break;
				case GameConfig.StoryMode.Epilogue:
					{
						if (0 < missionInfo.epilogueEventId)
							missionStoryData = new MissionStoryData(_missionId, (int)_mode, (uint)missionInfo.epilogueEventId);
						else
						{
							_StoryCancel();
							return;
						}
					}
					break;
				case GameConfig.StoryMode.Talk:
					{
						if (0 < missionInfo.talkEventId)
							missionStoryData = new MissionStoryData(_missionId, (int)_mode, (uint)missionInfo.talkEventId);
						else
						{
							_StoryCancel();
							return;
						}
					}
					break;
			}
			_StoryStart();
		}
	}

	public Dictionary<int, List<Unit>> getBattleDropUnitDatas
	{
		get
		{
			Dictionary<int,List<Unit>> backDatas = new Dictionary<int, List<Unit>>();
			
			for(int i = 1;i <= 4;i++)
			{
				if(!backDatas.ContainsKey(i))
				{
					backDatas.Add(i,new List<Unit>());
				}
			}

			if((userInfo != null) && (userInfo.dropUnitsData != null))
			{
                foreach (Net.DropUnitData cData in userInfo.dropUnitsData)
				{
					foreach(uint uID in cData.enemy)
					{
						Unit cUnit = GetUnit(uID);
						
						if((cUnit != null) && (cUnit.id > 0))
						{
							int nRank = 0;
							
							if(cUnit.rare >= 4)
							{
								nRank = 4;
							}
							else
							{
								nRank = (int)cUnit.rare;
							}

							if(backDatas.ContainsKey(nRank))
							{
								if(backDatas[nRank] == null)
								{
									backDatas[nRank] = new List<Unit>();
								}
							}
							else
							{
								backDatas.Add(nRank,new List<Unit>());
							}

							backDatas[nRank].Add(cUnit);
						}
					}
				}
			}

			return backDatas;
		}
	}

	public List<FriendData> getFirstMeetingPlayerList
	{
		get
		{
			List<FriendData> cResultList = new List<FriendData>();

			if(GetMissionPlayMode() == MissionPlayMode.Solo)
			{
				cResultList.Add(userInfo.friendData);
			}
			else
			{
				foreach(FriendData cData in getMultiPlayerList)
				{
					cResultList.Add(cData);
				}
			}

			return cResultList;
		}
	}

	public void ResetMultiPlayerListData()
	{
		multi_player_list = new MultiPlayerListData();
	}

	public List<FriendData> getMultiPlayerList
	{
		get
		{
			List<FriendData> cResultList = new List<FriendData>();

			switch (GetMissionPlayMode())
			{
			    case MissionPlayMode.MultiHost:
				    if (multi_player_list.multi_guest != null && multi_player_list.multi_guest.Count > 0)
				    {
					    foreach (var guest in multi_player_list.multi_guest.Values)
					    {
						    cResultList.Add(new FriendData(guest));
					    }
				    }
				break;
			    case MissionPlayMode.MultiGuest:
				    if (multi_player_list.multi_host != null)
				    {
					    cResultList.Add(new FriendData(multi_player_list.multi_host));
				    }
				    if (multi_player_list.multi_guest != null && multi_player_list.multi_guest.Count > 0)
				    {
					    foreach (var guest in multi_player_list.multi_guest.Values)
					    {
						    if (guest.player_id != getPlayerId)
						    {
							    cResultList.Add(new FriendData(guest));
						    }
					    }
				    }
				break;
			default:
				return cResultList;
			}
			return cResultList;
		}
	}

	public string SerializeMultiJoinGuestData
	{
		get
		{
			MultiJoinPlayerData playerData = new MultiJoinPlayerData();
			playerData.player_id = getPlayerId;
            playerData.player_name = getPlayerName;
            playerData.player_rank = getPlayerRank;

            List<CharaData> byCurrentTeamData = new List<CharaData>();
            
            var charaDatas = getCurrentTeamCharaDatas;

            for (int i = 0; i < 2; i++)
            {
                if (charaDatas.Length < i + 1)
                {
                    byCurrentTeamData.Add(new CharaData());
                }
                else
                {
                    byCurrentTeamData.Add(charaDatas[i]);
                }
            }

            playerData.u_chara_multi = byCurrentTeamData;
			return StringUtil.Serialize(playerData, false);
		}
	}
	
	public void InitializeMultiPlayerList()
	{
		if (GetMissionPlayMode() != MissionPlayMode.MultiHost)
			return;
		
		multi_player_list.Initialize();
		
		MultiJoinPlayerData hostData = new MultiJoinPlayerData();
		hostData.player_id = getPlayerId;
		hostData.player_name = getPlayerName;
        hostData.player_rank = getPlayerRank;
		hostData.u_chara_multi = new List<CharaData>(getCurrentTeamCharaDatas);

		multi_player_list.multi_host = hostData;
	}

	public void AddMultiGuestData(string _guestDataJson)
	{
		MultiJoinPlayerData guestData = StringUtil.Deserialize<MultiJoinPlayerData>(_guestDataJson, false);
		AddMultiGuestData(guestData);
	}

	public void AddMultiGuestData(MultiJoinPlayerData _guestData)
	{
		if (_guestData == null) return;
		if (_guestData.player_id < 1) return;
        if (multi_player_list.multi_guest.ContainsKey(_guestData.player_id.ToString()))
			return;

		var multi_guest_data_list = new Dictionary<string, MultiJoinPlayerData>();

		foreach (var multi_guest_data in multi_player_list.multi_guest.Values)
		{
			multi_guest_data_list.Add(multi_guest_data.player_id.ToString(), multi_guest_data);
		}
		multi_guest_data_list.Add(_guestData.player_id.ToString(), _guestData);
		multi_player_list.multi_guest = multi_guest_data_list;
	}

	public void RemoveMultiGuestData(string _guestID)
	{
		if (!multi_player_list.multi_guest.ContainsKey(_guestID))
			return;
		multi_player_list.multi_guest.Remove(_guestID);
	}

	public void RemoveMultiGuestData(MultiJoinPlayerData _guestData)
	{
		if (_guestData == null) return;
		if (_guestData.player_id < 1) return;
		if (!multi_player_list.multi_guest.ContainsKey(_guestData.player_id.ToString()))
			return;
		multi_player_list.multi_guest.Remove(_guestData.player_id.ToString());
	}

	public string SerializeMultiPlayerList()
	{
		if (multi_player_list == null)
			return null;
		return StringUtil.Serialize(multi_player_list, false);
	}

	public MultiPlayerListData DeserializeMultiPlayerList(string _multi_player_list_json)
	{
		if (string.IsNullOrEmpty(_multi_player_list_json))
			return null;
		return StringUtil.Deserialize<MultiPlayerListData>(_multi_player_list_json, false);
	}

	public List<CharaData> getMultiTeamCharaData
	{
		get
		{
			var result = new List<CharaData>();

			if (multi_player_list == null)
				return new List<CharaData>();

			if (multi_player_list.multi_host == null)
				return new List<CharaData>();

			switch (multi_player_list.multi_guest.Count)
			{
				case 0:
					{
						for (int pos = 0; pos < 6; pos++)
						{
							// host
							if (pos < 2)
							{
								if (multi_player_list.multi_host.u_chara_multi.Count < pos + 1)
									return result;
								result.Add(multi_player_list.multi_host.u_chara_multi[pos]);
							}
								// empty
							else
							{
								result.Add(new CharaData());
							}
						}
					}
					break;
				case 1:
				case 2:
					{
						for (int pos = 0; pos < 7; pos++)
						{
							// host
							if (pos < 2)
							{
								if (multi_player_list.multi_host.u_chara_multi.Count < pos + 1)
									return result;
								result.Add(multi_player_list.multi_host.u_chara_multi[pos]);
							}
							// guest
							else if (pos < 4)
							{
								foreach (var guest_data in multi_player_list.multi_guest.Values)
								{
									if (guest_data == null)
										continue;
									if (guest_data.u_chara_multi.Count < 2)
										return result;
									foreach (var chara_data in guest_data.u_chara_multi)
									{
										result.Add(chara_data);
										pos++;
									}
								}
							}
							// host
							else
							{
								if (multi_player_list.multi_host.u_chara_multi.Count < 4)
									return result;
								result.Add(multi_player_list.multi_host.u_chara_multi[pos - 3]);
							}
						}
					}
					break;
			}
			return result;
		}
	}

	public string getHostPlayerName
	{
		get
		{
			if (multi_player_list.multi_host == null)
				return "-";
            return multi_player_list.multi_host.player_name;
		}
	}

	public List<string> getMultiPlayerNameList
	{
		get
		{
			List<string> results = new List<string>();
			results.Add(getHostPlayerName);
			foreach (var guest in multi_player_list.multi_guest.Values)
			{
				if(guest == null)
					return results;
				results.Add(guest.player_name);
			}

			switch (results.Count)
			{
				case 1:
					results.Add("-");
					results.Add("-");
					break;
				case 2:
					results.Add("-");
					break;
				case 3:break;
			}
			return results;
		}
	}

	public List<TutorialData> getCurrentTutorialList
	{
		get
		{
			return currentTutorialList;
		}
	}

	public void LoadCurrentTutorialList()
	{
		currentTutorialList = rm.GetTutorialDataList(getPlayerTutorialProgress);
	}

	public bool isTutorialOpen
	{
		get
		{
			if(SingleObject<TutorialManager>.isInstance)
			{
				TutorialData cData = SingleObject<SceneManager>.instance.getNowPlayTutorialData;
				
				if(cData != null)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// 멀티 또는 편하기 선택 번호
	/// </summary>
	public ulong selectPlayerId { get; set; }

	private void ClearPlayerExternalData()
	{
		mailText = string.Empty;
		tutorialIndex = 0;
		selectPlayerId = 0;
		getPresentBoxData = null;
		allPresentBoxListData = null;
		currentTutorialList = new List<TutorialData>();
	}

    #region 튜토리얼 인덱스

	/// <summary>
	/// 로컬 튜토리얼 인덱스 증가
	/// </summary>
	/// <returns></returns>
	public int NextLocalTutorial()
	{
		tutorialIndex++;
		return tutorialIndex;
	}

	/// <summary>
	/// 로컬 튜토리얼 확인 
	/// </summary>
	/// <param name="_progressIndex">입력 인덱스</param>
	public void UpdateLocalTutorial(int _progressIndex)
	{
		tutorialIndex = _progressIndex;
	}

    #endregion

	#region 튜토리얼 처리

	public bool isNowTutorialPlay
	{
		get
		{
			if(userInfo != null && userInfo.playerData != null)
			{
				return (SingleObject<SceneManager>.instance.getNowPlayTutorialData != null);
			}

			return false;
		}
	}

	public int getPlayerTutorialProgress
	{
		get
		{
			if(userInfo != null && userInfo.playerData != null)
			{
				return userInfo.playerData.tutorial_id;
			}

			return 0;
		}
	}

	/// <summary>
	/// 진행한 튜토리얼 확인 통신 이외 절대 호출금지
	/// </summary>
	/// <param name="_tutorial_id">입력 아이디</param>
	public void SetPlayerTutorialProgress(int _tutorial_id)
	{
		if(userInfo != null && userInfo.playerData != null)
		{
			userInfo.playerData.tutorial_id = _tutorial_id;
			UpdateLocalTutorial(0);
		}
	}

	#endregion

	#region 국가별 결제 처리 관련

	public RegionAssetData getPlayerRegionData
	{
		get
		{
			if(userInfo != null)
			{
				return rm.GetRegionAssetData((GameConfig.RegionList)userInfo.region_code);
			}

			return null;
		}
	}

	#endregion

	#region 캐릭터 처리

	public bool isNextDay
	{
		get
		{
			if(userInfo != null && userInfo.lastAccessDay > 0)
			{
				return (userInfo.lastAccessDay != DateTime.Now.Day);
			}

			return false;
		}
	}

	#endregion

	#region 편하기 처리

	public bool IsExsistFriendData(ulong _playerId)
	{
		if(nm.friendListData != null && nm.friendListData.friend_list != null)
		{
			if(nm.friendListData.friend_list.ContainsKey(_playerId.ToString()))
			{
				return true;
			}
		}
		else
		{
		}

		return false;
	}

	public FriendData GetFriendData(ulong _playerId)
	{
		if(nm.friendListData != null && nm.friendListData.friend_list != null)
		{
			if(nm.friendListData.friend_list.ContainsKey(_playerId.ToString()))
			{
				return nm.friendListData.friend_list[_playerId.ToString()];
			}
		}
		else
		{
		}

		return new FriendData();
	}

	public void SetFriendData(FriendData _friendData)
	{
		if(nm.friendListData != null && nm.friendListData.friend_list != null)
		{
			if(nm.friendListData.friend_list.ContainsKey(_friendData.player_id.ToString()))
			{
				nm.friendListData.friend_list[_friendData.player_id.ToString()] = _friendData;
			}
			else
			{
				nm.friendListData.friend_list.Add(_friendData.player_id.ToString(),_friendData);
			}
		}
	}

	public bool IsExsistRequestFriendData(ulong _playerId)
	{
		if(nm.requestListData != null && nm.requestListData.request_list != null)
		{
			if(nm.requestListData.request_list.ContainsKey(_playerId.ToString()))
			{
				return true;
			}
		}
		else
		{
		}
		
		return false;
	}
	
	public FriendData GetRequestFriendData(ulong _playerId)
	{
		if(nm.requestListData != null && nm.requestListData.request_list != null)
		{
			if(nm.requestListData.request_list.ContainsKey(_playerId.ToString()))
			{
				return nm.requestListData.request_list[_playerId.ToString()];
			}
		}
		else
		{
		}
		
		return new FriendData();
	}

	public List<ulong> getRequestFriendIdList
	{
		get
		{
			List<ulong> cResultList = new List<ulong>();

			if(nm.requestListData != null && nm.requestListData.request_list != null)
			{
				foreach(FriendData cData in nm.requestListData.request_list.Values)
				{
					if(!cResultList.Contains(cData.player_id))
					{
						cResultList.Add(cData.player_id);
					}
				}
			}
			else
			{
			}

			return cResultList;
		}
	}

	public bool IsExsistAcceptFriendData(ulong _playerId)
	{
		if(nm.acceptListData != null && nm.acceptListData.accept_list != null)
		{
			if(nm.acceptListData.accept_list.ContainsKey(_playerId.ToString()))
			{
				return true;
			}
		}
		else
		{
		}
		
		return false;
	}
	
	public FriendData GetAcceptFriendData(ulong _playerId)
	{
		if(nm.acceptListData != null && nm.acceptListData.accept_list != null)
		{
			if(nm.acceptListData.accept_list.ContainsKey(_playerId.ToString()))
			{
				return nm.acceptListData.accept_list[_playerId.ToString()];
			}
		}
		else
		{
		}
		
		return new FriendData();
	}

	public List<ulong> getAcceptFriendIdList
	{
		get
		{
			List<ulong> cResultList = new List<ulong>();
			
			if(nm.acceptListData != null && nm.acceptListData.accept_list != null)
			{
				foreach(FriendData cData in nm.acceptListData.accept_list.Values)
				{
					if(!cResultList.Contains(cData.player_id))
					{
						cResultList.Add(cData.player_id);
					}
				}
			}
			else
			{
			}

			return cResultList;
		}
	}

	#endregion

	#region 프렌드 메일

	public PlayerData GetMailData(ulong _playerId)
	{
		if(nm.mailListData != null && nm.mailListData.player_list != null)
		{
			if(nm.mailListData.player_list.ContainsKey(_playerId.ToString()))
			{
				return nm.mailListData.player_list[_playerId.ToString()];
			}
		}
		else
		{
		}

		return new PlayerData();
	}
			
	public int getIncomingmailCount
	{
		get
		{
			if(nm.mailListData != null)
			{
				return nm.mailListData.u_mail.Count;
			}

			return 0;
		}
	}

	#endregion

	#region Player Data Hanle
	//------------------------------------------------------------------------------------------
	//	유저 정보 가져오기
	//------------------------------------------------------------------------------------------

	/// <summary>
	/// 플레이어 나이
	/// </summary>
	public int getPlayerAge
	{
		get
		{
			try
			{
				if(string.IsNullOrEmpty(getPlayerBirthday))
				{
					return 0;
				}

				DateTime cNowTime = DateTime.Now;
				DateTime cBirthTime = DateTime.Parse(getPlayerBirthday);
				
				int nAge = cNowTime.Year - cBirthTime.Year;
				
				if (cNowTime.Month < cBirthTime.Month || (cNowTime.Month == cBirthTime.Month && cNowTime.Day < cBirthTime.Day))
				{
					nAge--;
				}

				return nAge;
			}
			catch(Exception ex)
			{
#if DEV_LOG || UNITY_EDITOR
				Debug.LogException(ex);
#endif
			}

			return 0;
		}
	}

	/// <summary>
	/// 플레이어 생년월일
	/// </summary>
	public string getPlayerBirthday
	{
		get
		{
			if(userInfo != null && userInfo.playerData != null)
			{
				return userInfo.birthDay;
			}
			
			return string.Empty;
		}
	}

    #endregion

    #region ExternalManager

    public float setBgmVolume
	{
		set
		{
			try
			{
				if(userInfo != null)
				{
					userInfo.bgm = value;
				}
				else
				{
				}
			}
			catch(UnityException ex)
			{

			}
		}
	}

	public float getBgmVolume
	{
		get
		{
			try
			{
				if(userInfo != null)
				{
					return userInfo.bgm * 0.45f;
				}
				
				return 0.45f;
			}
			catch(UnityException ex)
			{
				
			}

			return 0.45f;
		}
	}

	public float setSEVolume
	{
		set
		{
			try
			{
				if(userInfo != null)
				{
					userInfo.se = value;
				}
				else
				{
				}
			}
			catch(UnityException ex)
			{
				
			}
		}
	}
	
	public float getSEVolume
	{
		get
		{
			try
			{
				if(userInfo != null)
				{
					return userInfo.se * 0.6f;
				}
				
				return 0.6f;
			}
			catch(UnityException ex)
			{
				
			}

			return 0.6f;
		}
	}

	public float setVoiceVolume
	{
		set
		{
			try
			{
				if(userInfo != null)
				{
					userInfo.voice = value;
				}
				else
				{
				}
			}
			catch(UnityException ex)
			{
				
			}
		}
	}
	
	public float getVoiceVolume
	{
		get
		{
			try
			{
				if(userInfo != null)
				{
					return userInfo.voice * 1f;
				}
				
				return 1f;
			}
			catch(UnityException ex)
			{
				
			}
			
			return 1f;
		}
	}

	#endregion

	#region 시스템 데이터

	/// <summary>
	/// 로컬 유저 정보 업데이트
	/// </summary>
	public void SaveAgeConfirm(DateTime _dateTime)
	{
		try
		{
			if(userInfo != null)
			{
				userInfo.birthDay = _dateTime.ToString();
				userInfo.Save(0);
			}
			else
			{
			}
		}
		catch(UnityException ex)
		{
			
		}
	}

	/// <summary>
	/// 최초 진행 확인
	/// </summary>
	public void SaveFirstDownload()
	{
		try
		{
			if(userInfo != null)
			{
				userInfo.isFirstDownload = true;
				userInfo.Save(0);
			}
			else
			{
			}
		}
		catch(UnityException ex)
		{
			
		}
	}

	public bool isFirstDwonload
	{
		get
		{
			try
			{
				if(userInfo != null)
				{
					return userInfo.isFirstDownload;
				}
				
				return false;
			}
			catch(UnityException ex)
			{
				
			}
			
			return false;
		}
	}

	#endregion

	#region 로그인 처리
	
	public uint getPlayerContinuityLogin
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.dateData != null)
				{
					return userInfo.dateData.login_continuity_count;
				}

				return 1;
			}
			catch(UnityException ex)
			{
				
			}

			return 1;
		}
	}

	/// <summary>
	/// 현재 플레이어가 보유가능한 아이템이 있는지 확인
	/// </summary>
	public bool isPlayerContinuityItem
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.dateData != null)
				{
					return userInfo.dateData.login_continuity_flag > 0;
				}

				return false;
			}
			catch(UnityException ex)
			{
				
			}

			return false;
		}
	}

	public uint getPlayerTotalLogin
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.dateData != null)
				{
					return userInfo.dateData.login_total_count;
				}

				return 1;
			}
			catch(UnityException ex)
			{
				
			}

			return 1;
		}
	}

	/// <summary>
	/// 현재 플레이어가 보유가능한 아이템이 있는지 확인
	/// </summary>
	public bool isPlayerTotalItem
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.dateData != null)
				{
					return userInfo.dateData.login_total_flag > 0;
				}
				
				return false;
			}
			catch(UnityException ex)
			{
				
			}
			
			return false;
		}
	}

	#endregion

	#region 기본 계정 관련

	/// <summary>
	/// 현재 랭크
	/// </summary>
	public uint getPlayerRank
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.player_rank;
				}
				
				return 1;
			}
			catch(UnityException ex)
			{
				
			}

			return 1;
		}
	}


	/// <summary>
	/// 현재 경험치
	/// </summary>
	public uint getPlayerExp
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.player_exp;
				}
				
				return 0;
			}
			catch(UnityException ex)
			{
				
			}
			
			return 0;
		}
	}

	public uint getPlayerCoin
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					if(userInfo.playerData.u_status.coin > 99999999u)
					{
						return 99999999u;
					}

					return userInfo.playerData.u_status.coin;
				}
				
				return 0;
			}
			catch(UnityException ex)
			{
				
			}

			return 0;
		}
	}

	public uint getPlayerFreeJewel
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					if(userInfo.playerData.u_status.stone_free > 99999999u)
					{
						return 99999999u;
					}

					return userInfo.playerData.u_status.stone_free;
				}

				return 0;
			}
			catch(UnityException ex)
			{
				
			}

			return 0;
		}
	}

	public uint getPlayerPurchaseJewel
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					if(userInfo.playerData.u_status.stone_purchase > 99999999u)
					{
						return 99999999u;
					}

					return userInfo.playerData.u_status.stone_purchase;
				}

				return 0;
			}
			catch(UnityException ex)
			{
				
			}

			return 0;
		}
	}

	public uint getPlayerJewel
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					if((userInfo.playerData.u_status.stone_free + userInfo.playerData.u_status.stone_purchase) > 99999999u)
					{
						return 99999999u;
					}

					return userInfo.playerData.u_status.stone_purchase + userInfo.playerData.u_status.stone_free;
				}

				return 0;
			}
			catch(UnityException ex)
			{
				
			}

			return 0;
		}
	}

	public uint staminaReoveryTime
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.stamina_recovery_time;
				}

				return 0;
			}
			catch(UnityException ex)
			{
				
			}

			return 0;
		}
	}

	public uint staminaNextRecoveryTime
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.stamina_next_recovery_time;
				}

				return 0;
			}
			catch(UnityException ex)
			{
				
			}

			return 0;
		}
		set
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					userInfo.playerData.u_status.stamina_next_recovery_time = value;
				}
				else
				{
				}
			}
			catch(UnityException ex)
			{
				
			}
		}
	}

	public uint getStamina
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.stamina + userInfo.playerData.u_status.stamina_over;
				}
				
				return 0;
			}
			catch(UnityException ex)
			{
				
			}

			return 0;
		}
	}
	
	public uint getMaxStamina
	{
		get
		{
			try
			{
				var cRankTableData = GetRankTable((int)getPlayerRank);

				return cRankTableData.stamina;
			}
			catch(UnityException ex)
			{
				
			}
			
			return 0;
		}
	}

	public void addStamina(uint _stamina)
	{
		try
		{
			if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
			{
				userInfo.playerData.u_status.stamina += _stamina;
			}
			else
			{
			}
		}
		catch(UnityException ex)
		{
			
		}
	}

	public uint getPvPStamina
	{
		get
		{
			try
			{
				if(userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.pvp_energy + userInfo.playerData.u_status.pvp_energy_over;
				}
				
				return 0;
			}
			catch(UnityException ex)
			{
				
			}
			
			return 0;
		}
	}

	#endregion
}
