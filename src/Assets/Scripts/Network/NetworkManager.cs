/*
 * Sends the game's mission, player, tutorial, PvP and store-purchase requests to the server and
 * folds the replies into client state. Each public request method builds a body object, derives
 * common headers from it, posts to a path under syvalixURL, parses the reply into the shared
 * resData field and lets IsRequestOK classify it. On Success a method caches the typed reply,
 * updates ed or ed.userInfo and then calls the caller's callback. A transport failure opens cm's
 * network error prompt, whose callback reissues the same call with the same arguments. StartSolo
 * and PvPStart zero the timestamps that the two CheckUpdate methods compare against, so the next
 * check asks for a fresh list.
 */
using System.Collections.Generic;
using Net;

public partial class NetworkManager : SingleObject<NetworkManager>
{
    //--- クエスト -------------------------------------------------------------

    public void StartMultiHost(uint _mission_id,
                            ushort[] _camp_mission_ids,
                            ulong[] _guest_player_id_list,
                            System.Action<Net.CommonData> _success,
                            System.Action<Net.CommonData> _failed)
    {
        // Starts a multiplayer mission as host with the mission id, campaign mission ids and guest
        // player ids. It is the only method here that takes a separate failure callback, which it
        // uses for ResourceError and GameDataUpdate replies.
        try
        {
            // 処理開始通知
            cm.ConnectOpen(null);

            // The body object receives this manager as well as the arguments.
            // GetCommonRequestHeader takes that body, so the headers can only be built after it.
            var postData = new StartMultiHostRequestBodyData(
                this,
                _mission_id,
                _camp_mission_ids,
                _guest_player_id_list);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(
                syvalixURL + "api/mission/startmultihost.json",
                headerDictionary,
                postData,
                // success
                (string successText) =>
                {
                    // Parses into the shared resData field, which every request in this class
                    // overwrites; the cast in the Success branch relies on this assignment having
                    // just run.
                    resData = HttpConnect.JsonToObject<ResStartMultiHost>(successText, true);

                    // IsRequestOK gets a callback and false. Here the callback loads a scene
                    // through sm instead of retrying, unlike most methods below, which pass a
                    // rerun of themselves.
                    switch (IsRequestOK(resData,
                        () =>
                        {
                            sm.LoadScene();
                        },
                        false))
                    {
                        // Copies the reply's status, hash and enemy sets into ed.userInfo and
                        // records the chosen multiplayer team as support characters. It then sets
                        // the battle mode and saves before telling the caller.
                        case ResponseType.Success:
                            // The cast holds because resData was parsed as ResStartMultiHost just
                            // above; the typed copy is kept in startMultiHostData.
                            startMultiHostData = (ResStartMultiHost)resData;

                            // プレイヤーlv、スタミナ情報更新
                            ed.userInfo.playerData.u_status = startMultiHostData.u_status;

                            // ユーザーハッシュ更新
                            ed.userInfo.hash = startMultiHostData.hash;

                            // ユーザー倒す敵確定
                            ed.userInfo.enemySets = startMultiHostData.enemy_sets;

                            // 選択したチーム構成
                            ed.userInfo.SetSupportCharas(ed.getMultiTeamCharaData);

                            // 獲得ユニット情報
                            if (startMultiHostData.drop_units != null)
                            {
                                // The array is copied into a new list. When the reply carries no
                                // drop units, the previous dropUnitsData is left in place rather
                                // than cleared.
                                ed.userInfo.dropUnitsData = new List<DropUnitData>(startMultiHostData.drop_units);
                            }

                            // Drop gems follow the same rule: a null array keeps whatever list was
                            // there before.
                            if (startMultiHostData.drop_gems != null)
                            {
                                ed.userInfo.dropGemsData = new List<Net.DropGemData>(startMultiHostData.drop_gems);
                            }

                            // 選択したミッションから取るのではなく、ボタンから行うので、ここで更新
                            ed.battleMode = GameConfig.BattleMode.Multi;

                            // Saving comes after every field above is set, so the saved state
                            // includes the new hash, enemies, drops and battle mode.
                            ed.userInfo.Save(0);

                            // The caller's callback runs last, after the save, so it sees
                            // ed.userInfo already updated.
                            _success(resData);
                            break;

                        // ResourceError and GameDataUpdate both go to the failure callback with
                        // the parsed reply.
                        case ResponseType.ResourceError:
                            _failed(resData);
                            break;

                        // NetworkError calls neither callback; any response type not listed also
                        // falls through without one.
                        case ResponseType.NetworkError:
                            break;

                        case ResponseType.GameDataUpdate:
                            _failed(resData);
                            break;
                    }
                },
                // failed
                (string failedText) =>
                {
                    // 接続
                    cm.OpenNetwokError(() =>
                    {
                        // The retry closure reuses the original arguments and both callbacks, so a
                        // retried start posts a request built from the same values.
                        StartMultiHost(_mission_id, _camp_mission_ids, _guest_player_id_list, _success, _failed);
                    });
                }
            );
        }
        catch (UnityEngine.UnityException unity_exception)
        {
        }
        return;
    }

