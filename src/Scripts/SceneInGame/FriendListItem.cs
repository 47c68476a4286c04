/*
 * Fills one row of the friend lists, mail box and friend dialogs, and handles that row's buttons.
 * Awake builds a unit icon under the common section. One of the public Set...State methods then
 * fills the row from a FriendData, or from a MailData converted to one, and keeps it in
 * friendData. Most fills go through SetState, which hides every section, then shows the name and
 * rank block again plus the one section that matches ed.friendListType; the dialog fill shows the
 * last-access section instead. The OnClick handlers read the stored friendData: some pass the row
 * to a page manager's confirm window, while the meeting-request and invite-mail handlers call
 * ed.nm directly and branch on the returned StatusCode.
 */
using ExitGames.Client.MultiplayCode;
using Net;
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendListItem : LanguageUtil
{
    /// <summary>
    /// Each nested Serializable class groups the root object and widgets of one display section, so
    /// they can be wired in the inspector and DisableAllFriendIconItem can hide a whole section
    /// through its objectParent.
    /// </summary>
    [Serializable]
    public class Common
    {
        /// <summary>
        /// Root of the name and rank block; DisableAllFriendIconItem hides it too, so every fill
        /// has to turn it back on.
        /// </summary>
        public GameObject objectParent;
        public GameObject unitIconParent;
        /// <summary>
        /// Hidden for mail rows and shown again by every other SetState call.
        /// </summary>
        public GameObject RankParent;
        public UILabel nameValue;
        public UILabel rankValue;
        /// <summary>
        /// In the friend list case this is shown when ed.userInfo.IsNewFriend returns false for the
        /// row's player id.
        /// </summary>
        public GameObject newMark;
    }

    [Serializable]
    public class FriendPoint
    {
        public GameObject objectParent;
        public UILabel friendPointValue;
    }

    [Serializable]
    public class Time
    {
        public GameObject objectParent;
        public UILabel timeUnitValue;
    }
    [Serializable]
    public class LastPlayTime
    {
        public GameObject objectParent;
        public UILabel lastPlayTimeUnitValue;
    }

    [Serializable]
    public class MailBox
    {
        public GameObject objectParent;
        public UILabel mailStringValue;
        /// <summary>
        /// Shown only when the mail's protect_flag equals 1.
        /// </summary>
        public GameObject protectMark;
        /// <summary>
        /// Shown unless the mail's mail_no is found in ed.userInfo.readedMails.
        /// </summary>
        public GameObject newMark;
    }

    [Serializable]
    public class SendRequest
    {
        public GameObject objectParent;
        public UILabel requestTimeUnitValueLabel;
    }

    [Serializable]
    public class ReceiveRequest
    {
        public GameObject objectParent;
        public UILabel receiveTimeUnitValueLabel;
    }
    [Serializable]
    public class InvaitMail
    {
        public GameObject objectParent;
        /// <summary>
        /// Grayed out when the player is already in the selected mission's invitedMailFriends, and
        /// again after a successful invite send.
        /// </summary>
        public CommonButtonSetting CbsInvailButton;
    }
    [Serializable]
    public class ResultFriendRequest
    {
        public GameObject objectParent;
        /// <summary>
        /// SetState grays this out for an existing friend; SetResultFriendRequestState also grays
        /// it for a pending request and sets the label.
        /// </summary>
        public CommonButtonSetting CbsResultFriendRequestButton;
        public UILabel ResultFriendRequestButtonLabel;
    }

    public Common commonObj;
    public FriendPoint friendPointObj;
    public Time timeObj;
    public LastPlayTime lastPlayTimeObj;
    public MailBox mailBox;
    public SendRequest sendRequestObj;
    public ReceiveRequest receiveRequestObj;
    public InvaitMail invaitMailObj;
    public ResultFriendRequest resultFriendRequest;
    public GameObject unitIconPrefab;
    public GameObject unitIconTexturePrefab;
    /// <summary>
    /// Created in Awake and reused by every fill, so Awake must have run before any Set...State
    /// call.
    /// </summary>
    public UnitIconBase unitIconBase { get; set; }
    /// <summary>
    /// Data of the last fill; every OnClick handler reads player_id or player_name from it, so a
    /// fill must come first.
    /// </summary>
    public Net.FriendData friendData;


    public void Awake()
    {
        // The icon is created under the common section's icon parent, and its texture is then
        // created as a child of the icon itself.
        unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, commonObj.unitIconParent.transform);
        unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
    }

    /// <summary>
    /// 共通部分の情報を設定
    /// </summary>
    /// <param name="_friendData"></param>
    public void SetFriendState(Net.FriendData _friendData)
    {
        // Stays None for any transition mode not listed below.
        InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None;
        // The sort type comes from the scene transition's destination, not from ed.friendListType.
        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Friend_Top:                    // フレンド一覧
            case TransitMode.Friend_Top_Support:            // フレンド一覧 - サポートキャラ選択
            case TransitMode.Friend_Top_FriendInviteMailList:      // フレンド一覧 - メール送信先フレンドリスト
            case TransitMode.Friend_SortPanel: // ソート選択画面
            case TransitMode.Friend_TypeSort:
            case TransitMode.Friend_TypeFilter:
            case TransitMode.Friend_Top_Support_SortPanel:
            case TransitMode.Friend_Top_Support_TypeSort:
            case TransitMode.Friend_Top_Support_TypeFilter:
            case TransitMode.Friend_Top_Invite_SortPanel:
            case TransitMode.Friend_Top_Invite_TypeSort:
            case TransitMode.Friend_Top_Invite_TypeFilter:
            case TransitMode.Friend_MultiTop:
                // Every friend list screen, including its support, invite and sort or filter
                // sub-panels, reuses the sort that the page currently holds in dataPageSort, so
                // the icon follows the list's active sort.
                FriendPageManager page = SingleObject<SceneManager>.instance.GetNowSceneCache<FriendPageManager>();
                _sortType = (InfiniteScrollItemBase.SortType)page.dataPageSort.state.data.sortType;
                break;
            case TransitMode.Friend_Top_Request:            // フレンド一覧 - 申請済み
            case TransitMode.Friend_Top_Accept:             // フレンド一覧 - あなたの申請

                // Sent and received request lists always use Level.
                _sortType = InfiniteScrollItemBase.SortType.Level;
                break;
        }

        // Stored before SetState because SetState passes this field, not its parameter, to the
        // icon and to the invite check.
        friendData = _friendData;
        SetState(friendData, null, _sortType);
    }

    /// <summary>
    /// ダイアログ用の部分情報を設定
    /// </summary>
    /// <param name="_friendData"></param>
    public void SetDialogFriendState(Net.FriendData _friendData)
    {
        // Dialog rows skip SetState, so no list-type section appears; only the common block and
        // the last access time are shown.
        friendData = _friendData;
        SetStateDialogFriend(friendData);
    }

    /// <summary>
    /// メールボックスの情報を設定
    /// </summary>
    /// <param name="_mailData"></param>
    public void SetMailState(Net.MailData _mailData)
    {
        // The mail only holds the partner's id, so the partner's profile is looked up in the
        // loaded mail list by the id's string form and wrapped as FriendData, while the MailData
        // itself goes to SetState for the mail section.
        Net.PlayerData partner_player_data = ed.nm.mailListData.player_list[_mailData.partner_player_id.ToString()];
        friendData = new Net.FriendData(partner_player_data);

        SetState(friendData, _mailData, InfiniteScrollItemBase.SortType.Level);
    }

    /// <summary>
    /// フレスト合流システムのリクエスト候補に出すユーザーの状態設定
    /// </summary>
    /// <param name="_friendData"></param>
    public void SetFriestMeetingRequestFriendState(Net.FriendData _friendData)
    {
        // Same as a friend-list fill, but with a fixed Level sort that does not depend on the
        // transition mode.
        friendData = _friendData;
        SetState(friendData, null, InfiniteScrollItemBase.SortType.Level);
    }

    /// <summary>
    /// 共通部分の設定
    /// </summary>
    /// <param name="_friendData">フレンドの情報</param>
    /// <param name="_mailData">メールの情報</param>
    /// <param name="_sortType">ソートの情報</param>
    private void SetState(Net.FriendData _friendData, Net.MailData _mailData, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None)
    {
        // The icon is built from a CharaData made from the friend's data, and it also receives the
        // chosen sort type and the stored friend data.
        Net.CharaData chara = new Net.CharaData(_friendData);
        unitIconBase.EditUnitData(true, true, false, chara, false, false, _sortType, friendData);
        // Must run after the icon setup and before every SetActive(true) below. It hides all
        // sections, including the common one, so a row reused by the scroll list drops whatever
        // the previous fill showed.
        DisableAllFriendIconItem();


        // 表示名・フレンドレベル設定
        commonObj.objectParent.SetActive(true);
        // Turned on again in every fill because the mail case below hides it.
        commonObj.RankParent.SetActive(true);
        commonObj.nameValue.text = _friendData.player_name;
        commonObj.rankValue.text = _friendData.player_rank.ToString();

        // フレンド状態ごとの設定
        switch (ed.friendListType)
        {
            // The branch depends only on ed.friendListType, so the caller must set that before
            // filling rows.
            case ExternalData.FriendListType.List:   // フレンド一覧

                
                // 最終アクセス時間
                lastPlayTimeObj.objectParent.SetActive(true);
                lastPlayTimeObj.lastPlayTimeUnitValue.text = ed.GetLastTimeText(_friendData.last_access_date);

                // NEWマーク
                commonObj.newMark.SetActive(!ed.userInfo.IsNewFriend(_friendData.player_id));
                break;
            case ExternalData.FriendListType.FriendSelect:    // フレンド追加画面

                // 友情ポイント
                friendPointObj.objectParent.SetActive(true);
                friendPointObj.friendPointValue.text = _friendData.add_friend_point.ToString();

                // 隠れ日数
                timeObj.objectParent.SetActive(true);
                // The remaining-time text is computed only for players already in the friend data;
                // anyone else gets the common_name_60 text.
                string hiddenText = string.Empty;
                string boardtext = string.Empty;
                int timetype = 0;
                if (ed.IsExsistFriendData(_friendData.player_id))
                {
                    // FriendTimeType picks the unit and FriendTimeData supplies the number. Types
                    // 0 and 1 use fixed month and day templates, 2 and 3 take their template from
                    // language data, and any other type leaves the label empty.
                    timetype = TimeUtility.FriendTimeType(_friendData.hidden_date);
                    if (timetype == 0)
                    {
                        hiddenText = "残り{0}ヶ月";
                        boardtext = string.Format(hiddenText, TimeUtility.FriendTimeData(_friendData.hidden_date));
                    }
                    else if (timetype == 1)
                    {
                        hiddenText = "残り{0}日";
                        boardtext = string.Format(hiddenText, TimeUtility.FriendTimeData(_friendData.hidden_date));
                    }
                    else if (timetype == 2)
                    {
                        hiddenText = ed.GetLanguageData("common_name_179");
                        boardtext = string.Format(hiddenText, TimeUtility.FriendTimeData(_friendData.hidden_date));
                    }
                    else if (timetype == 3)
                    {
                        hiddenText = ed.GetLanguageData("common_name_180");
                        boardtext = string.Format(hiddenText, TimeUtility.FriendTimeData(_friendData.hidden_date));
                    }
                }
                else
                {
                    boardtext = ed.GetLanguageData("common_name_60");
                }
                timeObj.timeUnitValue.text = boardtext;
                break;
            case ExternalData.FriendListType.Request:    // 送信したフレンド申請

                // リクエスト時間
                sendRequestObj.objectParent.SetActive(true);
                // Both request lists show the last access date, formatted by ed.GetLastTimeText,
                // in their own section's label.
                sendRequestObj.requestTimeUnitValueLabel.text = ed.GetLastTimeText(_friendData.last_access_date);
                break;
            case ExternalData.FriendListType.Accept:     // フレンド申請
                // 申請時間
                receiveRequestObj.objectParent.SetActive(true);
                receiveRequestObj.receiveTimeUnitValueLabel.text = ed.GetLastTimeText(_friendData.last_access_date);
                break;
            case ExternalData.FriendListType.MailBox:     // メールボックス
                // ランク外す
                commonObj.RankParent.SetActive(false);

                // This case reads _mailData, and SetMailState is the only caller that passes a
                // non-null one.
                mailBox.objectParent.SetActive(true);
                string messageText = string.Empty;

                // Messages of 14 or more characters are cut to their first 13 plus three dots. A
                // 20-character message becomes 13 characters and "...", while a 13-character one
                // is shown unchanged.
                if (_mailData.message.Length >= 14)
                {
                    messageText = _mailData.message.Substring(0, 13) + "...";
                }
                else
                {
                    messageText = _mailData.message;
                }
                // Tabs and line breaks are removed after truncation, so the text stays on one line
                // and can end up shorter than 13 characters.
                string[] escape = new string[] {"\t", "\r", "\n"};
                foreach (string e in escape)
                {
                    messageText = messageText.Replace(e, string.Empty);
                }
                mailBox.mailStringValue.text = messageText;
                
                // プロテクトマーク
                if (_mailData.protect_flag == 1)
                {
                    mailBox.protectMark.SetActive(true);
                }
                else
                {
                    mailBox.protectMark.SetActive(false);
                }
                
                // NEWマーク
                bool enable = true;
                // Linear scan of the read mail numbers; the NEW mark stays on unless this mail_no
                // is found.
                foreach (ulong readedMail in ed.userInfo.readedMails)
                {
                    if (readedMail == _mailData.mail_no)
                    {
                        enable = false;
                        break;
                    }
                }
                mailBox.newMark.SetActive(enable);
                break;
            case ExternalData.FriendListType.FriendInviteMailList:     // 合流メール送信先フレンドリスト

                invaitMailObj.objectParent.SetActive(true);
                // If no mission is selected, or it has no invited list, the button's gray-out
                // state is left as the previous fill set it.
                if ( ed.userInfo.selectMissionData != null && ed.userInfo.selectMissionData.invitedMailFriends != null)
                { 
                    invaitMailObj.CbsInvailButton.ChangeGrayOutMode(ed.userInfo.selectMissionData.invitedMailFriends.Contains(friendData.player_id));
                }
                break;
            case ExternalData.FriendListType.ResultFriendRequest:     // リザルト画面フレンド申請ボタン
                // リザルト画面フレンド申請ボタンの表示
                resultFriendRequest.objectParent.SetActive(true);
                // Only the already-friend check happens here; the label and the pending-request
                // check come from SetResultFriendRequestState.
                resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(ed.IsExsistFriendData(_friendData.player_id));
                break;
        }
    }

    /// <summary>
    /// ダイアログ用の共通部分の設定
    /// </summary>
    /// <param name="_friendData"></param>
    private void SetStateDialogFriend(Net.FriendData _friendData)
    {
        Net.CharaData chara = new Net.CharaData(_friendData);
        // Unlike SetState, the icon gets SortType.None and no friend data argument.
        unitIconBase.EditUnitData(true, true, false, chara, false, false, InfiniteScrollItemBase.SortType.None);
        DisableAllFriendIconItem();


        // 表示名のセット
        commonObj.objectParent.SetActive(true);
        commonObj.nameValue.text = _friendData.player_name;
        commonObj.rankValue.text = _friendData.player_rank.ToString();

        // フレンド状態ごとの設定
        // 最終アクセス時間
        lastPlayTimeObj.objectParent.SetActive(true);
        lastPlayTimeObj.lastPlayTimeUnitValue.text = ed.GetLastTimeText(_friendData.last_access_date);

    }

    /// <summary>
    /// 全ての表示枠を非表示にする
    /// </summary>
    private void DisableAllFriendIconItem()
    {
        // Hides the root of every section, including the common block; each fill method then turns
        // on only what it needs.
        commonObj.objectParent.SetActive(false);
        friendPointObj.objectParent.SetActive(false);
        timeObj.objectParent.SetActive(false);
        lastPlayTimeObj.objectParent.SetActive(false);
        mailBox.objectParent.SetActive(false);
        sendRequestObj.objectParent.SetActive(false);
        receiveRequestObj.objectParent.SetActive(false);
        invaitMailObj.objectParent.SetActive(false);
        resultFriendRequest.objectParent.SetActive(false);
    }

    /// <summary>
    /// リザルト画面フレンド申請ボタン状態更新
    /// </summary>
    public void SetResultFriendRequestState()
    {
        // Three outcomes: an existing friend grays the button and uses the common_name_58 label, a
        // pending request grays it with common_name_148, and otherwise the button is enabled with
        // common_name_148.
        if (ed.IsExsistFriendData(friendData.player_id))    // すでにフレンドかチェック
        {
            // フレンド済み
            resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
            resultFriendRequest.ResultFriendRequestButtonLabel.text = ed.GetLanguageData("common_name_58");
        }
        else
        {
            // フレンド申請済みかチェック
            if (ed.IsExsistRequestFriendData(friendData.player_id))
            {
                // 申請済みのフレンド種類
                resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
            }
            else
            {
                // 申請できるフレンド種類
                resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(false);
            }

            // フレンド申請済み
            resultFriendRequest.ResultFriendRequestButtonLabel.text = ed.GetLanguageData("common_name_148");
        }
    }

    // 申請OKボタン押したときのコールバック
    public void OnClickRequestOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        ed.selectPlayerId = friendData.player_id;

        // 選んだプレイヤIDを保持
        ed.selectPlayerId = friendData.player_id;

        // The confirm window belongs to the page manager of the current scene:
        // BattleResultPageManager in the battle result scene, FriendPageManager in every other
        // scene. Passing true selects the request variant, while OnClickRequestCancel passes
        // false.
        switch( ed.transitParam.scene )
        {
            default: sm.GetNowSceneCache<FriendPageManager>().friendPageManager.OpenFriendRequestConfirmWindow(this, true); break;
            case   "SceneBattleResult": sm.GetNowSceneCache<BattleResultPageManager>().battleResultPageManager.OpenFriendRequestConfirmWindow(this, true); break;
        }
    }

    /// <summary>
    /// フレスト合流システム時のリクエスト送信ボタン押した時のコールバック
    /// </summary>
    public void OnClickFirstmeetingRequest()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Opens a yes/no friend dialog; yes closes it and sends the request, and no only closes
        // it.
        ed.selectPlayerId = friendData.player_id;

        // 申請するかどうか
        // このダイアログでフラッシュ検知
        cm.OpenCommonFriendDialog(friendData,
            ed.GetLanguageData("system_134"),
            string.Format(ed.GetLanguageData("system_458"), friendData.player_name),
            ed.GetLanguageData("ui_other_0053"),
            ed.GetLanguageData("ui_other_0052"),
            delegate(System.Action friendDialogClose)
            {
                List<ulong> selectedIdList = new List<ulong>();
                selectedIdList.Add(friendData.player_id);

                // フレンドリクエストダイアログ消す
                if (friendDialogClose != null)
                {
                    // The dialog is closed before the network call, so the response dialogs appear
                    // without it.
                    friendDialogClose.Invoke();
                }

                // 申請送信
                ed.nm.Request(friendData.player_id, delegate(CommonData res)
                    {
                        // Each listed failure status opens its own confirm dialog that only closes
                        // itself. Any unlisted status opens the network-conflict dialog and
                        // reloads the boot scene.
                        switch ((StatusCode)res.status_code)
                        {
                            case StatusCode.OK:  // 申請成功
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, delegate(Action closeDialog)
                                    {
                                        // 申請履歴に追加
                                        if (ed.nm.requestListData != null)
                                        {
                                            // Added to ed.nm.requestListData under the player id
                                            // string, but only if that list has been loaded; after
                                            // the dialog closes, the result button state is
                                            // refreshed.
                                            ed.nm.requestListData.request_list.Add(friendData.player_id.ToString(), friendData);
                                        }

                                        // 申請送信済みダイアログを消す
                                        closeDialog.Invoke();

                                        // フレンド申請ボタン押せなくする
                                        SetResultFriendRequestState();
                                    }, friendData.player_name);
                                break;

                            case StatusCode.FullMyFriendList:  // 自分のフレンドの個数がこれ以上増やせない
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, delegate(Action closeDialog)
                                    {
                                        // 申請送信済みダイアログを消す
                                        closeDialog.Invoke();
                                    });
                                break;

                            case StatusCode.FullMyFriendRequestList:  // 自分の申請の個数がこれ以上増やせない
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, delegate(Action closeDialog)
                                    {
                                        // 申請送信済みダイアログを消す
                                        closeDialog.Invoke();
                                    });
                                break;

                            case StatusCode.FullPartnerFriendList:  // 相手側のフレンドの個数がこれ以上増やせない
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, delegate(Action closeDialog)
                                    {
                                        // 申請送信済みダイアログを消す
                                        closeDialog.Invoke();
                                    });
                                break;

                            case StatusCode.FullPartnerFriendAcceptList:  // 相手側の受け取った申請の個数がこれ以上増やせない
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendAcceptList, delegate(Action closeDialog)
                                    {
                                        // 申請送信済みダイアログを消す
                                        closeDialog.Invoke();
                                    });
                                break;
                            case StatusCode.AlreadyFriendRequest:

                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible
                                    , delegate(Action closeDialog)
                                    {
                                        // 申請送信済みダイアログを消す
                                        closeDialog.Invoke();
                                    });
                                break;

                            default:
                                // 管理者に通信障害ダイアログ
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes)
                                {
                                    dialogYes.Invoke();
                                    // Leaves the current flow entirely by loading SceneBoot at
                                    // Boot_Top.
                                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                });
                                break;
                        }
                    }
                );
            },
            delegate(System.Action friendDialogClose)
            {
                if (friendDialogClose != null)
                {
                    friendDialogClose.Invoke();
                }
            },
            false );    // テキストはクリックでフラッシュしない
    }

    /// <summary>
    /// 申請キャンセルボタン押したときのコールバック
    /// </summary>
    public void OnClickRequestCancel()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        ed.selectPlayerId = friendData.player_id;
        // Opens the same confirm window as OnClickRequestOK with false for the cancel variant, but
        // always through FriendPageManager.
        sm.GetNowSceneCache<FriendPageManager>().friendPageManager.OpenFriendRequestConfirmWindow(this, false);
    }

    // 申請承認ボタン押したときのコールバック
    public void OnClickAcceptOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Accept and reject share OpenFriendAcceptConfirmWindow and are told apart by the bool;
        // neither handler stores the selected player id.
        sm.GetNowSceneCache<FriendPageManager>().friendPageManager.OpenFriendAcceptConfirmWindow(this, true);
    }
    // 申請承認拒否ボタン押したときのコールバック
    public void OnClickAcceptCanel()
    {
        // The reject path plays the cancel sound instead of the select sound.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        sm.GetNowSceneCache<FriendPageManager>().friendPageManager.OpenFriendAcceptConfirmWindow(this, false);
    }

    // 合流メール送信候補ボタン押したときのコールバック
    public void OnClickInvaitMail()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // The invite carries the prepared mail text, the selected mission's id, and the lobby id
        // and room password from MultiplayManager. selectMissionData is read without a null check,
        // so a mission must already be selected.
        string mailText  	    = ed.mailText;
        uint missionId    	    = (uint)ed.userInfo.selectMissionData.mission_id;
        string roomId 		    = SingleObject<MultiplayManager>.instance.LobbyId;
        string roomPassword 	= SingleObject<MultiplayManager>.instance.RoomPassword;

        ed.nm.Send(this.friendData.player_id, mailText, missionId, roomId, roomPassword, delegate(CommonData res){
            switch((StatusCode)res.status_code)
            {
                case StatusCode.OK:  // OK

                    // The success dialog gets the name shown on this row's label rather than
                    // friendData.player_name.
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendInvaitMailApply, delegate(Action closeDiaolgOK)
                    {
                        // ダイアログ消す、ボタン押せなくする
                        closeDiaolgOK.Invoke();
                        // After the dialog closes, the button is grayed out and the friend is
                        // recorded on the selected mission through SetInvitedFriend.
                        invaitMailObj.CbsInvailButton.ChangeGrayOutMode(true);
                        ed.userInfo.selectMissionData.SetInvitedFriend(this.friendData.player_id);
                    }, commonObj.nameValue.text);
                    break;
                case StatusCode.ContainedNgwordMail:  // NGワード


                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendInvaitMailNGWord, delegate(Action closeDiaolgOK)
                    {
                        // ダイアログ消して、メール作成画面に遷移
                        closeDiaolgOK.Invoke();
                        // A mail rejected for NG words sends the user back to the mail edit screen
                        // to rewrite it.
                        sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
                    });

                    break;
                default:

                    // 管理者に通信障害ダイアログ
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes)
                    {
                        dialogYes.Invoke();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                    });
                    break;
            }
        });
    }
}
