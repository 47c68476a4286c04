/*
 * Runs the mail box scene, which has a compose page, a mail detail page and two header pages, each
 * a PageBase subclass. The pages are registered once common initialization has finished, and the
 * first page is chosen by CheckStartTransitMode from MailBox_MailEdit and ed.transitParam. The
 * nested pages read the serialized DataPageMailDetail and DataPageMailEdit holders through mbpm.
 * The public button handlers below work on ed.selectMailData and ed.mailText, send protect and
 * delete requests through ed.nm, and leave the scene through sm.LoadScene. Compose text is checked
 * against 256 with NetworkManager.LenByte both while typing and again when Next is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Net;

public class MailBoxPageManager : ManagerPageBase
{
    /// <summary>
    /// Each of these root transforms is passed to one page's constructor in Start.
    /// </summary>
    public Transform rootPageMailBoxTop;

    public Transform rootPageMailEdit;
    public Transform rootPageMailEditTop;

    public Transform rootPageMailDetail;

    /// <summary>
    /// The compose field is read by PageMailEdit.Update for caret scrolling, trimmed by
    /// OnChangeMailEdit and read again by OnClickNextButton.
    /// </summary>
    public UIInput mailInput;

    /// <summary>
    /// These inspector-filled holders are what the nested pages write into, reaching them through
    /// mbpm.
    /// </summary>
    public DataPageMailDetail dataPageMailDetail;

    public DataPageMailEdit dataPageMailEdit;
    #region 共通ページ
    /// <summary>
    /// This header page answers true only for MailBox_Top and adds nothing else to PageBase.
    /// </summary>
    private class PageMailBoxTop : PageBase
    {
        public PageMailBoxTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override void Start()
        {
            base.Start();
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.MailBox_Top == transitMode);
        }
    }
    #endregion
    #region メールボックスページ
    /// <summary>
    /// This detail page fills DataPageMailDetail from ed.selectMailData and then asks ed to mark
    /// that mail as read.
    /// </summary>
    private class PageMailDetail : PageBase
    {
        public PageMailDetail(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        DataPageMailDetail _pageMailDetail
        {
            get
            {
                return mbpm.dataPageMailDetail;
            }
        }
        public override void Start()
        {
            base.Start();
        }
        public override void Update()
        {
            base.Update();
            // The block is gated on both isOnChanged and isOn, so the labels are written only on
            // frames where both hold, not on every Update.
            if (isOnChanged && isOn)
            {
                MailData data = mpb.ed.selectMailData;
                // player_list is indexed with the string form of partner_player_id, not the number
                // itself.
                _pageMailDetail.userName.text = mpb.ed.nm.mailListData.player_list[data.partner_player_id.ToString()].player_name;

                // メッシージプレハブのテキストから適当にbox colliderのサイズを計算してセットする
                UILabel uiLabel = _pageMailDetail.mailMessage.GetComponent<UILabel>();
                // The label and collider are added when missing, so the same code works whether or
                // not the message object already carries them.
                if (uiLabel == null)
                {
                    uiLabel = _pageMailDetail.mailMessage.AddComponent<UILabel>();
                }
                uiLabel.text = data.message;
                // MakePixelPerfect resizes the label to its text first, and the collider then
                // copies that size at the centre; for example, a 400 by 120 label gets a 400 by
                // 120 collider with zero depth.
                uiLabel.MakePixelPerfect();
                BoxCollider bc = _pageMailDetail.mailMessage.GetComponent<BoxCollider>();
                if (bc == null)
                {
                    bc = _pageMailDetail.mailMessage.AddComponent<BoxCollider>();
                }
                bc.center = Vector3.zero;
                bc.size = new Vector3(uiLabel.width, uiLabel.height);

                // ResetPosition runs after the resize so the scroll view starts again for the new
                // message's size.
                _pageMailDetail.mailScrollView.ResetPosition();

                // ROOM ID PASSの表示
                _pageMailDetail.roomId.text = data.room_id.IndexOf("_") != 0 ? data.room_id : "-";

                _pageMailDetail.roomPass.text = !string.IsNullOrEmpty(data.room_pass) ? data.room_pass : "-";

                // Both calls read the same selectMailData, and the buttons are refreshed before
                // SetMailReaded is called.
                SetMailDetailButtonState();
                mpb.ed.SetMailReaded(mpb.ed.selectMailData.mail_no);
            }
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.MailBox_MailDetail == transitMode);
        }
        // ロックボタン、削除ボタンのグレーアウト切り替え処理
        // プロテクト状態によってロック文の切り替え
        public void SetMailDetailButtonState()
        {
            // Any non-zero protect_flag counts as protected, and this one bool drives both the
            // delete gray-out and which of the two language keys the lock button shows.
            bool isProtect = mpb.ed.selectMailData.protect_flag == 0 ? false : true;
            _pageMailDetail.CbsDeleteButton.ChangeGrayOutMode(isProtect);
            if (!isProtect)
            {
                _pageMailDetail.LockButton.SetLabelText(mpb.ed.GetLanguageData("common_name_448")); // ロックする
            }
            else
            {
                _pageMailDetail.LockButton.SetLabelText(mpb.ed.GetLanguageData("common_name_505")); // ロック解除
            }
        }
    }
    /// <summary>
    /// These are the inspector references the detail page writes into; LockButton and
    /// CbsDeleteButton are also updated by SetMailDetailButtonState.
    /// </summary>
    [Serializable]
    public class DataPageMailDetail
    {
        public UILabel userName;

        public GameObject mailMessage;

        public CommonButtonSetting LockButton;

        public UIScrollView mailScrollView;

        public UILabel roomId;
        public UILabel roomPass;
        public CommonButtonSetting CbsDeleteButton;
    }
    /// <summary>
    /// The compose page fills the caution text and the room labels in Start, and Update keeps the
    /// caret line visible inside the scroll view.
    /// </summary>
    private class PageMailEdit : PageBase
    {
        public PageMailEdit(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        DataPageMailEdit pageMailEditData
        {
            get
            {
                return mbpm.dataPageMailEdit;
            }
        }
        public override void Start()
        {
            base.Start();
            // Four language entries are joined with newlines into one caution text, one entry per
            // line and with no trailing newline.
            pageMailEditData.cautionLabel.text = mpb.ed.GetLanguageData("system_10") + "\n" +
                                                 mpb.ed.GetLanguageData("system_11") + "\n" +
                                                 mpb.ed.GetLanguageData("ui_other_0045") + "\n" +
                                                 mpb.ed.GetLanguageData("ui_other_0047");

            string roomId = string.Empty;
            string roomPass = string.Empty;
            // The ID is taken only while isRoom holds, and the password only when both isRoom and
            // isPassword hold; otherwise each stays empty and SetRoomData shows "-".
            if (mpb.ed.userInfo.roomSetting != null)
            {	// オンラインの時はデフォIDへ書き変える
                if (mpb.ed.userInfo.roomSetting.isRoom)	{
                    roomId = mpb.ed.userInfo.roomSetting.roomId;
                }
                if (mpb.ed.userInfo.roomSetting.isPassword && mpb.ed.userInfo.roomSetting.isRoom){
                    roomPass = mpb.ed.userInfo.roomSetting.password;
                }
            }
            pageMailEditData.SetRoomData(roomId, roomPass);
        }
        public override void Update()
        {
            // メール入力後、カーソルがラベルをはみ出す際は強制させて表示させる
            UIInput activateObject = mbpm.mailInput;
            // Scrolling is forced only while the field is selected and its label is taller than
            // the scroll panel; text that fits is left alone.
            if (activateObject.isSelected && activateObject.label.height > pageMailEditData.mailScrollView.panel.height)
            {
                // The scroll position comes from how many wrapped lines the text before the caret
                // takes. For example, with fontSize 20, spacingY 4 and three wrapped lines, yPos
                // is 24 × 2 = 48, and a label 480 high gives a drag amount of 0.1.
                string showText = activateObject.value.Substring(0, activateObject.selectionStart);
                string wrappedText;
                float yPos = 0;
                // With the caret at position zero, showText is empty and yPos stays 0, which drags
                // to the top.
                if (!string.IsNullOrEmpty(showText))
                {
                    activateObject.label.Wrap(showText, out wrappedText);
                    wrappedText = wrappedText.Replace("\r\n", "\n");
                    string[] result = wrappedText.Split(new[] { '\n' });

                    //カーソルに合わせて上下移動
                    yPos = (activateObject.label.fontSize + activateObject.label.spacingY) * (result.Length - 1);
                }
                pageMailEditData.mailScrollView.SetDragAmount(0, yPos / activateObject.label.height, false);
                pageMailEditData.mailScrollView.UpdateScrollbars(true);
            }
            
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.MailBox_MailEdit == transitMode);
        }
    }
    /// <summary>
    /// These are the serialized labels of the compose page; SetRoomData is the only logic in this
    /// class.
    /// </summary>
    [Serializable]
    public class DataPageMailEdit
    {
        public UILabel idLabel;
        public UILabel pwLabel;
        public UILabel cautionLabel;

        public UIScrollView mailScrollView;

        // IDとパスワードをセットする処理
        public void SetRoomData(string _roomId,string _roomPass)
        {
            // ID の設定
            bool roomFlg = !string.IsNullOrEmpty(_roomId);
            // A null or empty value shows "-", so SetRoomData("", "x") gives idLabel "-" and
            // pwLabel "x".
            if (roomFlg)
            {
                idLabel.text = _roomId;
            }
            else
            {
                idLabel.text = "-";
            }
                        
            // パスの設定
            bool passFlg = !string.IsNullOrEmpty(_roomPass);
            if (passFlg)
            {
                pwLabel.text = _roomPass;
            }
            else
            {
                pwLabel.text = "-";
            }
        }
    }
    /// <summary>
    /// This header page answers true for four modes (MailBox_Top, MailBox_MailEdit,
    /// MailBox_MailEdit_Mission_Host and MailBox_MailEditTop), while each other page here answers
    /// true for one mode.
    /// </summary>
    private class PageMailEditTop : PageBase
    {
        public PageMailEditTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        public override void Start()
        {
            base.Start();
        }
        public override void Update()
        {
            base.Update();
        }
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (transitMode == TransitMode.MailBox_Top || transitMode == TransitMode.MailBox_MailEdit || transitMode == TransitMode.MailBox_MailEdit_Mission_Host || TransitMode.MailBox_MailEditTop == transitMode);
        }
    }
    #endregion

    ///////////////////
    public override void Awake()
    {
        base.Awake();
        // SetParam runs after base.Awake and ties this manager to SceneList.SceneMailBox.
        SetParam(SceneList.SceneMailBox);
    }
	
    /// <summary>
    /// The coroutine checks SceneManager.isInitializeCommon once per frame, then registers all four
    /// pages before starting the fade whose callback calls TransitPage. isReady is set only after
    /// that first transit.
    /// </summary>
    IEnumerator Start ()
    {
        // 共通ページ初期化待ち
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        //共通
        pages.AddPage(new PageMailBoxTop(this, rootPageMailBoxTop));
        //メール作成
        pages.AddPage(new PageMailEdit(this, rootPageMailEdit));
        pages.AddPage(new PageMailEditTop(this, rootPageMailEditTop));
        //メールボックス
        pages.AddPage(new PageMailDetail(this, rootPageMailDetail));

        // フェードアウト開始
        cm.SceneFadeOut(()=>
        {
            TransitPage(CheckStartTransitMode(TransitMode.MailBox_MailEdit, ed.transitParam));
            isReady = true;
        });
        yield break;
    }

    /// <summary>
    /// On an enable after common initialization has finished, this repeats Start's
    /// fade-and-transit; before that point it does nothing.
    /// </summary>
    private void OnEnable()
    {
        if (SceneManager.isInitializeCommon)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.MailBox_MailEdit, ed.transitParam));
                isReady = true;
            });
        }
    }
    /// <summary>
    /// メール本文が上限を超えたとき 自動で削る処理
    /// </summary>
    public void OnChangeMailEdit()
    {
        // When the label text measures over 256 by NetworkManager.LenByte, one trailing character
        // is dropped from the value. The same shortened string goes to the value, the label and
        // ed.mailText, and each call removes at most one character.
        if (NetworkManager.LenByte(mailInput.label.text) > 256)
        {
            string removedMailText = mailInput.value.Remove(mailInput.value.Length - 1);
            mailInput.value = removedMailText;
            mailInput.label.text = removedMailText;
            ed.mailText = removedMailText;
        }
    }
    /// <summary>
    /// The text is cleared before the dialog opens, so it stays cleared even when No is chosen. Yes
    /// picks the next scene from ed.GetMissionPlayMode and then closes the dialog.
    /// </summary>
    public void OnClickCancelButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        ed.mailText = string.Empty;
        mailInput.label.text = string.Empty;
        cm.OpenCommonDialog(CommonManager.CommonDialogType.MailCancel,
                            (closeDialogYes) =>
                            {
                                ExternalData.MissionPlayMode mode = ed.GetMissionPlayMode();
                                switch (mode)
                                {
                                    case ExternalData.MissionPlayMode.Solo:
                                        sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_Support);
                                        break;
                                    case ExternalData.MissionPlayMode.MultiHost:
                                        // MultiHost calls LoadScene with no arguments, unlike the
                                        // other cases.
                                        sm.LoadScene();
                                        break;
                                    case ExternalData.MissionPlayMode.MultiGuest:
                                        sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_standby);
                                        break;
                                    default:
                                        sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
                                        break;
                                }

                                closeDialogYes();
                            },
                            (closeDialogNo) =>
                            {
                                closeDialogNo();
                            }
                        );
    }
    public void OnClickNextButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        string mailText = mailInput.value;
        string overSize = string.Empty;
        CommonManager.ConfirmDialogType confirmDialogType = CommonManager.ConfirmDialogType.None;
        // The over-256 check runs second and overwrites the empty-text choice, and overSize
        // carries "256" to the dialog only in that case.
        if (mailText.Length == 0)
        {
            confirmDialogType = CommonManager.ConfirmDialogType.FriendInvaitMailNoText;
        }
        if (NetworkManager.LenByte(mailText) > 256)
        {
            confirmDialogType = CommonManager.ConfirmDialogType.FriendInvaitMailOverText;
            overSize = 256.ToString();
        }
        // If either check applies, confirming reloads this scene at MailBox_MailEdit, and the
        // method returns before the NG word check.
        if (confirmDialogType != CommonManager.ConfirmDialogType.None)
        {
            cm.OpenConfirmDialog(confirmDialogType,
                                 (closeDialogOK) =>
                                 {
                                     closeDialogOK();
                                     sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
                                 }, overSize
                );
            return;
        }
        // The NG word check gets ed.language as a string together with the raw text; a hit reloads
        // the compose page without storing the text.
        if (SingleObject<ResourceManager>.instance.IsNgWord(ed.language.ToString(), mailText))
        {   // NGワードに引っかかっている場合
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendInvaitMailNGWord, (closeDialogOK) =>
            {
                closeDialogOK();
                sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailEdit);
            });
            return;
        }
        else
        {
            // Only text that passed every check is stored before leaving. Solo, MultiHost and
            // MultiGuest all go to Friend_Top_FriendInviteMailList, and any other mode goes to
            // Friend_Top_MailBox.
            ed.mailText = mailText;
            // 送信する場合
            ed.friendListType = ExternalData.FriendListType.FriendInviteMailList;
            ExternalData.MissionPlayMode mode = ed.GetMissionPlayMode();
            switch (mode)
            {// シーンを読み込んでしまう。
                case ExternalData.MissionPlayMode.Solo:
                    sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList);
                    break;
                case ExternalData.MissionPlayMode.MultiHost:
                    sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList);
                    break;
                case ExternalData.MissionPlayMode.MultiGuest:
                    sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_FriendInviteMailList);
                    break; 
                default:
                    sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
                    break;
            }
        }
    }

    //ミッションヘジャンプ
    public void OnClickMailDetailMissionJump()
    {
        MailData data = ed.selectMailData;
        // A mail with mission_id 0 does nothing here, not even play the sound.
        if (data.mission_id > 0 )
        {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
            // ステージ番号を取得する。
            StageData stage = ed.GetCacheStageData(data.mission_id);
            // The stage is written into selectMissionData before the missionInfoList check, so it
            // is set even when no MissionInfo exists and no scene loads.
            ed.userInfo.selectMissionData.SetStageData(stage.id, stage.publicID, stage.langStageNameId, stage.name, (GameConfig.StageCategory)stage.category);
            if (ed.missionInfoList.ContainsKey(data.mission_id))
            {
                MissionInfo info = ed.missionInfoList[data.mission_id];

                ed.userInfo.selectMissionData.SetMissionData((int)data.mission_id, ed.IsMissionClear(data.mission_id), info.publicID, 
                    ed.GetLanguageData(info.langMissionTitleId), ed.GetSubMissionProgress(data.mission_id));
                // The MultiGuest mode, the Mail caller, a cleared isFailed and the current
                // TickCount are all set before the location scene loads at guest setting.
                ed.SetMissionPlayMode(ExternalData.MissionPlayMode.MultiGuest);
                SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.connectCaller = ExitGames.Client.MultiplayCode.MultiplayManager.CallerType.Mail;
                SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.isFailed        = false;
                SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.LocalPlayer.lastStateChange = Environment.TickCount;
                sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting);
            }
        }
    }
    //LOCKボタン Friend_Top_MailBox
    public void OnMailDetailLockButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Type 1 asks for protection and type 2 for release. Protecting is refused locally, with
        // no request sent, once getProtectMailNum reaches 20.
        uint type = 0;
        if (ed.selectMailData.protect_flag == 0)
        {
            type = 1;
            if (ed.getProtectMailNum >= 20)
            {
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MailProtectMax, (closeDialog) =>
                {
                    closeDialog();
                });
                return;
            }
        }
        else
        {
            type = 2;
        }
        ed.nm.Protect(type, ed.selectMailData.mail_no, (CommonData res) =>
        {
            StatusCode code = (StatusCode)res.status_code;
            switch (code)
            {
                // On OK the local protect_flag is flipped to match the request just sent, and the
                // friend scene then reloads at the mail box.
                case StatusCode.OK:
                    // メールステータスの更新
                    if (ed.selectMailData.protect_flag == 0)
                    {
                        ed.selectMailData.protect_flag = 1;
                    }
                    else
                    {
                        ed.selectMailData.protect_flag = 0;
                    }
                    ed.friendListType = ExternalData.FriendListType.MailBox;
                    sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
                    break;
                // Any status other than OK opens NetworkConflict, and its button loads the boot
                // scene.
                default:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
                    {
                        dialogYes();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                    });
                    break;
            }
        });
    }
    //BACKボタン
    public void OnMailDetailBackButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        ed.friendListType = ExternalData.FriendListType.MailBox;
        sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
    }
    // 削除ボタン
    public void OnMailDetailDeleteButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The selected mail_no is put in a list that is turned into an array for MailDelete. ids
        // is filled before the dialog opens, so the mail deleted is the one selected when the
        // button was pressed.
        List<ulong> ids = new List<ulong>();
        ids.Add(ed.selectMailData.mail_no);
        cm.OpenCommonDialog(CommonManager.CommonDialogType.MailDeleteConfirm, (closeDialogYes) =>
        {
            ed.nm.MailDelete(ids.ToArray(), (CommonData res) =>
            {
                StatusCode code = (StatusCode)res.status_code;
                switch (code)
                {
                    case StatusCode.OK:
                        ed.friendListType = ExternalData.FriendListType.MailBox;
                        sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top_MailBox);
                        break;
                    // A failed delete is handled the same way as a failed lock: NetworkConflict,
                    // then the boot scene.
                    default:
                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                        });
                        break;
                }
            });
        }, (closeDialogNo) =>
        {
            closeDialogNo();
        });
    }
}