    public void StartSolo(uint _mission_id,
                        ushort[] _camp_mission_ids,
                        ulong _support_player_id,
                        uint _support_chara_id,
                        uint _support_chara_level,
                        uint _support_skill_level,
                        uint _support_ability_count,
                        uint _support_luck,
                        uint _add_friend_point,
                        System.Action<CommonData> _success)
    {
        // Starts a solo mission with one support character, sending its player id, character id,
        // levels, ability count, luck and the friend points to add. There is no failure callback,
        // so error replies reach _success.
        try
        {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new StartSoloRequestBodyData(
                this,
                _mission_id,
                _camp_mission_ids,
                _support_player_id,
                _support_chara_id,
                _support_chara_level,
                _support_skill_level,
                _support_ability_count,
                _support_luck,
                _add_friend_point);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/mission/startsolo.json",
                headerDictionary,
                postData,
                // success
                (string successText) =>
                {
                    // Parsed as ResStartSolo into the shared resData field.
                    resData = HttpConnect.JsonToObject<ResStartSolo>(successText, true);

                    // As in StartMultiHost, the IsRequestOK callback loads a scene rather than
                    // retrying.
                    switch (IsRequestOK(resData,
                        () =>
                        {
                            sm.LoadScene();
                        },
                        false))
                    {
                        case ResponseType.Success:
                            // Zeroing the support-list timestamp makes the elapsed time in
                            // CheckUpdateSupportList equal the whole current time value, so the
                            // cached list counts as stale.
                            ResetUpdateSupportListTime();
                            // The cast holds because resData was just parsed as ResStartSolo.
                            startSoloData = (ResStartSolo)resData;

                            // プレイヤーlv、スタミナ情報更新
                            ed.userInfo.playerData.u_status = startSoloData.u_status;

                            // ユーザーハッシュ更新
                            ed.userInfo.hash = startSoloData.hash;

                            // ユーザー倒す敵確定
                            ed.userInfo.enemySets = startSoloData.enemy_sets;

                            // 選択したチーム構成
                            ed.userInfo.SetSupportCharas(_support_chara_id);

                            // 獲得ユニット情報
                            if (startSoloData.drop_units != null)
                            {
                                // A null drop array leaves the earlier drop list in place, as in
                                // StartMultiHost.
                                ed.userInfo.dropUnitsData = new List<DropUnitData>(startSoloData.drop_units);
                            }

                            if (startSoloData.drop_gems != null)
                            {
                                ed.userInfo.dropGemsData = new List<Net.DropGemData>(startSoloData.drop_gems);
                            }

                            // Unlike StartMultiHost, battleMode is not changed here before saving.
                            ed.userInfo.Save(0);

                            _success(resData);
                            break;

                        // A ResourceError reply is handed to the same success callback, so callers
                        // must inspect the response to tell it apart from success.
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        // NetworkError calls no callback.
                        case ResponseType.NetworkError:
                            break;
                    }
                },
                // failed
                (string failedText) =>
                {
                    // 接続
                    cm.OpenNetwokError(() =>
                    {
                        // The retry rebuilds the request from the captured arguments, including
                        // every support character detail.
                        StartSolo(_mission_id,
                            _camp_mission_ids,
                            _support_player_id,
                            _support_chara_id,
                            _support_chara_level,
                            _support_skill_level,
                            _support_ability_count,
                            _support_luck,
                            _add_friend_point,
                            _success);
                    });
                }
            );
        }
        catch (UnityEngine.UnityException unity_exception)
        {
        }
        return;
    }


    /// <summary>
    /// Zeroes the support-list timestamp. StartSolo calls it on success so that the cached list is
    /// treated as stale.
    /// </summary>
    private void ResetUpdateSupportListTime()
    {
        new_support_update_time = 0;
    }

    /// <summary>
    /// Records the moment the support list was last fetched. SupportList calls it on a successful
    /// reply.
    /// </summary>
    private void UpdateSupportListTime()
    {
        // The value comes from TimeUtil.GetNowTime, the same clock CheckUpdateSupportList reads,
        // so the two values can be compared.
        new_support_update_time = TimeUtil.GetNowTime();
    }

    /// <summary>
    /// Tells callers whether to fetch the support list again. It answers yes when nothing is
    /// cached, when the cached list has fewer than five entries, or when more than
    /// MinSupportUpdateTime has passed since the last fetch.
    /// </summary>
    public bool CheckUpdateSupportList()
    {
        if (supportListData == null)
        {
            // With nothing cached, a fetch is always needed.
            return true;
        }

        // Fewer than five cached supports forces a refresh whatever the time.
        if (supportListData.support_list.Count < 5)
        {
            return true;
        }

        var cur_time = TimeUtil.GetNowTime();
        // Example: a last fetch at 1000 and a current time of 1061 give 61. With
        // MinSupportUpdateTime at 60 that exceeds the limit and a refresh is due; an elapsed value
        // exactly equal to the limit does not trigger one.
        var sub_time = cur_time - new_support_update_time;
        if(sub_time > MinSupportUpdateTime)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fetches the support list. On Success it stamps the fetch time before caching the reply.
    /// </summary>
    public void SupportList(System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new SupportListRequestBodyData(this);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/mission/supportlist.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    // Parsed as ResSupportList into resData.
                    resData = HttpConnect.JsonToObject<ResSupportList>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            // Here IsRequestOK's callback reruns this same request with the same
                            // callback.
                            SupportList(_success);
                        },
                        false)) {
                        case ResponseType.Success:

                            // This stamp keeps CheckUpdateSupportList returning false until the
                            // interval passes, provided the cached list holds at least five
                            // entries.
                            UpdateSupportListTime();

                            // supportListData is the cache that CheckUpdateSupportList reads; each
                            // success replaces it whole.
                            supportListData = (ResSupportList)resData;

                            _success(resData);
                            break;

                        // ResourceError also reaches _success, with supportListData and the
                        // timestamp left unchanged.
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        // The network error prompt retries with the same callback.
                        SupportList(_success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    //--- プレイヤー情報 -------------------------------------------------------

    public void Name(string _playerName, System.Action<CommonData> _success)
    {
        // Sends a new player name. The reply is parsed only as CommonData and nothing is cached,
        // so the callback is the only consumer of the result.
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new NameRequestBodyData(this, _playerName);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/player/name.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<CommonData>(successText, true);

                    // IsRequestOK's callback reissues the rename with the same name and callback.
                    switch (IsRequestOK(resData,
                        () => {
                            Name(_playerName, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            _success(resData);
                            break;

                        // ResourceError is delivered through _success, just like Success.
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        Name(_playerName, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    public void Regist(string _playerName, System.Action<CommonData> _success)
    {
        // Registers the player under the given name with the same flow as Name: nothing is cached,
        // and both IsRequestOK and the network error prompt can retry.
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new RegistRequestBodyData(this, _playerName);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/player/regist.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<CommonData>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            Regist(_playerName, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        Regist(_playerName, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    //--- チュートリアル -------------------------------------------------------

    public void Tutorial(uint _tutorial_id, System.Action<CommonData> _success)
    {
        // Reports a tutorial id to the server. The reply is not stored and goes straight to the
        // callback.
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new TutorialRequestBodyData(this, _tutorial_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/player/tutorial.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<CommonData>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            Tutorial(_tutorial_id, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        Tutorial(_tutorial_id, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    //--- PvP ------------------------------------------------------------

    private void ResetUpdatePvPOpponentListTime()
    {
        // Makes CheckUpdatePvPOpponentList treat the cached opponent list as stale; PvPStart calls
        // this on success.
        new_pvp_update_time = 0;
    }

    private void UpdatePvPOpponentListTime()
    {
        // OpponentList stamps this on a successful reply.
        new_pvp_update_time = TimeUtil.GetNowTime();
    }

    /// <summary>
    /// Applies the same rule as CheckUpdateSupportList, with a minimum of three cached opponents
    /// and MinPvPUpdateTime as the interval.
    /// </summary>
    public bool CheckUpdatePvPOpponentList()
    {
        if (opponentListData == null)
        {
            return true;
        }

        // Fewer than three cached opponents forces a refresh.
        if (opponentListData.opponent_list.Count < 3)
        {
            return true;
        }

        var cur_time = TimeUtil.GetNowTime();
        // After ResetUpdatePvPOpponentListTime the subtraction yields the raw current time, so the
        // check passes for any current time above MinPvPUpdateTime.
        var sub_time = cur_time - new_pvp_update_time;
        if (sub_time > MinPvPUpdateTime)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fetches PvP opponents. On Success it stamps the time, caches the list, stores the ranking
    /// from the same reply into userInfo and saves before calling back.
    /// </summary>
    public void OpponentList(System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new OpponentListRequestBodyData(this);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/opponentlist.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResOpponentList>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            OpponentList(_success);
                        },
                        false)) {
                        case ResponseType.Success:
                            // The timestamp is set before the cache is replaced, as in
                            // SupportList.
                            UpdatePvPOpponentListTime();
                            opponentListData = (ResOpponentList)resData;

                            // The reply's ranking is written to userInfo and saved, so fetching
                            // opponents also refreshes the stored rank.
                            ed.userInfo.SavePvPRanking(opponentListData.ranking);

                            ed.userInfo.Save(0);

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        OpponentList(_success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Starts a PvP match against one opponent. IsRequestOK gets an empty callback here, so that
    /// path never reruns the request, though the network error prompt still does.
    /// </summary>
    public void PvPStart(uint _pvp_id, ulong _opponent_player_id, uint[] _camp_pvp_ids, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new PvPStartRequestBodyData(
                this,
                _pvp_id,
                _opponent_player_id,
                _camp_pvp_ids);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/start.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResPvPStart>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                        },
                        false)) {
                        case ResponseType.Success:
                            // The opponent list is marked stale once a match starts, so the next
                            // check fetches a new one.
                            ResetUpdatePvPOpponentListTime();
                            pvpStartData = (ResPvPStart)resData;

                            // The reply's u_status goes to ed.UpdatePvPStaminaData, rather than
                            // into playerData as the mission starts do.
                            ed.UpdatePvPStaminaData(pvpStartData.u_status);

                            ed.missionId = 1;

                            _success(resData);
                            break;
                                                
                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        PvPStart(_pvp_id, _opponent_player_id, _camp_pvp_ids, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Fetches the rankings around the player for one PvP id. The reply is parsed as
    /// ResRankingTotal and cached in rankingTotalData, the same field RankingTotal fills, so that
    /// field holds whichever of the two replied last.
    /// </summary>
    public void RankingAround(uint _pvp_id, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new RankingAroundRequestBodyData(this, _pvp_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/rankingaround.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResRankingTotal>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            RankingAround(_pvp_id, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            // Success only caches the reply; the callback is made below for every
                            // case.
                            rankingTotalData = (ResRankingTotal)resData;
                            break;

                        case ResponseType.ResourceError:
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }
                    // Because this call sits after the switch, it fires for every response type,
                    // including NetworkError and any unlisted one. Callers receive resData even
                    // when nothing was cached.
                    _success(resData);

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        RankingAround(_pvp_id, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Fetches the friend ranking for a PvP id and caches it in rankingFriendData on Success.
    /// </summary>
    public void RankingFriend(uint _pvp_id, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new RankingFriendRequestBodyData(this, _pvp_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/rankingfriend.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResRankingFriend>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            RankingFriend(_pvp_id, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            rankingFriendData = (ResRankingFriend)resData;

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        RankingFriend(_pvp_id, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Fetches the ranking log for one PvP id into rankingLogData.
    /// </summary>
    public void RankingLog(uint _pvp_id, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new RankingLogRequestBodyData(this, _pvp_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/rankinglog.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResRankingLog>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            RankingLog(_pvp_id, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            rankingLogData = (ResRankingLog)resData;

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        RankingLog(_pvp_id, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Fetches the list of ranking logs, which takes no id, and caches it in rankingLogListData.
    /// </summary>
    public void RankingLogList(System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new RankingLogListRequestBodyData(this);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/rankingloglist.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResRankingLogList>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            RankingLogList(_success);
                        },
                        false)) {
                        case ResponseType.Success:
                            rankingLogListData = (ResRankingLogList)resData;

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        RankingLogList(_success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Fetches the player's own ranking. Besides caching it, Success writes the ranking into
    /// userInfo and saves, as OpponentList does.
    /// </summary>
    public void RankingSelf(uint _pvp_id, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new RankingSelfRequestBodyData(this, _pvp_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/rankingself.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResRankingSelf>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            RankingSelf(_pvp_id, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            rankingSelfData = (ResRankingSelf)resData;

                            ed.userInfo.SavePvPRanking(rankingSelfData.ranking);

                            ed.userInfo.Save(0);

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        RankingSelf(_pvp_id, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Fetches the total ranking for a PvP id into rankingTotalData, the field RankingAround also
    /// writes.
    /// </summary>
    public void RankingTotal(uint _pvp_id, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new RankingTotalRequestBodyData(this, _pvp_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/rankingtotal.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResRankingTotal>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            RankingTotal(_pvp_id, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            rankingTotalData = (ResRankingTotal)resData;

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        RankingTotal(_pvp_id, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Reports a PvP match outcome with the match hash and the win/lose value. It then builds
    /// ed.pvpResultData from the reply and the current team.
    /// </summary>
    public void Result(string _hash, uint _win_lose, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new PvPResultRequestBodyData(this, _hash, _win_lose);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/pvp/result.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    // Parsed as ResPvPResult; IsRequestOK's callback reposts the same hash and
                    // outcome.
                    resData = HttpConnect.JsonToObject<ResPvPResult>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            Result(_hash, _win_lose, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            pvpResultData = (ResPvPResult)resData;

                            // box_hash and box_count are taken from the reply first, through a
                            // helper of the same shape as the two verify helpers.
                            SetResPvPResult(pvpResultData);

                            // The reply's ranking is cast to int for UpdatePvPPlayerData.
                            ed.UpdatePvPPlayerData(pvpResultData.u_pvp, (int)pvpResultData.ranking);

                            // u_pvp is keyed by the PvP id as a string, so the open id is
                            // converted once for the lookup below; for id 3 the key is "3".
                            var now_pvp_id = ed.getOpenPvPId;
                            var now_pvp_id_str = now_pvp_id.ToString();
                            var pvpData = ed.GetPvPListData(now_pvp_id);
                            // maxRunFloor is 0 when the open id has no list entry or the entry has
                            // no arena data. Otherwise it is that arena's floorMax.
                            var maxRunFloor = pvpData != null && pvpData.arenaData != null ? pvpData.arenaData.floorMax : 0;

                            // The team list is copied into a new list. If u_pvp lacks the open id,
                            // a new empty PlayerPvPData is used for the player's PvP data.
                            ed.pvpResultData = new ExternalData.PvPResultData(
                                _win_lose,
                                pvpResultData.get_pvp_point,
                                new List<Net.CharaData>(ed.getCurrentPvPTeamCharaDatas),
                                pvpResultData.u_pvp.ContainsKey(now_pvp_id_str) ? pvpResultData.u_pvp[now_pvp_id_str] : new PlayerPvPData(),
                                maxRunFloor,
                                pvpResultData.pvp_floor_event_info
                            );

                            // The mission hash is cleared once the result is recorded.
                            ed.userInfo.ResetMissionHash();

                            // Stores the reply's ranking in userInfo.
                            ed.userInfo.SavePvPRanking(pvpResultData.ranking);

                            // Marks the PvP tutorial action as played once a result is recorded.
                            ed.userInfo.SetPlayAction(TutorialDataAsset.TutorialEndTutorial.PvP);

                            // The callback comes after ed.pvpResultData is built, so it can read
                            // the finished result.
                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        Result(_hash, _win_lose, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
        return;
    }

    /// <summary>
    /// Copies the reward box hash and count from a PvP result into this manager's fields.
    /// SetResAndroidVerify and SetResIosVerify write the same two fields, so the last successful of
    /// these three replies sets them.
    /// </summary>
    private void SetResPvPResult(ResPvPResult resData)
    {
        box_hash = resData.box_hash;
        box_count = resData.box_count;
    }

    //--- 課金 -----------------------------------------------------------------

    public void AndroidCheck(string _platform_product_id, ushort _product_limit_id, System.Action<CommonData> _success)
    {
        // Sends an Android product check with a platform product id and a limit id; the reply is
        // cached in androidCheckData.
        try
        {
            // 処理開始通知
            cm.ConnectOpen(null);

            // 制限解除フラグがtrueなら購入制限なし
            _product_limit_id = (ed.userInfo.playerData.product_limit_lift_flag != 0) ? (ushort)0 : _product_limit_id;

            // The parameter itself was overwritten above, so the retry closures capture the
            // replaced value. With the lift flag set, a limit id of 5 is sent as 0 on the first
            // try and on every retry.
            var postData = new AndroidCheckRequestBodyData(this, _platform_product_id, _product_limit_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/shop/androidcheck.json",
                headerDictionary,
                postData,
                // success
                (string successText) =>
                {
                    // Parsed as ResAndroidCheck into resData.
                    resData = HttpConnect.JsonToObject<ResAndroidCheck>(successText, true);

                    switch (IsRequestOK(resData,
                        () =>
                        {
                            // Reruns with the captured limit id, which may already have been
                            // replaced.
                            AndroidCheck(_platform_product_id, _product_limit_id, _success);
                        },
                        false))
                    {
                        case ResponseType.Success:
                            // The typed reply is kept in androidCheckData.
                            androidCheckData = (ResAndroidCheck)resData;

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) =>
                {
                    // 接続
                    cm.OpenNetwokError(() =>
                    {
                        AndroidCheck(_platform_product_id, _product_limit_id, _success);
                    });
                }
            );
        }
        catch (UnityEngine.UnityException unity_exception)
        {
        }
    }

    /// <summary>
    /// Verifies an Android purchase with its purchase data and signature. On Success it records
    /// purchase_price, the box fields, player status and purchase bonus data before calling back.
    /// </summary>
    public void AndroidVerify(string _purchase_data, string _signature, System.Action<CommonData> _success)
    {
        try
        {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new AndroidVerifyRequestBodyData(this, _purchase_data, _signature);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/shop/androidverify.json",
                headerDictionary,
                postData,
                // success
                (string successText) =>
                {
                    resData = HttpConnect.JsonToObject<ResAndroidVerify>(successText, true);

                    switch (IsRequestOK(resData,
                        () =>
                        {
                            AndroidVerify(_purchase_data, _signature, _success);
                        },
                        false))
                    {
                        case ResponseType.Success:
                            androidVerifyData = (ResAndroidVerify)resData;

                            // purchase_price is kept on this manager; IosVerify writes the same
                            // field.
                            purchase_price = androidVerifyData.purchase_price;

                            SetResAndroidVerify(androidVerifyData);

                            // The new status and purchase bonus data from the verify reply are
                            // pushed into userInfo.
                            ed.userInfo.SetPlayerStatusData(androidVerifyData.u_status);
                            ed.userInfo.SetPlayerPurchaseBonusData(androidVerifyData.u_product_bonus);

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) =>
                {
                    // 接続
                    cm.OpenNetwokError(() =>
                    {
                        AndroidVerify(_purchase_data, _signature, _success);
                    });
                }
            );
        }
        catch (UnityEngine.UnityException unity_exception)
        {
        }
    }

    /// <summary>
    /// Writes the same two box fields as SetResPvPResult, from the Android verify reply.
    /// </summary>
    private void SetResAndroidVerify(ResAndroidVerify resData)
    {
        box_hash = resData.box_hash;
        box_count = resData.box_count;
    }

    /// <summary>
    /// iOS counterpart of AndroidCheck with the same lift-flag override. Its reply is parsed only
    /// as CommonData and nothing is cached.
    /// </summary>
    public void IosCheck(string _platform_product_id, ushort _product_limit_id, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            // 制限解除フラグがtrueなら購入制限なし
            _product_limit_id = (ed.userInfo.playerData.product_limit_lift_flag != 0) ? (ushort)0 : _product_limit_id;

            // As in AndroidCheck, the retries capture the already replaced limit id.
            var postData = new IosCheckRequestBodyData(this, _platform_product_id, _product_limit_id);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/shop/ioscheck.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<CommonData>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            IosCheck(_platform_product_id, _product_limit_id, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }

                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        IosCheck(_platform_product_id, _product_limit_id, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
    }

    /// <summary>
    /// Verifies an iOS receipt. Success handling mirrors AndroidVerify: it caches iosVerifyData and
    /// updates the price, box fields, status and bonus data.
    /// </summary>
    public void IosVerify(string _receipt, System.Action<CommonData> _success)
    {
        try {
            // 処理開始通知
            cm.ConnectOpen(null);

            var postData = new IosVerifyRequestBodyData(this, _receipt);
            var headerDictionary = GetCommonRequestHeader(postData);

            // 通信
            hc.POST(syvalixURL + "api/shop/iosverify.json",
                headerDictionary,
                postData,
                // success
                (string successText) => {
                    resData = HttpConnect.JsonToObject<ResIosVerify>(successText, true);

                    switch (IsRequestOK(resData,
                        () => {
                            IosVerify(_receipt, _success);
                        },
                        false)) {
                        case ResponseType.Success:
                            // The typed reply is kept in iosVerifyData, and its purchase_price is
                            // copied to the shared field below.
                            iosVerifyData = (ResIosVerify)resData;

                            purchase_price = iosVerifyData.purchase_price;

                            SetResIosVerify(iosVerifyData);

                            ed.userInfo.SetPlayerStatusData(iosVerifyData.u_status);
                            ed.userInfo.SetPlayerPurchaseBonusData(iosVerifyData.u_product_bonus);

                            _success(resData);
                            break;

                        case ResponseType.ResourceError:
                            _success(resData);
                            break;

                        case ResponseType.NetworkError:
                            break;
                    }
                },
                // failed
                (string failedText) => {
                    // 接続
                    cm.OpenNetwokError(() => {
                        IosVerify(_receipt, _success);
                    });
                }
            );
        } catch (UnityEngine.UnityException unity_exception) {
        }
    }

    /// <summary>
    /// Writes the same two box fields, from the iOS verify reply.
    /// </summary>
    private void SetResIosVerify(ResIosVerify resData)
    {
        box_hash = resData.box_hash;
        box_count = resData.box_count;
    }
}
