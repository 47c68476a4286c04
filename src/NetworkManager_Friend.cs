/*
 * Sends debug-edit and friend requests to the server as JSON POSTs from the NetworkManager
 * singleton. Every method runs the same steps: call cm.ConnectOpen, build a request body, derive
 * headers from it with GetCommonRequestHeader, POST to syvalixURL plus an endpoint path, then
 * parse the reply into the shared resData field. IsRequestOK turns the parsed reply into a
 * ResponseType and is given a callback that reissues the same call with the same arguments; a
 * transport failure goes instead to cm.OpenNetwokError with an identical reissuing callback. On
 * success, debug methods that get back a ResPlayer store it in ed.userInfo.playerData and save it,
 * while friend methods cache the typed reply in a field and update the friend counters. The debug
 * methods invoke _success for every result except Auth; the friend methods invoke it only for
 * Success and ResourceError.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Posts _add_friend_point_list to the apidebug addsupportpassive endpoint. The reply is parsed
	/// only as Net.CommonData, so no local player state changes here and the caller just receives
	/// the parsed reply.
	/// </summary>
	public void AddSupportPassive( uint[] _add_friend_point_list, Action<Net.CommonData> _success )
	{
		// A UnityException raised while opening, building or posting ends the call with no further
		// action: neither _success nor a retry runs, so a caller waiting on the callback receives
		// nothing.
		try
		{
			// ConnectOpen runs at the start of every attempt, including the reissued ones from
			// both retry callbacks, because those callbacks re-enter the whole method.
			cm.ConnectOpen();
			AddSupportPassiveRequestBodyData reqdata = new AddSupportPassiveRequestBodyData( this,  _add_friend_point_list );
			// Headers are derived from the finished body, so the body must be fully constructed
			// before this call.
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/addsupportpassive.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						// resData is a field, not a local. Every handler in the class writes it,
						// and the value handed to _success below is the one this handler has just
						// parsed.
						resData = HttpConnect.JsonToObject<Net.CommonData>(successText);
						// The lambda reissues this exact call with the captured arguments.
						// IsRequestOK receives it so it can restart the request for this reply
						// without knowing the method's parameters.
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							AddSupportPassive( _add_friend_point_list, _success );
                        });
						switch( rc )
						{
						// Auth returns before _success, so the caller's callback is skipped for
						// that outcome and the caller hears nothing from this attempt.
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						// Every result other than Auth reaches this line, including NetworkError
						// and any ResponseType not listed in the switch. Callers of the debug
						// endpoints therefore have to inspect the reply themselves rather than
						// assume the edit succeeded.
						_success(resData);
					},
					(failedText) =>
					{
						// A failed POST never reaches IsRequestOK or _success. The network-error
						// prompt gets a callback that restarts the whole method, ConnectOpen
						// included, with the same arguments.
						cm.OpenNetwokError(() =>
						{
							AddSupportPassive( _add_friend_point_list, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Same flow as AddSupportPassive, but the body is constructed from this manager alone, so the
	/// only parameter is the callback; the reply is not applied to ed.userInfo.
	/// </summary>
	public void DelPlayer( Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			DelPlayerRequestBodyData reqdata = new DelPlayerRequestBodyData( this);
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/delplayer.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<Net.CommonData>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							DelPlayer( _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							DelPlayer( _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends a string-keyed map of character data and expects a full ResPlayer back, which replaces
	/// the locally saved player data on Success.
	/// </summary>
	public void ModChara( Dictionary<string, Net.CharaData> _mod_chara_list, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModCharaRequestBodyData reqdata = new ModCharaRequestBodyData( this,  _mod_chara_list );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modchara.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						// Parsing as ResPlayer here is what makes the (ResPlayer) cast in the
						// Success branch valid.
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModChara( _mod_chara_list, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							// Player data is overwritten only on Success, and Save persists it
							// before _success runs, so the callback already sees the updated
							// ed.userInfo.
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModChara( _mod_chara_list, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Mirrors ModChara for character book entries: the whole dictionary goes into the body, and
	/// the ResPlayer reply replaces the saved player data on Success.
	/// </summary>
	public void ModCharaBook( Dictionary<string, Net.CharaBookData> _add_mod_chara_book_list, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModCharaBookRequestBodyData reqdata = new ModCharaBookRequestBodyData( this,  _add_mod_chara_book_list );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modcharaBook.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModCharaBook( _add_mod_chara_book_list, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							// Same replace-then-save order as ModChara; ResourceError and
							// NetworkError leave the stored player data untouched.
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModCharaBook( _add_mod_chara_book_list, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends an item _type and _num pair unchanged into the body. The ResPlayer reply replaces the
	/// saved player data on Success.
	/// </summary>
	public void ModItem( UInt32 _type, UInt32 _num, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModItemRequestBodyData reqdata = new ModItemRequestBodyData( this,  _type, _num );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/moditem.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModItem( _type, _num, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModItem( _type, _num, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends both login counters in one request. Unlike most of the other debug edits, the reply is
	/// parsed only as Net.CommonData, so nothing in ed.userInfo is refreshed by this call.
	/// </summary>
	public void ModLoginCount( UInt32 _login_total_count, UInt32 _login_continuity_count, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModLoginCountRequestBodyData reqdata = new ModLoginCountRequestBodyData( this,  _login_total_count, _login_continuity_count );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modlogincount.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<Net.CommonData>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModLoginCount( _login_total_count, _login_continuity_count, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModLoginCount( _login_total_count, _login_continuity_count, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends a string-keyed map of mission data. On Success it pushes every returned mission's
	/// clear state into ed before storing the ResPlayer reply.
	/// </summary>
	public void ModMission( Dictionary<string, Net.MissionData> _add_mod_mission_list, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModMissionRequestBodyData reqdata = new ModMissionRequestBodyData( this,  _add_mod_mission_list );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modmission.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						// The reply must be a ResPlayer because the Success branch reads its
						// u_mission map.
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModMission( _add_mod_mission_list, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							// u_mission keys are strings, so only keys that parse as an unsigned
							// integer are applied. For example, key "105" updates mission 105,
							// while "x1" or "-3" fail TryParse and are skipped without error.
							UInt32 tmp = 0;
								foreach(var key in ((ResPlayer)resData).u_mission.Keys)
							{
								if(uint.TryParse(key, out tmp)== true)
								{
									// Each parsed mission's clear_flag goes to ed with a new empty
									// list, so the third argument carries nothing on this path.
									ed.UpdateMissionProgress(tmp,((ResPlayer)resData).u_mission[key].clear_flag, new List<uint>());
								}
							}
							// Stage data is applied once, after the loop has updated every
							// mission, and before playerData is replaced and saved.
							ed.ApplyAllStageData();
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModMission( _add_mod_mission_list, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends a single rank value. A ResPlayer reply replaces the saved player data on Success,
	/// following the same pattern as ModChara.
	/// </summary>
	public void ModPlayerRank( UInt32 _player_rank, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModPlayerRankRequestBodyData reqdata = new ModPlayerRankRequestBodyData( this,  _player_rank );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modplayerrank.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModPlayerRank( _player_rank, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModPlayerRank( _player_rank, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends the PvP energy value. The ResPlayer reply is stored and saved on Success only.
	/// </summary>
	public void ModPvPEnergy( UInt32 _pvp_energy, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModPvPEnergyRequestBodyData reqdata = new ModPvPEnergyRequestBodyData( this,  _pvp_energy );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modpvpenergy.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModPvPEnergy( _pvp_energy, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModPvPEnergy( _pvp_energy, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends a point value tied to _pvp_id. The two numbers pass into the body as given, and the
	/// ResPlayer reply is stored on Success.
	/// </summary>
	public void ModPvPPoint( UInt32 _pvp_id, UInt32 _pvp_point, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModPvPPointRequestBodyData reqdata = new ModPvPPointRequestBodyData( this,  _pvp_id, _pvp_point );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modpvppoint.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModPvPPoint( _pvp_id, _pvp_point, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModPvPPoint( _pvp_id, _pvp_point, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends win and lose counts for one _pvp_id in a single request. On Success the returned
	/// ResPlayer replaces and saves local player data.
	/// </summary>
	public void ModPvPWinLose( UInt32 _pvp_id, UInt32 _win_count, UInt32 _lose_count, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModPvPWinLoseRequestBodyData reqdata = new ModPvPWinLoseRequestBodyData( this,  _pvp_id, _win_count, _lose_count );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modpvpwinlose.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModPvPWinLose( _pvp_id, _win_count, _lose_count, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModPvPWinLose( _pvp_id, _win_count, _lose_count, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends the stamina value. The ResPlayer reply replaces the saved player data on Success.
	/// </summary>
	public void ModStamina( UInt32 _stamina, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModStaminaRequestBodyData reqdata = new ModStaminaRequestBodyData( this,  _stamina );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modstamina.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModStamina( _stamina, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModStamina( _stamina, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends _tutorial_id. On Success the returned ResPlayer is stored and saved before the
	/// caller's callback runs.
	/// </summary>
	public void ModTutorial( UInt32 _tutorial_id, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			ModTutorialRequestBodyData reqdata = new ModTutorialRequestBodyData( this,  _tutorial_id );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "apidebug/modtutorial.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResPlayer>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							ModTutorial( _tutorial_id, _success );
                        });
						switch( rc )
						{
						case ResponseType.Auth:
							return;
						case ResponseType.Success:
							ed.userInfo.playerData = (ResPlayer)resData;
							ed.userInfo.Save();
							break;
						case ResponseType.ResourceError:
						case ResponseType.NetworkError:
							break;
						}
						_success(resData);
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							ModTutorial( _tutorial_id, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}


public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// From here on, the friend endpoints use a different switch: only Success and ResourceError
	/// call _success. On Auth, NetworkError or any unlisted result, the caller's callback is not
	/// invoked for this attempt.
	/// </summary>
	public void Accept( UInt64 _partner_player_id, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			AcceptRequestBodyData reqdata = new AcceptRequestBodyData( this, _partner_player_id );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/accept.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResAccept>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							Accept( _partner_player_id, _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							// Counters are updated before _success so the callback reads the
							// server's new values.
							SetResAccept((ResAccept)resData);
							_success(resData);
							break;
						case ResponseType.ResourceError:
							// ResourceError still passes the parsed reply to the caller but skips
							// SetResAccept, leaving both counters unchanged.
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							Accept( _partner_player_id, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

	/// <summary>
	/// Copies both counters verbatim from the reply, replacing the local values rather than
	/// adjusting them.
	/// </summary>
	private void SetResAccept(ResAccept acceptData)
	{
		friend_new_count = acceptData.friend_new_count;
		friend_accept_count = acceptData.friend_accept_count;
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Fetches the pending accept list, caches it, and recomputes friend_accept_count from it on
	/// Success.
	/// </summary>
	public void AcceptList( Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			AcceptListRequestBodyData reqdata = new AcceptListRequestBodyData( this);
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/acceptlist.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResAcceptList>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							AcceptList( _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							// acceptListData keeps the last successful list. It is assigned only
							// on Success, so an older list survives a refresh that ends in
							// ResourceError.
							acceptListData = (ResAcceptList)resData;
							SetResAcceptList(acceptListData);
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							AcceptList( _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

	private void SetResAcceptList(ResAcceptList resData)
	{
		// The counter is recomputed from the list length: three entries give 3, and an empty list
		// gives 0. A collection Count is never negative, so the uint cast keeps its value.
		friend_accept_count = (uint)resData.accept_list.Count;
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// _cancel_type and the id array go straight into the body. The Success reply is kept in
	/// cancelData, and no counters change here.
	/// </summary>
	public void Cancel( UInt16 _cancel_type, UInt64[] _cancel_player_id_list, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			CancelRequestBodyData reqdata = new CancelRequestBodyData( this, _cancel_type, _cancel_player_id_list );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/cancel.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResCancel>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							Cancel( _cancel_type, _cancel_player_id_list, _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							cancelData = (ResCancel)resData;
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							Cancel( _cancel_type, _cancel_player_id_list, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	public void FriendDelete( UInt64 _partner_player_id, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			DeleteRequestBodyData reqdata = new DeleteRequestBodyData( this, _partner_player_id );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/delete.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResDelete>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							FriendDelete( _partner_player_id, _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							deleteData = (ResDelete)resData;
							// Only after the server confirms is the partner id dropped from the
							// locally saved new-friend record and saved. On ResourceError the
							// local record is left as is.
							ed.userInfo.DeleteNewFriend(_partner_player_id);
							ed.userInfo.Save();
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							FriendDelete( _partner_player_id, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends the whole id array in one request. On Success the server-reported counters replace the
	/// local ones through SetResDeny.
	/// </summary>
	public void Deny( UInt64[] _deny_player_id_list, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			DenyRequestBodyData reqdata = new DenyRequestBodyData( this, _deny_player_id_list );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/deny.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResDeny>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							Deny( _deny_player_id_list, _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							SetResDeny((ResDeny)resData);
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							Deny( _deny_player_id_list, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

	/// <summary>
	/// Same as SetResAccept: both counters are overwritten from the reply, so the server's figures
	/// always win over local values.
	/// </summary>
	private void SetResDeny(ResDeny denyData)
	{
		friend_new_count = denyData.friend_new_count;
		friend_accept_count = denyData.friend_accept_count;
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends _favorite_type with one partner id. The Success reply is cached in favoriteData, and
	/// counters and user info are not touched.
	/// </summary>
	public void FriendFavorite( UInt16 _favorite_type, UInt64 _partner_player_id, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			FavoriteRequestBodyData reqdata = new FavoriteRequestBodyData( this, _favorite_type, _partner_player_id );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/favorite.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResFavorite>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							FriendFavorite( _favorite_type, _partner_player_id, _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							favoriteData = (ResFavorite)resData;
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							FriendFavorite( _favorite_type, _partner_player_id, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	public void FriendList( Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			FriendListRequestBodyData reqdata = new FriendListRequestBodyData( this);
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/friendlist.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResFriendList>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							FriendList( _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							// friendListData is replaced only on Success, and SetResFriendList
							// runs after it so the cache is set before the counter changes.
							friendListData = (ResFriendList)resData;
							SetResFriendList(friendListData);
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							FriendList( _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

	private void SetResFriendList(ResFriendList resData)
	{
		// A successful fetch of the full friend list resets the new-friend counter to zero. The
		// list's contents are not read, so the counter is cleared even when the list is non-empty.
		friend_new_count = 0;
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	/// Sends a friend request to one partner id. The Success reply is cached in requestData, and no
	/// counter is updated here.
	/// </summary>
	public void Request( UInt64 _partner_player_id, Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			RequestRequestBodyData reqdata = new RequestRequestBodyData( this, _partner_player_id );
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/request.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResRequest>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							Request( _partner_player_id, _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							requestData = (ResRequest)resData;
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							Request( _partner_player_id, _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

}

public partial class NetworkManager : SingleObject<NetworkManager>
{
	public void RequestList( Action<Net.CommonData> _success )
	{
		try
		{
			cm.ConnectOpen();
			RequestListRequestBodyData reqdata = new RequestListRequestBodyData( this);
			Dictionary<string, string> dic = GetCommonRequestHeader(reqdata);
			hc.POST( syvalixURL + "api/friend/requestlist.json",
					 dic,
					 reqdata,
					(successText) =>
					{
						resData = HttpConnect.JsonToObject<ResRequestList>(successText);
						ResponseType rc = IsRequestOK(resData,() =>
                        {
							RequestList( _success );
                        });
						switch( rc )
						{
						case ResponseType.Success:
							requestListData = (ResRequestList)resData;
							// friend_request_count is refreshed from the cached list right after
							// it is stored, and both happen before _success runs.
							SetResRequestList(requestListData);
							_success(resData);
							break;
						case ResponseType.ResourceError:
							_success(resData);
							break;
						case ResponseType.NetworkError:
							break;
						}
					},
					(failedText) =>
					{
						cm.OpenNetwokError(() =>
						{
							RequestList( _success );
						}
						);
					}
			);
		}
		catch (UnityException )
		{
		}
	}

	private void SetResRequestList(ResRequestList resData)
	{
		// The counter mirrors the returned list length: four pending requests give 4, and an empty
		// list gives 0.
		friend_request_count = (uint)resData.request_list.Count;
	}

}
