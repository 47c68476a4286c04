/*
 * Drives the battle result scene as a set of pages, and each page decides by TransitMode whether
 * it is on. After common scene initialization, Start builds and registers seven pages. In the
 * SceneFadeOut callback it then transits to the start page, with BattleResult_MainRewardPrepare as
 * the fallback. The usual path runs from the prepare page to the main reward, then the guest
 * reward, a FriendList request, the first meeting page, and finally SetMoveNextScecen, which loads
 * the next scene. Friend request confirmation and the two payment dialogs open over these pages on
 * demand, and both payment windows send their OK click to OnClickPaymentItemOk.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Net;

#region PAGE BattleResultPageManager
/// <summary>
/// Holds the page instances and the scene-level click handlers; the nested page classes below reach
/// its public data through brpm.
/// </summary>
public class BattleResultPageManager : ManagerPageBase 
{
    /// <summary>
    /// Root transforms, one per page, passed to each page constructor in Start; the two payment
    /// roots are also used when the payment windows are first created.
    /// </summary>
    public Transform rootPageBattleResultMainReward;
    public Transform rootPageBattleResultGuestReward;
    public Transform rootPageBattleResultFirstMeeting;
    public Transform rootPageBattleResultMainRewardPrepare;
    public Transform rootPagePaymentItem;
    public Transform rootPagePaymentItemReward;
    public Transform rootPageBattleResultFriendRequestConfirm;

    /// <summary>
    /// References are kept for the pages that other methods call directly; the guest reward and
    /// prepare pages are registered without a stored reference.
    /// </summary>
    private PageBattleResultMainReward pageBattleResultMainReward;
    private PageBattleResultFirstMeeting pageBattleResultFirstMeeting;
    private PagePaymentItem pagePaymentItem;
    private PagePaymentItemReward pagePaymentItemReward;
    private PageBattleResultFriendRequestConfirm pageBattleResultFriendRequestConfirm;

    #region PARAM
    // BattleResultFirstMeeting
    [Serializable]
    public class DataPageBattleResultFirstMeeting
	{
        /// <summary>
        /// FriendListItemList collects every item the first meeting page creates, shown or hidden,
        /// and FriendListGrid is enabled once they are parented under it.
        /// </summary>
        public GameObject FriendListPrefab;
        public UIGrid FriendListGrid;
        public List<FriendListItem> FriendListItemList;
        /// <summary>
        /// Shown only when the mission result carries a meet bonus, with DialogLabel holding its
        /// formatted text.
        /// </summary>
        public GameObject FirstMeetingDialog;
        public UILabel DialogLabel;

        public GameObject missionSubjectPrefab;
        public Transform missionSubjectParent;
        public MissionSubject missionSubject;
        public ResultHostDialog resultHostDialog;

        /// <summary>
        /// Creates the MissionSubject from the prefab under missionSubjectParent on the first call
        /// and reuses it afterwards, so repeated calls only refresh its mission data; if creation
        /// yields null, the data is not set and the next call tries to create it again.
        /// </summary>
        public void CreateMissionListItemObject(SelectMissionData _selectMissionData)
        {
            if (missionSubject == null)
            {
                missionSubject = ResourceManager.CreateObject<MissionSubject>(missionSubjectPrefab, missionSubjectParent);
            }
            if (missionSubject != null)
            {
                missionSubject.SetMissionData(_selectMissionData);
            }
        }
	}

    // BattleResultGuestReward
    [Serializable]
    public class DataPageBattleResultGuestReward
    {
        public GameObject missionSubjectPrefab;
        public Transform missionSubjectParent;
        public MissionSubject missionSubject;
        /// <summary>
        /// Hidden when tapped, and set active again by the guest reward page once its drop view
        /// reports it has ended.
        /// </summary>
        public GameObject okButton;
        /// <summary>
        /// Read once by the guest reward page constructor, which fixes its pivot to the top and
        /// locks the list.
        /// </summary>
        public DropViewController StageDropViewController;

        /// <summary>
        /// Same create-once, refresh-every-call pattern as the first meeting data, used by the
        /// guest reward page when it starts.
        /// </summary>
        public void CreateMissionListItemObject(SelectMissionData _selectMissionData)
        {
            if (missionSubject == null)
            {
                missionSubject = ResourceManager.CreateObject<MissionSubject>(missionSubjectPrefab, missionSubjectParent);
            }
            if (missionSubject != null)
            {
                missionSubject.SetMissionData(_selectMissionData);
            }
        }
    }

    // BattleResultMainReward
    [Serializable]
    public class DataPageBattleResultMainReward
    {
        public GameObject missionSubjectPrefab;
        public Transform missionSubjectParent;
        public MissionSubject missionSubject;
        /// <summary>
        /// Hidden on tap by OnClickPageBattleResult_MainReward before the move to the guest reward
        /// page.
        /// </summary>
        public GameObject okButton;
        public ResultHostDialog resultHostDialog;

        /// <summary>
        /// Same create-once pattern; called from PageBattleResultMainReward.Open before the dialog
        /// opens.
        /// </summary>
        public void CreateMissionListItemObject( SelectMissionData _selectMissionData )
        {
            if( missionSubject == null )
            {
                missionSubject = ResourceManager.CreateObject< MissionSubject >( missionSubjectPrefab, missionSubjectParent );
            }
            if( missionSubject != null )
            {
                missionSubject.SetMissionData( _selectMissionData );
            }
        }
    }

    // PaymentItem
    [Serializable]
    public class DataPagePaymentItem : CommonDialogSetting
    {
        /// <summary>
        /// Set by PagePaymentItem.Open and invoked from OnClickPaymentItemOk when OK is pressed
        /// while BattleResult_PaymentItem is the transit target.
        /// </summary>
        public System.Action okCallback;
        /// <summary>
        /// Rewards shown by the dialog, assigned in Open before the transit so the page's Start can
        /// pass them to SetPaymentItemDialog.
        /// </summary>
        public List<BoxData> rewardList;
        public PaymentItemDialog paymentItemDialog;
        public UILabel presentMessageLabel;

        /// <summary>
        /// Shrinks both backgrounds by the message label's height and is called after UpdateUI in
        /// the page's Start; for example, a 300-high window with a 40-high label becomes 260.
        /// </summary>
        public void adjustHeight()
        {
            windowBg.height -= presentMessageLabel.height;
            originalBg.height -= presentMessageLabel.height;
        }
    }

    // PaymentItemReward
    [Serializable]
    public class DataPagePaymentItemReward : CommonDialogSetting
    {
        /// <summary>
        /// Mirrors DataPagePaymentItem but is driven by PagePaymentItemReward and the
        /// BattleResult_PaymentItemReward transit mode.
        /// </summary>
        public System.Action okCallback;
        public List<BoxData> rewardList;
        public PaymentItemDialog paymentItemDialog;
        public UILabel presentMessageLabel;

        public void adjustHeight()
        {
            windowBg.height -= presentMessageLabel.height;
            originalBg.height -= presentMessageLabel.height;
        }
    }

    /// <summary>
    /// Serialized data blocks read by the nested pages; the guest reward block must be filled
    /// before Start builds the pages, because that page's constructor reads it at once.
    /// </summary>
    public DataPageBattleResultFirstMeeting dataPageBattleResultFirstMeeting;
    public DataPageBattleResultGuestReward dataPageBattleResultGuestReward;
    public DataPageBattleResultMainReward dataPageBattleResultMainReward;
    public DataPagePaymentItem dataPagePaymentItem;
    public DataPagePaymentItemReward dataPagePaymentItemReward;
    #endregion PARAM

    // BattleResultPageManager START
    private IEnumerator Start()
    {
        // Coroutine form of Start: yields one frame at a time until common scene initialization is
        // done, so no page is built before then.
        while(!SceneManager.isInitializeCommon )
        {
            yield return null;
        }
        
        // Each page reports through isOnTransitMode which transit modes it belongs to; the main
        // reward page, for example, also answers true for both payment modes.
        pageBattleResultMainReward = new PageBattleResultMainReward(this, rootPageBattleResultMainReward);
        this.pages.AddPage(pageBattleResultMainReward);

        // The guest reward constructor reads dataPageBattleResultGuestReward and its drop view
        // controller right away.
        this.pages.AddPage(new PageBattleResultGuestReward(this, rootPageBattleResultGuestReward));

        pageBattleResultFirstMeeting = new PageBattleResultFirstMeeting(this, rootPageBattleResultFirstMeeting);
        this.pages.AddPage(pageBattleResultFirstMeeting);

        this.pages.AddPage(new PageBattleResultMainRewardPrepare(this, rootPageBattleResultMainRewardPrepare));

        pagePaymentItem = new PagePaymentItem(this, rootPagePaymentItem);
        this.pages.AddPage(pagePaymentItem);

        pagePaymentItemReward = new PagePaymentItemReward(this, rootPagePaymentItemReward);
        this.pages.AddPage(pagePaymentItemReward);

        pageBattleResultFriendRequestConfirm = new PageBattleResultFriendRequestConfirm(this, rootPageBattleResultFriendRequestConfirm);
        this.pages.AddPage(pageBattleResultFriendRequestConfirm);

        // The start transit and the isReady flag are set inside the SceneFadeOut callback;
        // CheckStartTransitMode gets BattleResult_MainRewardPrepare as the fallback along with
        // ed.transitParam.
        cm.SceneFadeOut( ( ) =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.BattleResult_MainRewardPrepare, ed.transitParam));
            isReady = true;
        });
    }

    // BattleResultPageManager OnEnable
    void OnEnable( )
    {
        // When common initialization is already complete at enable time, performs the same
        // fade-out, start transit and isReady step that Start performs after its wait.
        if( SceneManager.isInitializeCommon )
        {
            cm.SceneFadeOut( ( ) =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.BattleResult_MainRewardPrepare, ed.transitParam));
                isReady = true;
            });
        }
    }

    // BattleResultPageManager Awake
    public override void Awake()
    {
        // SetParam runs after base.Awake and tags the manager with SceneBattleResult.
        base.Awake();
        SetParam( SceneList.SceneBattleResult );
    }

    // BattleResultPageManager Update
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Chooses and loads the scene that follows the result screen.
    /// </summary>
    public void SetMoveNextScecen()
    {
        // Goes home when the character count is over getCharaListMax or when playing as a
        // multiplayer guest; only otherwise does the stage category decide. For example, Story
        // with isLastMission true loads the mission scene in Mission_Story_Stage_Normal.
        if( ed.getPlayerCharaCount > ed.getCharaListMax || ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest )
        {
            sm.LoadScene( SceneList.SceneHome, TransitMode.Home_Home );
        }
        else
        {
            // stageTypeIndex is cast straight to StageCategory; a category other than Story, Hard
            // or Event matches no case and loads nothing.
            GameConfig.StageCategory stageType = ( GameConfig.StageCategory )ed.stageTypeIndex;
            switch( stageType )
            {
                case GameConfig.StageCategory.Story:
                    // In each of the three categories, isLastMission picks the Stage transit mode,
                    // otherwise the Mission mode.
                    if( ed.userInfo.selectMissionData.isLastMission )
                    {
                        sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal );
                    }
                    else
                    {
                        sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Mission_Normal );
                    }
                    break;
                case GameConfig.StageCategory.Hard:
                    if( ed.userInfo.selectMissionData.isLastMission )
                    {
                        sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Stage_Hard );
                    }
                    else
                    {
                        sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Story_Mission_Hard );
                    }
                    break;
                case GameConfig.StageCategory.Event:
                    if( ed.userInfo.selectMissionData.isLastMission )
                    {
                        sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Event_Stage );
                    }
                    else
                    {
                        sm.LoadScene( SceneList.SceneMission, TransitMode.Mission_Event_Mission );
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Wraps a single item type and amount into a one-entry BoxData list, with the type cast to
    /// uint, and opens it through pagePaymentItem, which exists only after Start has built the
    /// pages.
    /// </summary>
    public void OpenPaymentDialog( GameConfig.PresentItemType _type, uint _num, Action _okCallback )
    {
        BoxData boxData = new BoxData ((uint) _type, _num);
        List<BoxData> boxDataList = new List<BoxData> ();
        boxDataList.Add (boxData);

        pagePaymentItem.Open (boxDataList, _okCallback);
    }

    /// <summary>
    /// List overload; the callback runs from OnClickPaymentItemOk when the player confirms.
    /// </summary>
    public void OpenPaymentDialog( List<BoxData> _rewardList, Action _okCallback )
    {
        pagePaymentItem.Open(_rewardList, _okCallback);
    }

    /// <summary>
    /// Same single-item wrapping as OpenPaymentDialog, but routed to the reward variant and its
    /// BattleResult_PaymentItemReward mode.
    /// </summary>
    public void OpenPaymentRewardDialog( GameConfig.PresentItemType _type, uint _num, Action _okCallback )
    {
        BoxData boxData = new BoxData ((uint) _type, _num);
        List<BoxData> boxDataList = new List<BoxData> ();
        boxDataList.Add (boxData);

        pagePaymentItemReward.Open (boxDataList, _okCallback);
    }

    public void OpenPaymentRewardDialog( List<BoxData> _rewardList, Action _okCallback )
    {
        pagePaymentItemReward.Open(_rewardList, _okCallback);
    }

    #region OPEN CLOSE DIALOGS

    /// <summary>
    /// Last step of the result flow: after the select sound, either shows the application review
    /// prompt or goes straight to SetMoveNextScecen.
    /// </summary>
    public void OnClickFirstMeetingOk()
    {
        SingleObject< AudioManager >.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject< ExternalData >.instance.getSEVolume );
        if(ed.IsOpenReview())
        {
            // Both dialog answers close the dialog first and then move on; yes also opens the
            // store URL from startUpData before leaving.
            cm.OpenCommonDialog(CommonManager.CommonDialogType.ApplicationReviewConfirm,
                (dialogYes) =>
                {
                    dialogYes();
                    Application.OpenURL(ed.nm.startUpData.url_store);
                    SetMoveNextScecen();
                },
                (dialogNo) =>
                {
                    dialogNo();
                    SetMoveNextScecen();
                }
            );
        }
        else
        {
            SetMoveNextScecen();
        }
    }


    public void OnClickPageBattleResult_MainReward() {
        // Hides the OK button before moving to the guest reward page.
        sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(false);

        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

        sm.TransitTo( TransitMode.BattleResult_GuestReward );
    }

    public void OnClickPageBattleResultGuestReward()
    {
		sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.okButton.SetActive(false);

		SingleObject< AudioManager >.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject< ExternalData >.instance.getSEVolume );

        // The first meeting page is entered only after the FriendList response returns OK; any
        // other status shows the network conflict dialog and restarts from the boot scene at
        // Boot_Top.
        nm.FriendList( ( res ) =>
        {
            Net.StatusCode statusCode = ( Net.StatusCode )res.status_code;
            switch( statusCode )
            {
                case StatusCode.OK:
                    sm.TransitTo( TransitMode.BattleResult_FirstMeeting );
                    break;
                default:
                    cm.OpenConfirmDialog( CommonManager.ConfirmDialogType.NetworkConflict, ( dialogYes ) => {
                        dialogYes( );
                        SingleObject< SceneManager >.instance.LoadScene( SceneList.SceneBoot, TransitMode.Boot_Top );
                    });
                    break;
            }
        } );   
    }

    /// <summary>
    /// Leaves the results immediately for the home scene, without the review prompt or the stage
    /// routing.
    /// </summary>
    public void OnClickExitReward()
    {
        sm.LoadScene( SceneList.SceneHome, TransitMode.Home_Home );
    }

    /// <summary>
    /// Shared OK handler for both payment windows, wired in at CreateWindow. ed.transitParam.to
    /// tells which dialog is up; the matching okCallback runs, with a select sound, only if one was
    /// given, and in every case the page then transits to BattleResult_MainReward.
    /// </summary>
    public void OnClickPaymentItemOk()
    {
        switch( (TransitMode)ed.transitParam.to )
        {
            case TransitMode.BattleResult_PaymentItemReward:
                if (dataPagePaymentItemReward.okCallback != null)
                {
                    SingleObject< AudioManager >.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject< ExternalData >.instance.getSEVolume );
                    dataPagePaymentItemReward.okCallback();
                }
                break;

            case TransitMode.BattleResult_PaymentItem:
                if (dataPagePaymentItem.okCallback != null)
                {
                    SingleObject< AudioManager >.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject< ExternalData >.instance.getSEVolume );
                    dataPagePaymentItem.okCallback();
                }
                break;
        }

        TransitPage( TransitMode.BattleResult_MainReward );
    }

    /// <summary>
    /// Forwards to the confirm page, which stores the item and the flag before its transit.
    /// </summary>
    public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
    {
        pageBattleResultFriendRequestConfirm.Open(_friendListItem, _isOK);
    }

    #endregion OPEN CLOSE DIALOGS


#region PageBattleResultMainReward
/// <summary>
/// Main reward page, opened by the prepare page and shown through the ResultHostDialog from
/// dataPageBattleResultMainReward.
/// </summary>
[Serializable]
public class PageBattleResultMainReward : PageBase
{
    public bool IsInit = false;
    private BattleResultPageManager.DataPageBattleResultMainReward _reward;
    /// <summary>
    /// Reads the manager's main reward data on first use and caches it; Start clears the cache so
    /// each start reads it again.
    /// </summary>
    private BattleResultPageManager.DataPageBattleResultMainReward reward
    {
        get
        {
            if (_reward == null) _reward = brpm.dataPageBattleResultMainReward;
            return _reward;
        }
    }

    private ResultHostDialog _dialog;
    private ResultHostDialog dialog
    {
        get
        {
            // Uses Unity's object truth test, so a destroyed dialog also counts as missing and is
            // fetched again from reward.
            if (!_dialog) _dialog = reward.resultHostDialog;
            return _dialog;
        }
    }

    private CommonPageManager.DataPageCommon _pageCommon;
    private CommonPageManager.DataPageCommon pageCommon
    {
        get
        {
            // Cached common page data, also cleared in Start.
            if (_pageCommon == null) _pageCommon = cm.pageManager.dataPageCommon;
            return _pageCommon;
        }
    }

    public PageBattleResultMainReward( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    public override void Start()
    {
        base.Start();
        // Clearing the caches before the first getter call makes this start pick up the current
        // manager and common page data.
        _pageCommon = null;
        _reward = null;

        // PageStart and enabling the footer collider are undone in End by PageEnd and disabling
        // it, so the two steps stay paired.
        dialog.PageStart();
        pageCommon.FooterColliderEnableWithoutUICamera(true);
    }
 
    public override void End()
    {
        base.End();
        dialog.PageEnd();
        pageCommon.FooterColliderEnableWithoutUICamera(false);
    }

    public override void Update()
    {
		base.Update();

        // During a tutorial the full footer collider is enabled on every frame, in addition to the
        // Start-time call that leaves out the UI camera.
        if(mpb.ed.isNowTutorialPlay)
        {
            pageCommon.FooterColliderEnable(true);
        }
	}

    public override bool isOnTransitMode( TransitMode transitMode )
    {
        // Solo and host players see this page for the main reward and for both payment modes, so
        // the payment dialogs appear with it. A guest sees it only for BattleResult_MainReward,
        // and any other play mode returns false.
        switch(mpb.ed.GetMissionPlayMode())
        {
            case ExternalData.MissionPlayMode.Solo:
            case ExternalData.MissionPlayMode.MultiHost:
                return (transitMode == TransitMode.BattleResult_MainReward || transitMode == TransitMode.BattleResult_PaymentItem || TransitMode.BattleResult_PaymentItemReward == transitMode );
            case ExternalData.MissionPlayMode.MultiGuest:
                return ( TransitMode.BattleResult_MainReward == transitMode );
        }
        return false;
    }

    #region OPEN CLOSE DIALOGS
    /// <summary>
    /// Fills the mission subject from the selected mission, opens the dialog, then transits; this
    /// page's isOnTransitMode accepts the mode it transits to.
    /// </summary>
    public void Open()
    {
        SelectMissionData _selectMissionData = mpb.ed.userInfo.selectMissionData;
        reward.CreateMissionListItemObject(_selectMissionData);

        dialog.Open();

        mpb.sm.TransitTo(TransitMode.BattleResult_MainReward);
    }
    #endregion OPEN CLOSE DIALOGS
}
#endregion BattleResultMainReward


#region PageBattleResultGuestReward
// PageBattleResultGuestReward
[Serializable]
public class PageBattleResultGuestReward : PageBase
{
    /// <summary>
    /// Read from the manager on each access, with no caching.
    /// </summary>
    private BattleResultPageManager.DataPageBattleResultGuestReward            _dataPageBattleResultGuestReward            { get{ return brpm.dataPageBattleResultGuestReward;      } }

    private DropViewController dvc;

    /// <summary>
    /// Runs in the manager's Start, so the drop view controller must already be assigned; it is set
    /// to a top pivot and a locked list once here.
    /// </summary>
    public PageBattleResultGuestReward( ManagerPageBase mpb, Transform root ) : base( mpb, root )
    { 
        dvc = _dataPageBattleResultGuestReward.StageDropViewController;
        dvc.SetDropPivot(DropViewController.DropPivot.Top);
        dvc.SetListLock(true);
    }

    public override void Start()
    {
		base.Start();
        // IsUpdateStart is read before Initialize so it reflects the state before this start. When
        // it was already set, Start returns after Initialize and skips creating the mission
        // subject and enabling the footer collider.
        bool isUpdateStart = dvc.IsUpdateStart();
        dvc.Initialize();
        if (isUpdateStart)
        {
            return;
        }
        SelectMissionData _selectMissionData = mpb.ed.userInfo.selectMissionData;
        _dataPageBattleResultGuestReward.CreateMissionListItemObject(_selectMissionData);

        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);
    }

    public override void End()
    {
        // Closes the drop view before base End; the footer collider is then disabled, matching
        // Start.
        dvc.Close();
        base.End();
        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);
	}

	public override void Update()
	{
        base.Update();
        // Once the drop view has ended, the OK button is set active on every frame, reached
        // through the scene cache rather than the local data property.
        if (dvc.IsEnd())
        {

            SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.okButton.SetActive(true);
        }
    }

    public override bool isOnTransitMode( TransitMode transitMode )
    {
        // Mirror of the main reward rule: hosts and solo players see this page only for
        // BattleResult_GuestReward, while guests also keep it for both payment modes.
        switch(mpb.ed.GetMissionPlayMode())
        {
            case ExternalData.MissionPlayMode.Solo:
            case ExternalData.MissionPlayMode.MultiHost:
                return (TransitMode.BattleResult_GuestReward == transitMode);
            case ExternalData.MissionPlayMode.MultiGuest:
                return ( transitMode == TransitMode.BattleResult_GuestReward || transitMode == TransitMode.BattleResult_PaymentItem || TransitMode.BattleResult_PaymentItemReward == transitMode );
        }
        return false;
    }
}
#endregion PageBattleResultGuestReward

#region PageBattleResultFirstMeeting
// PageBattleResultFirstMeeting
[Serializable]
public class PageBattleResultFirstMeeting : PageBase
{
    /// <summary>
    /// Same lazy cache as the main reward page, but Start never clears it.
    /// </summary>
    private BattleResultPageManager.DataPageBattleResultFirstMeeting _reward;
    private BattleResultPageManager.DataPageBattleResultFirstMeeting reward
    {
        get
        {
            if (_reward == null) _reward = brpm.dataPageBattleResultFirstMeeting;
            return _reward;
        }
    }

    private ResultHostDialog _dialog;
    private ResultHostDialog dialog
    {
        get
        {
            if (!_dialog) _dialog = reward.resultHostDialog;
            return _dialog;
        }
    }

    /// <summary>
    /// Uncached view of the same manager data, used by the friend list setup.
    /// </summary>
    private BattleResultPageManager.DataPageBattleResultFirstMeeting _dataPageBattleResultFirstMeeting { get { return brpm.dataPageBattleResultFirstMeeting; } }

    public PageBattleResultFirstMeeting( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    public override void Start()
    {
        // Open is called before base.Start and again at the top of every Update; because the
        // mission subject is created only once, later calls just set its mission data again.
        brpm.pageBattleResultFirstMeeting.Open();

        base.Start();

        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);
    }

    /// <summary>
    /// Disables the footer collider that Start enabled.
    /// </summary>
    public override void End()
    {
        base.End();
        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);
    }

    public override void Update()
    {
        brpm.pageBattleResultFirstMeeting.Open();

        base.Update();
        // The setup below runs only while isOnChanged and isOn both hold; each run sets the friend
        // list type that the result friend request items use.
        if (isOnChanged && isOn)
        {

            mpb.ed.friendListType = ExternalData.FriendListType.ResultFriendRequest;
            ExternalData.MissionResultData missionResultData = mpb.ed.missionResultData;
            // For example, a meetBonusNum of 3 shows the dialog with 3 formatted into the
            // system_175 text; zero hides it and clears the label.
            if (missionResultData.meetBonusNum > 0)
            {
                _dataPageBattleResultFirstMeeting.FirstMeetingDialog.SetActive(true);
                _dataPageBattleResultFirstMeeting.DialogLabel.text = string.Format(mpb.ed.GetLanguageData("system_175"), missionResultData.meetBonusNum);
            }
            else
            {
                _dataPageBattleResultFirstMeeting.FirstMeetingDialog.SetActive(false);
                _dataPageBattleResultFirstMeeting.DialogLabel.text = string.Empty;
            }

            List<FriendData> friendDataList = mpb.ed.getFirstMeetingPlayerList;

            // With no first meeting players the method returns here, so no items are created and
            // FriendListGrid is not enabled.
            if (friendDataList.Count == 0) return; // set friend_list is empty

            // FriendListItem
            for (int index = 0; index < 2; index++)
            {
                // Each slot is a new FriendListItem instantiated from FriendListPrefab under the
                // grid's transform.
                FriendListItem go = ResourceManager.CreateObject<FriendListItem>(_dataPageBattleResultFirstMeeting.FriendListPrefab, _dataPageBattleResultFirstMeeting.FriendListGrid.transform);

                if (index < friendDataList.Count)
                {
                    go.gameObject.SetActive(true);
                    go.SetFriestMeetingRequestFriendState(friendDataList[index]);
                    go.SetResultFriendRequestState();

                    // 申請するボタンをグレー表示にする処理
                    if (mpb.nm.friendListData.friend_list.Count > 0 && mpb.nm.friendListData.friend_list.ContainsKey(friendDataList[index].player_id.ToString()))
                    {
                        go.resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                    }
                }
                else
                {
                    go.gameObject.SetActive(false);
                }

                // リストに格納
                _dataPageBattleResultFirstMeeting.FriendListItemList.Add(go);
            }

            // The grid is enabled only after the items have been parented under it.
            _dataPageBattleResultFirstMeeting.FriendListGrid.enabled = true;
        }
    }

    public override bool isOnTransitMode( TransitMode transitMode )
    {
        // Stays on while the request confirmation is up, so the friend list remains behind it.
        return transitMode == TransitMode.BattleResult_FirstMeeting ||
            TransitMode.BattleResult_Friend_RequestConfirm == transitMode;
    }

    #region OPEN CLOSE DIALOGS
    public void Open()
    {
        SelectMissionData _selectMissionData = mpb.ed.userInfo.selectMissionData;
        reward.CreateMissionListItemObject(_selectMissionData);
    }
    #endregion OPEN CLOSE DIALOGS
}
#endregion PageBattleResultFirstMeeting

#region PageBattleResultFriendRequestConfirm
/// <summary>
/// Confirmation page for sending or cancelling a friend request from the first meeting list; all of
/// its work happens in Update, after Open has set the target.
/// </summary>
[Serializable]
public class PageBattleResultFriendRequestConfirm : PageBase
{
    /// <summary>
    /// Set by Open: true opens the send-request dialog, false the cancel dialog.
    /// </summary>
    private bool isOK;
    private FriendListItem friendListItem;

    public PageBattleResultFriendRequestConfirm( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    public override void Start()
    {
        base.Start();
        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);
    }

    public override void End()
    {
        base.End();
        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);
    }

    public override void Update()
    {
        base.Update();

        if (isOnChanged && isOn) 
        {
            // Both branches read friendListItem, so Open must have set it before the transit turns
            // this page on.
            Net.FriendData friendData = friendListItem.friendData;
            string str_request = string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name);
            FriendListItem.ResultFriendRequest resultFriendRequest = friendListItem.resultFriendRequest;
            if (isOK)
            {

                // The positive button closes the dialog and sends the request by player id; the
                // negative one closes it and returns to BattleResult_FirstMeeting.
                // friendDialogClose is null-checked before each call.
                cm.OpenCommonFriendDialog(friendData
                    , mpb.ed.GetLanguageData("system_134"), str_request
                    , mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052")
                    , (friendDialogClose) =>
                    {
                        List<ulong> player_id_list = new List<ulong>();
                        player_id_list.Add(friendData.player_id);

                        if (friendDialogClose != null)
                        {
                            friendDialogClose();
                        }

                        mpb.ed.nm.Request(friendData.player_id,
                            (res) =>
                            {
                                // Captured when the response arrives; a non-null friend page
                                // manager means the reply reloads that friend list on the request
                                // tab instead of returning to the first meeting page.
                                FriendPageManager fpm = mpb.sm.GetNowSceneCache().friendPageManager;

                                StatusCode statusCode = (StatusCode)res.status_code;
                                switch (statusCode)
                                {
                                    case StatusCode.OK:
                                        // OK, already requested and already friend all gray out
                                        // the request button; they differ only in the confirm
                                        // dialog type and its text argument.
                                        resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);

                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply,
                                            (closeDialog) =>
                                            {
                                                closeDialog();

                                                if (fpm != null)
                                                {
                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    fpm.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                }
                                                else
                                                {
                                                    mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
                                                }
                                            },
                                            friendData.player_name
                                        );
                                        break;
                                    case StatusCode.AlreadyFriendRequest:
                                        resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                        // 申請済み
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest,
                                            (closeDialog) =>
                                            {
                                                closeDialog();

                                                if (fpm != null)
                                                {
                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    fpm.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                }
                                                else
                                                {
                                                    mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
                                                }
                                            },
                                            string.Empty
                                        );
                                        break;
                                    case StatusCode.AlreadyFriend:
                                        resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                        // すでに友達
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready,
                                            (closeDialog) =>
                                            {
                                                closeDialog();

                                                if (fpm != null)
                                                {
                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    fpm.friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                }
                                                else
                                                {
                                                    mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
                                                }
                                            },
                                            string.Empty
                                        );
                                        break;
                                    // Any other status shows the network conflict dialog and
                                    // reloads the boot scene at Boot_Top.
                                    default:
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
                                        {
                                            dialogYes();
                                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                        });
                                        break;
                                }
                            }
                        );
                    }
                    , (friendDialogClose) =>
                    {
                        if (friendDialogClose != null)
                        {
                            friendDialogClose();
                        }

                        mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
                    }
                    , false
                );
            }
            else
            {
                // 友達リクエストのキャンセル確認ダイアログを開く
                cm.OpenCommonFriendDialog(friendData
                    , mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56")
                    , mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052")
                    , (friendDialogClose) =>
                    {
                        List<ulong> playerIdList = new List<ulong>();
                        playerIdList.Add(friendData.player_id);

                        if (friendDialogClose != null)
                        {
                            friendDialogClose();
                        }

                        // キャンセルのリクエストを投げる
                        mpb.ed.nm.Cancel(1, playerIdList.ToArray(),
                            (res) =>
                            {
                                // When the cancel reply arrives, OK confirms the cancel and
                                // AlreadyFriend shows the irreversible notice. Both then reload
                                // the friend page's request tab when one is cached, or return to
                                // BattleResult_FirstMeeting.
                                StatusCode statusCode = (StatusCode)res.status_code;
                                switch (statusCode)
                                {
                                    case StatusCode.OK:
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel, (closeDialog) =>
                                        {
                                            closeDialog();
                                            mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                            FriendPageManager fpm = mpb.sm.GetNowSceneCache().friendPageManager;
                                            if (fpm != null) fpm.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                            else mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
                                        });
                                        break;
                                    case StatusCode.AlreadyFriend:
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible, (closeDialog) =>
                                        {
                                            closeDialog();
                                            mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                            FriendPageManager fpm = mpb.sm.GetNowSceneCache().friendPageManager;
                                            if (fpm != null) fpm.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                            else mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
                                        });
                                        break;
                                    default:
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
                                        {
                                            dialogYes();
                                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                        });
                                        break;
                                }
                            }
                        );
                    }
                    , (friendDialogClose) =>
                    {
                        if (friendDialogClose != null)
                        {
                            friendDialogClose();
                        }

                        mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
                    }
                    , false
                );
            }
        }
    }

    public override bool isOnTransitMode( TransitMode transitMode )
    {
        return TransitMode.BattleResult_Friend_RequestConfirm == transitMode;
    }

    #region OPEN CLOSE DIALOGS
    /// <summary>
    /// Stores the item and the send-or-cancel flag before the transit, so Update sees them when the
    /// page turns on.
    /// </summary>
    public void Open( FriendListItem _friendListItem, bool _isOK)
    {
        isOK = _isOK;
        friendListItem = _friendListItem;
        mpb.sm.TransitTo( TransitMode.BattleResult_Friend_RequestConfirm );
    }
    #endregion OPEN CLOSE DIALOGS
}
#endregion PageBattleResultFriendRequestConfirm

#region PageBattleResultMainRewardPrepare
/// <summary>
/// Bridge page for the start transit: when it turns on, it opens the main reward page, which
/// transits on to BattleResult_MainReward.
/// </summary>
public class PageBattleResultMainRewardPrepare : PageBase
{
    public PageBattleResultMainRewardPrepare( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    public override void Start()
    {
        base.Start();
    }

    public override void End()
    {
        base.End();
    }

    public override void Update()
    {
        base.Update();
        // Open runs only while isOnChanged and isOn both hold.
        if (isOnChanged && isOn)
        {
            brpm.pageBattleResultMainReward.Open();
        }
    }

    public override bool isOnTransitMode( TransitMode transitMode )
    {
        return (TransitMode.BattleResult_MainRewardPrepare == transitMode);
    }
}
#endregion PageBattleResultMainRewardPrepare

#region PAGE PaymentItem
// PagePaymentItem
[Serializable]
public class PagePaymentItem : PageBase
{
    /// <summary>
    /// Uncached view of the manager's payment data.
    /// </summary>
    private BattleResultPageManager.DataPagePaymentItem pagePaymentItem          { get{ return brpm.dataPagePaymentItem;    } }

    public PagePaymentItem( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    public override void Start()
    {
		base.Start();

        // The reward sound plays on every start, before the dialog content is set.
        SingleObject< AudioManager >.instance.SE_UI_play( AudioManager.SE_Type.SE_SPACIAL_REWARD, SingleObject< ExternalData >.instance.getSEVolume );  

        // All four listed payment types make the same SetPaymentItemDialog call; any other type
        // leaves the dialog content as it was.
        switch( mpb.ed.paymentItemType )
        {
        case ExternalData.PaymentItemType.SubMissionClear:
            {
                pagePaymentItem.paymentItemDialog.SetPaymentItemDialog (pagePaymentItem.rewardList, mpb.ed );
            }
            break;

        case ExternalData.PaymentItemType.MissionFirstClear:
            {
                pagePaymentItem.paymentItemDialog.SetPaymentItemDialog (pagePaymentItem.rewardList, mpb.ed );
            }
            break;

        case ExternalData.PaymentItemType.PvP_FloorUp:
            {
                pagePaymentItem.paymentItemDialog.SetPaymentItemDialog (pagePaymentItem.rewardList, mpb.ed );
            }
            break;
        case ExternalData.PaymentItemType.Purchase_Bonus:
            {
                pagePaymentItem.paymentItemDialog.SetPaymentItemDialog (pagePaymentItem.rewardList, mpb.ed);
            }
            break;
        }

        // BonusLabel.text is read after the switch, so SetState gets the label as the dialog setup
        // left it; the close callback only closes the dialog.
        string ok_text = brpm.ed.GetLanguageData("system_435");
        pagePaymentItem.SetState ( ok_text, pagePaymentItem.paymentItemDialog.BonusLabel.text , null, ( closeDialog ) => {
            closeDialog();
        } );
        // UpdateUI runs before adjustHeight, so the heights are reduced after the UI update; the
        // system collider enabled after them is disabled again in End.
        pagePaymentItem.UpdateUI();

        pagePaymentItem.adjustHeight();

       SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
    }

    public override void End()
    {
        base.End();

        // Closes the dialog and disables the system collider that Start enabled.
        cm.CloseDialog();
       SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);

    }

	public override void Update()
	{
        base.Update();
	}

    public override bool isOnTransitMode( TransitMode transitMode )
    {
        return (TransitMode.BattleResult_PaymentItem == transitMode);
    }

    /// <summary>
    /// Creates the window once and wires its OK button to the manager's shared
    /// OnClickPaymentItemOk; later opens reuse it.
    /// </summary>
    public void Open( List<BoxData> _rewardList, System.Action _yesCallback )
    {
        if(pagePaymentItem.window == null) pagePaymentItem.CreateWindow( brpm.rootPagePaymentItem, brpm.OnClickPaymentItemOk, null, pagePaymentItem.paymentItemDialog.BonusLabel );

		pagePaymentItem.window.RemoveTutorialEvent();

        // The callback and rewards are stored before TransitTo so the page's Start reads the new
        // values.
        pagePaymentItem.okCallback = _yesCallback;
        pagePaymentItem.rewardList = _rewardList;
        mpb.sm.TransitTo( TransitMode.BattleResult_PaymentItem );
    }

}
#endregion PAGE PaymentItem

#region PAGE PaymentItemReward
// PagePaymentItemReward
[Serializable]
public class PagePaymentItemReward : PageBase
{
    /// <summary>
    /// Same as PagePaymentItem, but bound to the reward data and BattleResult_PaymentItemReward.
    /// </summary>
    private BattleResultPageManager.DataPagePaymentItemReward pagePaymentItemReward          { get{ return brpm.dataPagePaymentItemReward;    } }

    public PagePaymentItemReward( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    public override void Start()
    {
        base.Start();

        SingleObject< AudioManager >.instance.SE_UI_play( AudioManager.SE_Type.SE_SPACIAL_REWARD, SingleObject< ExternalData >.instance.getSEVolume );

        // Same four-type switch as the payment item page, writing into the reward dialog.
        switch( mpb.ed.paymentItemType )
        {
            case ExternalData.PaymentItemType.SubMissionClear:
            {
                pagePaymentItemReward.paymentItemDialog.SetPaymentItemDialog (pagePaymentItemReward.rewardList, mpb.ed );
            }
            break;

            case ExternalData.PaymentItemType.MissionFirstClear:
            {
                pagePaymentItemReward.paymentItemDialog.SetPaymentItemDialog (pagePaymentItemReward.rewardList, mpb.ed );
            }
            break;

            case ExternalData.PaymentItemType.PvP_FloorUp:
            {
                pagePaymentItemReward.paymentItemDialog.SetPaymentItemDialog (pagePaymentItemReward.rewardList, mpb.ed );
            }
            break;
            case ExternalData.PaymentItemType.Purchase_Bonus:
            {
                pagePaymentItemReward.paymentItemDialog.SetPaymentItemDialog (pagePaymentItemReward.rewardList, mpb.ed);
            }
            break;
        }

        string ok_text = brpm.ed.GetLanguageData("system_435");
        pagePaymentItemReward.SetState (ok_text, pagePaymentItemReward.paymentItemDialog.BonusLabel.text , null, (closeDialog) => {
            closeDialog();
        } );
		// As in the payment item page, the UI is updated, the heights are reduced by the message
		// label, and then the system collider is enabled.
		pagePaymentItemReward.UpdateUI();

        pagePaymentItemReward.adjustHeight();

        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
    }

    public override void End()
    {
        base.End();

        // Closes the dialog and disables the system collider that Start enabled.
        cm.CloseDialog();
        SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
    }

	public override void Update()
	{
		base.Update();
	}

    public override bool isOnTransitMode( TransitMode transitMode )
    {
        return (TransitMode.BattleResult_PaymentItemReward == transitMode);
    }

    public void Open( List<BoxData> _rewardList, System.Action _yesCallback )
    {
        // The window is created once under rootPagePaymentItemReward and shares the
        // OnClickPaymentItemOk handler, which tells the two dialogs apart by ed.transitParam.to.
        if(pagePaymentItemReward.window == null) pagePaymentItemReward.CreateWindow( brpm.rootPagePaymentItemReward, brpm.OnClickPaymentItemOk, null, pagePaymentItemReward.paymentItemDialog.BonusLabel );

		pagePaymentItemReward.window.RemoveTutorialEvent();

        // Set before the transit, as in PagePaymentItem.Open.
        pagePaymentItemReward.okCallback = _yesCallback;
        pagePaymentItemReward.rewardList = _rewardList;
        mpb.sm.TransitTo( TransitMode.BattleResult_PaymentItemReward );
    }
}
#endregion PAGE PaymentItemReward
}
#endregion PAGE BattleResultPageManager
