/*
 * Runs the unit detail scene, where one manager registers three pages and moves between them. The
 * manager waits until common initialization has finished, then registers the pages. After the
 * scene fade it opens the page chosen from the transit parameters. The status page shows the
 * selected card, installs the swipe handlers kept in ExternalData, and after a mix it plays the
 * growth animation frame by frame. The mix and evolve effect pages lower the BGM, play their
 * effect on the shared MixUXcontroller, and then go to the status page in the matching mode. The
 * flag isChangeView switches the enlarged card view, and the swipe actions are ignored while it is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

/// <summary>
/// ユニット詳細シーンのページ遷移マネージャークラスです.
/// </summary>
public class UnitDetailPageManager : ManagerPageBase
{
    /// <summary>カード詳細ミックスUXビュー用データ（ページ別）.</summary>
    [System.Serializable]
    public class DataPageMixUXView
    {
        /// <summary>
        /// Parent transform for the controller object that InitUXController creates.
        /// </summary>
        public Transform view3DContents;

        /// <summary>MIXのUXコントローラ.</summary>
        [HideInInspector]
        public MixUXcontroller uxController;

        public Transform topLayerTransform;

        /// <summary>The UX controller.</summary>
        public void InitUXController()
        {
            // A second call on the same data object returns here, so the pages constructed against
            // it share one controller.
            if (uxController)
            {
                return;
            }

            if (!uxController)
            {
                // Creates a GameObject named "ux" that carries a MixUXcontroller and parents it
                // under view3DContents through SetParentIdentity.
                uxController = new GameObject("ux", typeof(MixUXcontroller)).GetComponent<MixUXcontroller>();
                uxController.SetParentIdentity(view3DContents);
            }
        }

    }


    /// <summary>育成シーン用データ（ページ別）.</summary>
    [System.Serializable]
    public class DataPageUnitDetail
    {
        public UnitDetail unitDetail;
        public GameObject infoBg;
        public GameObject ability;
        public GameObject infoPanel;
        public GameObject tabs;
        public GameObject abilityObject;

        public UISprite changeViewSprite;

        public Camera backLayerCamera;
        public UIPanel scrollView;
        public Transform scrollViewParent;

        public BoxCollider nextCollider;
        public BoxCollider detailNextCollider;
        public BoxCollider pickUpCollider;

        /// <summary>
        /// True while the enlarged card layout is shown. OnCkickChangeView flips it, the swipe
        /// methods return early while it is set, and Start and OnEnable reset it to false after the
        /// fade.
        /// </summary>
        public bool isChangeView { get; set; }

        /// <summary>
        /// キャラ詳細描画のビュー変更時処理.
        /// </summary>
        /// <param name="_isUnitDetail">True:変更前 False:変更後</param>
        public void SetChangeViewCharaData(bool _isUnitDetail)
        {
            // When no card base exists, nothing changes: colliders, sprite and positions keep
            // their previous state.
            if (unitDetail.unitCardBase != null)
            {
                nextCollider.enabled = _isUnitDetail;
                pickUpCollider.enabled = !_isUnitDetail;

                // The clip offset and the panel position are zeroed together, so the scroll view
                // starts from its origin in either layout.
                scrollView.clipOffset = Vector2.zero;
                scrollView.transform.localPosition = Vector3.zero;

                // The card base's parent is moved, not the card itself, so the card keeps its own
                // local offset.
                Transform base_trans = unitDetail.unitCardBase.transform.parent;
                if (!_isUnitDetail)
                {
                    // Enlarged layout: only the pick-up collider is active, the button shows the
                    // enlarge sprite, the card moves to the pick-up position and the scroll area
                    // is lowered by 55 units.
                    changeViewSprite.spriteName = "charadetail_enlarge_btn";
                    base_trans.localPosition = GameConfig.UNIT_DETAIL_PICKP_POSITION;
                    scrollViewParent.localPosition = new Vector3(0.0f, -55f);
                }
                else
                {
                    // Normal layout: the next collider is active, the button shows the reduce
                    // sprite, and the card and scroll area return to their standard positions.
                    changeViewSprite.spriteName = "charadetail_reduce_btn";
                    base_trans.localPosition = GameConfig.UNIT_DETAIL_POSITION;
                    scrollViewParent.localPosition = Vector3.zero;
                }
            }
        }
    }

    /// <summary>育成シーン用データ（ページ及びパネル別）.</summary>
    [System.Serializable]
    public class DataPageUnitDetailOptionPanel
    {
        /// <summary>
        /// SetChangeViewObject shows or hides this button, and SetChangeViewButtonAvailable only
        /// toggles its collider.
        /// </summary>
        public GameObject changeViewButton;
    }

    //===============================================================
    // public変数
    //---------------------------------------------------------------
    /// <summary>カード詳細ミックスUXビュー用データ（ページ別）.</summary>
    public DataPageMixUXView dataPageMixUXView;
    /// <summary>キャラ詳細ステータスプレハブ</summary>
    public Transform rootPageDetailStatus;
    /// <summary>カード詳細ミックスUXビュープレハブ</summary>
    public Transform rootPageMixUXView;
    /// <summary>進化演出ユニット詳細時上位レイヤープレハブ</summary>
    public Transform rootPageEvolveUXView;
    /// <summary>
    /// All three pages read this shared data: the status page for the card and tabs, the effect
    /// pages to hide the detail UI and delete the card.
    /// </summary>
    public DataPageUnitDetail dataPageUnitDetail;
    public DataPageUnitDetailOptionPanel dataPageUnitDetailOptionPanel;

    //========================================================================================
    // ユニット詳細シーン メインクラス

    /// <summary>
    /// 共通初期化を待ってページを登録し、開始します.
    /// </summary>
    public IEnumerator Start()
    {
        // Polls once per frame, so the pages are constructed, and InitUXController runs, only
        // after common initialization.
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        pages.AddPage(new PageDetailStatus(this, rootPageDetailStatus));
        pages.AddPage(new PageMixUXView(this, rootPageMixUXView));
        pages.AddPage(new PageEvolveUXView(this, rootPageEvolveUXView));

        // The page transition happens inside the fade-out callback, and isReady becomes true only
        // at that point.
        cm.SceneFadeOut(() =>
        {
            // The starting mode comes from CheckStartTransitMode, given UnitDetail_Status and the
            // current transit parameters.
            TransitPage(CheckStartTransitMode(TransitMode.UnitDetail_Status, ed.transitParam));
            dataPageUnitDetail.isChangeView = false;
            isReady = true;
        });

        yield break;
    }

    /// <summary>
    /// 画面表示時.
    /// </summary>
    private void OnEnable()
    {
        // When the object is re-enabled after initialization, this repeats the same fade and
        // transition that Start performs.
        if (SceneManager.isInitializeCommon)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.UnitDetail_Status, ed.transitParam));
                isReady = true;
                dataPageUnitDetail.isChangeView = false;
            });
        }
    }

    /// <summary>
    /// 画面非表示時.
    /// </summary>
    private void OnDisable()
    {
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Registers this manager's scene after the base Awake has run.
        SetParam(SceneList.SceneUnitDetail);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 全てのタブを有効か設定を行います.
    /// </summary>
    /// <param name="_availability">True:有効</param>
    public void SetAllTabAvailable(bool _availability)
    {
        // Only BoxColliders on direct children of the tabs object are switched; children without
        // one are skipped and deeper descendants are untouched. The growth animation passes false
        // to lock the tabs and true to unlock them.
        for (int i = 0; i < dataPageUnitDetail.tabs.transform.childCount; i++)
        {
            Transform child_trans = dataPageUnitDetail.tabs.transform.GetChild(i);
            BoxCollider child_col = child_trans.GetComponent<BoxCollider>();
            if (child_col != null)
            {
                child_col.enabled = _availability;
            }
        }
    }

    /// <summary>
    /// ビュー変更ボタンのコライダー有効を設定する.
    /// </summary>
    /// <param name="_availability">True:有効 False:無効</param>
    public void SetChangeViewButtonAvailable(bool _availability)
    {
        // Only the collider is switched, so the button stays visible but stops responding when
        // false.
        var button = unitDetailPageManager.dataPageUnitDetailOptionPanel.changeViewButton;
        BoxCollider collider = button.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = _availability;
        }
    }


    /// <summary>
    /// ビュー変更時オブジェクト.
    /// </summary>
    /// <param name="_isUnitDetail">True:変更前 False:変更後</param>
    public void SetChangeViewObject(bool _isUnitDetail, bool _isChangeViewButton)
    {
        // The first argument drives the card layout and the visibility of every detail panel; the
        // second controls the change-view button separately. The effect pages pass (false, false)
        // to hide everything, and the status page passes (true, true).
        unitDetailPageManager.dataPageUnitDetail.SetChangeViewCharaData(_isUnitDetail);
        unitDetailPageManager.dataPageUnitDetail.infoBg.SetActive(_isUnitDetail);
        unitDetailPageManager.dataPageUnitDetail.ability.SetActive(_isUnitDetail);
        unitDetailPageManager.dataPageUnitDetail.infoPanel.SetActive(_isUnitDetail);
        unitDetailPageManager.dataPageUnitDetail.tabs.SetActive(_isUnitDetail);
        unitDetailPageManager.dataPageUnitDetail.abilityObject.SetActive(_isUnitDetail);
        unitDetailPageManager.dataPageUnitDetailOptionPanel.changeViewButton.SetActive(_isChangeViewButton);
    }

    /// <summary>
    /// ビュータッチボタン押下.
    /// </summary>
    public void OnCkickChangeView()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        
        // Both branches block input by disabling the main UI camera, swap the layout once the
        // screen is covered by the fade-in, and re-enable the camera after the fade-out.
        if (!dataPageUnitDetail.isChangeView)
        {
            SetEnableMainUICamera(false);
            cm.SceneFadeIn(() =>
            {
                SetChangeViewObject(false, true);
                cm.SceneFadeOut(()=> {
                    SetEnableMainUICamera(true);
                });
            });

            // The flag flips right away, before the fade callbacks run, so swipe handling already
            // sees the new mode during the fade.
            dataPageUnitDetail.isChangeView = true;
        }
        else
        {
            SetEnableMainUICamera(false);
            cm.SceneFadeIn(() =>
            {
                SetChangeViewObject(true, true);
                cm.SceneFadeOut(() => {
                    SetEnableMainUICamera(true);
                });
            });

            dataPageUnitDetail.isChangeView = false;
        }
    }

    /// <summary>
    /// ステータスタブ押下.
    /// </summary>
    public void OnClickStatusTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The three flags select exactly one of status, passive and skill; isMaterial is passed
        // through unchanged.
        dataPageUnitDetail.unitDetail.SetTabActive(true, false, false, dataPageUnitDetail.unitDetail.isMaterial);
    }

    /// <summary>
	/// パッシブタブ押下.
	/// </summary>
    public void OnClickPassiveTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false);
        dataPageUnitDetail.unitDetail.SetTabActive(false, true, false, dataPageUnitDetail.unitDetail.isMaterial);
    }

    /// <summary>
    /// スキルタブ押下.
    /// </summary>
    public void OnClickSkillTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false);
        dataPageUnitDetail.unitDetail.SetTabActive(false, false, true, dataPageUnitDetail.unitDetail.isMaterial);
    }

    /// <summary>
    /// お気に入り登録(解除)/ロックの切替ボタン押下処理
    /// </summary>
	public void OnClickFavorite()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // Toggles between 0 and 1: a stored 0 gives 1 (register) and a stored 1 gives 0 (release).
        // Any other stored value is reduced by the same arithmetic; for example 2 gives 3 % 2 = 1.
        int favorite_flag = GetCharaData().favorite_flag + 1;
        favorite_flag %= 2;

        // One request can register and release at once, but here exactly one list gets this
        // character's number and the other stays empty.
        List<ulong> favoriteRegistryCharaIdList = new List<ulong>();
        List<ulong> favoriteReleaseCharaIdList = new List<ulong>();

        Net.CharaData favoriteDetail = null;
        favoriteDetail = GetCharaData();

        if (favorite_flag == 0) //オンからオフにする場合(解除)
        {
            favoriteReleaseCharaIdList.Add(favoriteDetail.chara_no);
        }
        else　//オフからオンにする場合(登録)
        {
            favoriteRegistryCharaIdList.Add(favoriteDetail.chara_no);
        }

        // Local state changes only inside the response callback and only when IsConflictResponseOk
        // accepts the status code; otherwise the flag, the player data and the icon stay as they
        // were.
        nm.CharaFavarite(favoriteRegistryCharaIdList.ToArray(), favoriteReleaseCharaIdList.ToArray(), (Net.CommonData res) =>
        {
            if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
            {
                GetCharaData().favorite_flag = (byte)favorite_flag;
                // Three copies are updated: the current CharaData, the player's character list via
                // SetPlayerCharaDataFavorite, and the icon sprite indexed by the new flag.
                ed.SetPlayerCharaDataFavorite(favoriteDetail.chara_no, (byte)favorite_flag);
                dataPageUnitDetail.unitDetail.favorite.spriteName = GameConfig.favoriteIconName[(byte)favorite_flag];
            }
        });
    }
    
    private Net.CharaData GetCharaData()
    {
        // Long-press detail data takes precedence over selectCharaData whenever
        // IsLongPressCharaDataDetail is set.
        if (ed.IsLongPressCharaDataDetail)
        {
            return ed.longPressCharaDataDetail;
        }
        else
        {
            return ed.selectCharaData;
        }
    }

    /// <summary>
    /// ユニットカードに指を押したまま右にスワイプしたときの詳細情報の表示切り替え
    /// </summary>
    public void OnClickNext()
    {
        // Swipes are ignored in the enlarged view. Otherwise the handler the status page stored in
        // ExternalData runs, and nothing happens when that handler has been cleared.
        if (dataPageUnitDetail.isChangeView)
        {
            return;
        }

        if (ed.charaDetailNextCallback != null)
        {
            ed.charaDetailNextCallback();
        }
    }
    /// <summary>
    /// ユニット詳細下層用の左右スワイプしたときの次解析
    /// </summary>
    public void OnClickDetailNext()
    {
        if (dataPageUnitDetail.isChangeView)
        {
            return;
        }

        // Same gate for the lower-layer swipe, which runs the second stored handler.
        if (ed.charaDetailNextUnderCallback != null)
        {
            ed.charaDetailNextUnderCallback();
        }
    }

    /// <summary>
    /// ユニット詳細状態クラスです.
    /// </summary>
    [System.Serializable]
    public class PageDetailStatus : PageBase
    {
        /// <summary>
        /// Ability reveal timing in seconds: the icon turns white after 0.5, the overlay fades over
        /// 1/3 (multiplier 3), and the scale curve starts at 0.4 and runs for 1/3.
        /// </summary>
        private const float cAbilityOpenTime = 0.5f;
        private const float cAbilityOpenMultiTime = 3.0f;
        private const float cAbilityAnimStartTime = 0.4f;
        private const float cAbilityAnimMultiTime = 3.0f;

        /// <summary>
        /// Stepped manually once per Update instead of as a Unity coroutine. It is non-null only
        /// while the growth animation runs, which lets the swipe handler tell that the animation is
        /// still in progress.
        /// </summary>
        private IEnumerator growthEnumerator;
        private UnitExp unitExp;
        private UnitDetail unitDetail;
        private MixUXcontroller uxEffect;
        /// <summary>
        /// Set by a swipe during the growth animation, so the remaining reveals and the exp fills
        /// are shortened.
        /// </summary>
        private bool skip;

        /// <summary>
        /// True from PageStart until a swipe handler acts or the page ends, so each handler
        /// navigates at most once per page start.
        /// </summary>
        private bool pageStart;

        /// <summary>
        /// カード一覧/カード詳細 状態クラス.
        /// </summary>
        public PageDetailStatus(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// 開始.
        /// </summary>
        public override void Start()
        {
            base.Start();

            unitDetail = udpm.dataPageUnitDetail.unitDetail;
            uxEffect = udpm.dataPageMixUXView.uxController;
            skip = false;
            pageStart = false;

            // The mode is read once here and captured by both handlers, so later changes to
            // transitParam do not affect them.
            TransitMode mode = (TransitMode)mpb.ed.transitParam.to;

            udpm.SetAllTabAvailable(true);
            udpm.SetChangeViewButtonAvailable(true);

            if (mode == TransitMode.UnitDetail_Status_GetFirst ||
                mode == TransitMode.UnitDetail_Status_Gasha ||
                mpb.ed.isNowTutorialPlay)
            {
                cm.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);
            }

            // Replaces any previously installed handler. Each branch that leaves the scene clears
            // both handlers.
            SingleObject<ExternalData>.instance.charaDetailNextCallback = () =>
            {
                if (!pageStart)
                {
                    return;
                }

                switch (mode)
                {
                    case TransitMode.UnitDetail_Status:
                        mpb.sm.BackAction();
                        break;
                    // While the growth animation runs, a swipe only requests a skip and returns
                    // without clearing pageStart, so a later swipe can still leave the page.
                    case TransitMode.UnitDetail_Status_Mix:
                        if (growthEnumerator != null)
                        {
                            skip = true;
                            return;
                        }
                        // After the animation the footer colliders are disabled first. In the
                        // tutorial the handler stops there and pageStart stays set.
                        cm.pageManager.dataPageCommon.FooterColliderEnable(false);
                        if (mpb.ed.isNowTutorialPlay)
                        {
                            return;
                        }
                        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMix, TransitMode.Mix_Top, false);
                        SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
                        SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
                        break;
                    case TransitMode.UnitDetail_Status_Evolve:
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect, false);
                        SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
                        SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
                        cm.pageManager.dataPageCommon.FooterColliderEnable(false);
                        break;
                    case TransitMode.UnitDetail_Status_GetFirst:
                    case TransitMode.UnitDetail_Status_Gasha:
                        ExitGasha();
                        break;
                }

                // Reached by every branch that breaks, so only one navigation happens per page
                // start.
                pageStart = false;
            };

            // Responds only in the two gacha modes; in every other mode it does nothing and leaves
            // pageStart set.
            SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = () =>
            {
                if (!pageStart)
                {
                    return;
                }

                switch (mode)
                {
                    case TransitMode.UnitDetail_Status_GetFirst:
                    case TransitMode.UnitDetail_Status_Gasha:
                        ExitGasha();
                        pageStart = false;
                        break;
                }
            };
        }

        private void ExitGasha()
        {
            // For a one-time gacha, this returns to the matching confirm screen. It rebuilds
            // selectGashaData from the master data found by gasha_id and keeps play_count and
            // used. Rare and Event use the current jewels and the confirm message; Friend uses
            // friend points and an empty message. Unknown types go to the gacha top screen.
            if (SingleObject<ExternalData>.instance.isOneTimeGasha)
            {
                switch (mpb.ed.selectGashaData.gasha_type)
                {
                    case SelectGashaData.GashaType.Rare:
                        Net.GashaRareData data = mpb.ed.GetRareGashaData(mpb.ed.selectGashaData.gasha_id);
                        mpb.ed.selectGashaData = new SelectGashaData(
                                                        SelectGashaData.GashaType.Rare,
                                                        (uint)data.gasha_rare_id,
                                                        mpb.ed.selectGashaData.play_count,
                                                        data.confirm_message,
                                                        mpb.ed.selectGashaData.used,
                                                        mpb.ed.getPlayerJewel
                                                        );
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false);
                        break;
                    case SelectGashaData.GashaType.Friend:
                        Net.GashaFriendData friendGashaData = mpb.ed.GetFriendGashaData(mpb.ed.selectGashaData.gasha_id);
                        mpb.ed.selectGashaData = new SelectGashaData(
                                                        SelectGashaData.GashaType.Friend,
                                                        (uint)friendGashaData.gasha_friend_id,
                                                        mpb.ed.selectGashaData.play_count,
                                                        string.Empty,
                                                        mpb.ed.selectGashaData.used,
                                                        mpb.ed.getFriendPoint
                                                        );
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_FriendGashaConfirm, false);
                        break;
                    case SelectGashaData.GashaType.Event:
                        // Event gachas are looked up in the same rare gacha table as Rare.
                        Net.GashaRareData eventData = mpb.ed.GetRareGashaData(mpb.ed.selectGashaData.gasha_id);
                        mpb.ed.selectGashaData = new SelectGashaData(
                                                        SelectGashaData.GashaType.Event,
                                                        (uint)eventData.gasha_rare_id,
                                                        mpb.ed.selectGashaData.play_count,
                                                        eventData.confirm_message,
                                                        mpb.ed.selectGashaData.used,
                                                        mpb.ed.getPlayerJewel
                                                        );
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_EventGashaConfirm, false);
                        break;
                    default:
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false);
                        break;
                }
                cm.pageManager.dataPageCommon.FooterColliderEnable(false);
            }
            else
            {
                // Otherwise the argument-free LoadScene is called; both handlers are cleared in
                // either case.
                SingleObject<SceneManager>.instance.LoadScene();
            }
            SingleObject<ExternalData>.instance.charaDetailNextCallback = null;
            SingleObject<ExternalData>.instance.charaDetailNextUnderCallback = null;
        }

        /// <summary>
        /// 終了.
        /// </summary>
        public override void End()
        {
            base.End();
            
            // The exp gauge and the UX effect exist only after a mix animation or page start, so
            // each is checked before it is stopped or reset.
            if (unitExp)
            {
                unitExp.End();
            }
           
            if (uxEffect)
            {
                uxEffect.Reset();
            }

            // PageEnd clears the long-press data and deletes the card after the effects have
            // stopped.
            PageEnd();
        }

        /// <summary>
        /// 実行.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // PageStart runs once, on the frame the page switches on.
            if (isOnChanged && isOn)
            {
                PageStart();
            }

            // Advances the growth animation by one step per frame and clears it when it finishes,
            // so the swipe handler can see that it is done.
            if (growthEnumerator != null && !growthEnumerator.MoveNext())
            {
                growthEnumerator = null;
            }

            // In MultiGuest mission mode, once CheckReceiveMissionDataGuest reports true, the
            // stage select action is called from this page every frame that the check passes.
            if (
                mpb.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest &&
                mpb.um.CheckReceiveMissionDataGuest()
                )
            {
                mpb.um.OnClickSelectMissionStageMultiGuest();
            }
        }

        /// <summary>
        /// ページ起動時の初期処理
        /// </summary>
        private void PageStart()
        {
            pageStart = true;

            // 詳細ページの左右スワイプによるユニット遷移データの設定
            if (mpb.ed.loadCharaCardIdList.Count > 0)
            {
                // The queue's first id is consumed: for example, the list [12, 7] sets chara_no to
                // 12 and leaves [7].
                mpb.ed.selectCharaData.chara_no = mpb.ed.loadCharaCardIdList[0];
                mpb.ed.loadCharaCardIdList.RemoveAt(0);
            }

            // ユニットの詳細情報を取得し、割り当てた情報をユニットのカード上に描画させる処理
            if (mpb.ed.IsLongPressCharaDataDetail)
            {
                // The long-press path removes the new mark and initializes the card, and it never
                // starts the growth effect.
                mpb.ed.userInfo.DeleteNewChara(mpb.ed.longPressCharaDataDetail);
                unitDetail.Initialize(mpb.ed.longPressCharaDataDetail, mpb.ed.selectCharaTexture);
            }
            else
            {
                // Initialize returns whether the reveal effect should play for the selected
                // character.
                bool isUXEffect = unitDetail.Initialize(mpb.ed.selectCharaData, mpb.ed.selectCharaTexture);
                if (isUXEffect)
                {
                    StartEffect(); //能力開放演出スタート
                }
            }

            // テクスチャの初期化
            mpb.ed.SetSelectCharaTexture(null);

            //==============================================================
            // ユニット詳細画面からフレンドユニット詳細画面にフェードして遷移した場合はalphaの設定を解除しないとユニット詳細画面へ再度遷移する際にタブが押せなくなるため
            if (mpb.ed.transitParam.to == (uint)TransitMode.UnitDetail_Status)
            {
                unitDetail.status.SetStatusTweenAlpha(true);
            }

            // Every page start restores the normal layout and shows the change-view button.
            udpm.SetChangeViewObject(true, true);
            
        }
        private void PageEnd()
        {
            pageStart = false;

            // ユニットの詳細情報に入っているキャラデータのクリア
            mpb.ed.ClearLongPressCharaDataDetail();

            // The card is deleted after the long-press data is cleared, matching the two paths
            // that PageStart used to build it.
            unitDetail.DeleteUnitDetailCard();
        }

        /// <summary>
        /// ページを表示するかを返す.
        /// </summary>
        /// <returns><c>true</c> ページを表示する.
        /// <c>false</c> ページを表示しない.</returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // The status page covers all five UnitDetail_Status variants; the effect pages use
            // their own modes.
            switch (transitMode)
            {
                case TransitMode.UnitDetail_Status:
                case TransitMode.UnitDetail_Status_GetFirst:
                case TransitMode.UnitDetail_Status_Mix:
                case TransitMode.UnitDetail_Status_Evolve:
                case TransitMode.UnitDetail_Status_Gasha:
                    return true;
            }

            return false;
        }

        private void StartEffect()
        {
            // Outside Mix mode nothing animates. In the tutorial the next event is played here,
            // because the growth animation that would otherwise do so does not run.
            if (mpb.transitMode != TransitMode.UnitDetail_Status_Mix)
            {
                if (mpb.ed.isNowTutorialPlay)
                {
                    SingleObject<TutorialManager>.instance.PlayNextEvent();
                }
                return;
            }

            unitDetail.SetTabActive(true, false, false, unitDetail.isMaterial);

            unitExp = unitDetail.status.expGauge;
            unitExp.gameObject.SetActive(true);
            // Tabs and the change-view button stay locked until GrowthUpdate unlocks them at its
            // end.
            udpm.SetAllTabAvailable(false);
            udpm.SetChangeViewButtonAvailable(false);

            growthEnumerator = GrowthUpdate();
            // The first MoveNext runs the setup up to the first yield in this same frame, so the
            // old stats and greyed abilities appear at once.
            growthEnumerator.MoveNext();
        }

        /// <summary>
        /// Replays a mix result in phases: the old state, the reveal of each new ability, an
        /// optional luck-up effect, one gauge fill plus level-up effect per level gained, and the
        /// final exp fill.
        /// </summary>
        private IEnumerator GrowthUpdate()
        {
            Net.CharaData baseChara = udpm.ed.mixResultData.oldCharaData;
            Net.CharaData newChara = udpm.ed.mixResultData.newCharaData;
            Unit baseUnit = udpm.ed.GetUnit(baseChara.chara_id);
            uint baseLevel = baseChara.chara_level;

            IEnumerator ExpSync = null;
            bool uxResult = false;

            // The value baseUnit.GetExp returns for a level is used as the gauge maximum for that
            // level.
            int currentMaxExp = baseUnit.GetExp(baseLevel);
            uint currentExp = baseChara.chara_exp;

            int baseAbl = (int)baseChara.ability_count;
            int newAbl = (int)newChara.ability_count;

            // At or above the max level, the gauge is shown full as 1 of 1.
            if (baseLevel < baseUnit.maxLevel)
            {
                unitExp.Initialize((int)currentExp, currentMaxExp);
            }
            else
            {
                unitExp.Initialize(1, 1);
            }

            unitDetail.status.SetParamFromLevel(baseLevel);

            // Newly gained abilities are greyed until revealed; for example, ability_count 2 to 4
            // greys indices 2 and 3.
            for (int i = baseAbl; i < newAbl; ++i)
            {
                unitDetail.abilityList[i].color = Color.gray;
            }
            yield return null;

            if (baseAbl < newAbl)
            {
                List<UISprite> abls = unitDetail.abilityList;

                // One additive overlay texture is reused for every ability, hidden between reveals
                // and destroyed after the loop.
                Shader shader = Shader.Find("Custom/NT/MinusAddBlend Colored");

                UITexture addTex = new GameObject("add", typeof(UITexture)).GetComponent<UITexture>();
                addTex.cachedGameObject.SetActive(false);

                for (int i = baseAbl; i < newAbl; ++i)
                {
                    // The first new ability always animates. When skip is already set at a later
                    // iteration, that ability turns white instantly; for example, with abilities 2
                    // to 4 and a swipe during 2, abilities 3 and 4 appear at once.
                    if (skip && i != baseAbl)
                    {
                        abls[i].color = Color.white;
                        continue;
                    }

                    float startTime = Time.time;
                    Vector3 baseScl = abls[i].cachedTransform.localScale;

                    uxResult = false;
                    uxEffect.PlayAbilityUX(() =>
                    {
                        uxResult = true;
                    }
                        );
                    GameBattle.GameUtility.SetAddTextureChild(abls[i], addTex, shader);

                    // The loop ends when PlayAbilityUX reports completion, not after a fixed time.
                    // For example, at 0.6 s the overlay alpha is 1 - (0.1 * 3) = 0.7 and scaleTime
                    // is (0.2 * 3) = 0.6.
                    while (!uxResult)
                    {
                        float currentTime = Time.time;
                        if (cAbilityOpenTime < currentTime - startTime)
                        {
                            abls[i].color = Color.white;
                            addTex.alpha = 1.0f - Mathf.Clamp01((currentTime - startTime - cAbilityOpenTime) * cAbilityOpenMultiTime);
                        }
                        float scaleTime = Mathf.Clamp01((currentTime - startTime - cAbilityAnimStartTime) * cAbilityAnimMultiTime);
                        abls[i].cachedTransform.localScale = GameBattle.GameUtility.RankUpLerpToVec3(scaleTime);
                        yield return null;
                    }

                    addTex.cachedGameObject.SetActive(false);
                    // The scale is restored so the curve's last value does not stay on the icon.
                    abls[i].cachedTransform.localScale = baseScl;
                }

                Object.Destroy(addTex.cachedGameObject);
                abls = null;
            }

            // 限界突破したらラックアップ演出
            if (udpm.ed.mixResultData.GetMaxLuckAchievement())
            {
                // Waits for the luck-up effect's callback before the level phase starts.
                uxResult = false;

                uxEffect.PlayLuckUpUX(() =>
                {
                    uxResult = true;
                });

                while (!uxResult)
                {
                    yield return null;
                }
            }

            // A skip requested during the ability reveal does not carry into the level phase.
            skip = false;
            // Each gained level fills that level's gauge, plays the level-up effect and shows the
            // next level's stats. For example, from level 10 with a difference of 2: fill level 10
            // from the old exp, show 11, fill 11 from 0, show 12.
            uint level = udpm.ed.mixResultData.GetLevelDiff();
            uint current = 0;
            while (current < level)
            {
                currentMaxExp = baseUnit.GetExp(baseLevel + current);

                ExpSync = unitExp.ExpStartSync((int)currentExp, currentMaxExp, currentMaxExp, null);
                while (ExpSync.MoveNext())
                {
                    if (skip)
                    {
                        unitExp.Skip();
                    }
                    yield return null;
                }

                current++;
                uxResult = false;
                unitDetail.status.SetParamFromLevel(baseLevel + current);

                uxEffect.PlayLevelUpUX(() =>
                {
                    uxResult = true;
                }
                    );

                while (!uxResult)
                {
                    yield return null;
                }

                // Only the first fill starts from the old exp; every later level starts from 0.
                currentExp = 0;
                if (skip)
                {
                    // A skip after any level-up jumps to the final level's stats and ends the
                    // loop.
                    current = level;
                    unitDetail.status.SetParamFromLevel(baseLevel + current);
                }
            }

            // Below the max level, the gauge ends at the new character's exp, set directly when
            // skipping. At the max level the gauge keeps its last state.
            if (baseLevel + current < baseUnit.maxLevel)
            {
                currentMaxExp = baseUnit.GetExp(baseLevel + current);

                if (skip)
                {
                    unitExp.Initialize((int)newChara.chara_exp, currentMaxExp);
                }
                else
                {
                    ExpSync = unitExp.ExpStartSync((int)currentExp, (int)newChara.chara_exp, currentMaxExp, null);
                    while (ExpSync.MoveNext())
                    {
                        if (skip)
                        {
                            unitExp.Skip();
                        }
                        yield return null;
                    }
                }
            }
            ExpSync = null;
            // Unlocks the tabs and the button, and in the tutorial moves on to the next event.
            udpm.SetAllTabAvailable(true);
            udpm.SetChangeViewButtonAvailable(true);
            if (mpb.ed.isNowTutorialPlay)
            {
                SingleObject<TutorialManager>.instance.PlayNextEvent();
            }
            // The final yield gives Update one more step before MoveNext returns false and the
            // enumerator is cleared.
            yield return null;
        }
    }


    /// <summary>
    /// 詳細表示（進化演出） ページクラス.
    /// </summary>
    [System.Serializable]
    public class PageEvolveUXView : PageBase
    {
        /// <summary>
        /// BGM volume saved before dimming and restored in the effect's completion callback.
        /// </summary>
        private float tempBgmVolume;

        /// <summary>
        /// 詳細表示（進化演出） ページクラス.
        /// </summary>
        public PageEvolveUXView(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            // Ensures the shared effect controller exists before the page is used.
            pageMixUXView.InitUXController();
        }

        private UnitDetailPageManager.DataPageUnitDetail dataPageUnitDetail
        {
            get
            {
                return udpm.dataPageUnitDetail;
            }
        }

        private UnitDetailPageManager.DataPageMixUXView pageMixUXView
        {
            get
            {
                return udpm.dataPageMixUXView;
            }
        }

        /// 演出用オブジェクト破棄
        public void OnDestroy()
        {
            // Destroys the effect controller when one exists.
            if (pageMixUXView.uxController != null)
            {
                Object.DestroyObject(pageMixUXView.uxController);
            }
        }

        /// <summary>
        /// 開始.
        /// </summary>
        public override void Start()
        {
            base.Start();

            // Hides every detail panel and the change-view button, deletes the card, and enables
            // the footer colliders.
            udpm.SetChangeViewObject(false, false);

            dataPageUnitDetail.unitDetail.DeleteUnitDetailCard();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(true);
        }

        /// <summary>
        /// 終了.
        /// </summary>
        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// 実行.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // The completion callback restores the saved BGM volume, stops SE, disables
                // common, and goes to the status page in Evolve mode, whose swipe leads to evolve
                // select.
                pageMixUXView.uxController.PlayEvolveUX(() =>
                {
                    SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, tempBgmVolume);
                    SingleObject<CriAudioManager>.instance.StopSE();

                    cm.CommonEnabled(false);
                    mpb.sm.TransitTo(TransitMode.UnitDetail_Status_Evolve, false, false);
                });

                // BGM is dimmed to 15% of the stored volume while the jingle plays; for example,
                // 0.8 becomes 0.12.
                tempBgmVolume = SingleObject<ExternalData>.instance.getBgmVolume;
                SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume * 0.15f);
                SingleObject<CriAudioManager>.instance.PlayJG("JG_5_evolution");
            }

            if (isTweensOnChanged && !isTweensOn())
            {
                // Resets the controller once the page's tweens have finished turning off.
                pageMixUXView.uxController.Reset();
            }
        }

        /// <summary>
        /// ページを表示するかを返す.
        /// </summary>
        /// <returns><c>true</c> ページを表示する.
        /// <c>false</c> ページを表示しない.</returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Shown only for the evolve effect mode.
            return TransitMode.UnitDetail_Evolve_UXView == transitMode;
        }
    }


    /// <summary>
    /// 詳細表示（ミックス（MIX事前演出）） ページクラス.
    /// </summary>
    [System.Serializable]
    public class PageMixUXView : PageBase
    {
        /// <summary>
        /// BGM volume saved before dimming and restored when the success effect completes.
        /// </summary>
        private float tempBgmVolume;

        /// <summary>
        /// 詳細表示（ミックス（MIX事前演出）） ページクラス.
        /// </summary>
        public PageMixUXView(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            pageMixUXView.InitUXController();
        }

        private UnitDetailPageManager.DataPageUnitDetail dataPageUnitDetail
        {
            get
            {
                return udpm.dataPageUnitDetail;
            }
        }

        private UnitDetailPageManager.DataPageMixUXView pageMixUXView
        {
            get
            {
                return udpm.dataPageMixUXView;
            }
        }

        /// 演出用オブジェクト破棄
        public void OnDestroy()
        {
            if (pageMixUXView.uxController != null)
            {
                Object.DestroyObject(pageMixUXView.uxController);
            }
        }

        /// <summary>
        /// 開始.
        /// </summary>
        public override void Start()
        {
            base.Start();

            udpm.SetChangeViewObject(false, false);

            dataPageUnitDetail.unitDetail.DeleteUnitDetailCard();

            // Clears selectCharaList in addition to the same hiding, card deletion and footer
            // setup as the evolve page.
            mpb.ed.selectCharaList.Clear();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(true);
        }

        /// <summary>
        /// 終了.
        /// </summary>
        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// 実行.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // The growth correction type from the response data chooses the success effect. On
                // completion the BGM is restored and the status page opens in Mix mode, where
                // PageStart may start the growth animation.
                pageMixUXView.uxController.PlaySuccessUX(mpb.nm.growthData.growth_correction_type, () =>
                {
                    SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, tempBgmVolume);

                    cm.CommonEnabled(false);
                    mpb.sm.TransitTo(TransitMode.UnitDetail_Status_Mix, false, false);
                });

                // Same 15% BGM dimming and jingle as the evolve page; SE is not stopped in this
                // page's callback.
                tempBgmVolume = SingleObject<ExternalData>.instance.getBgmVolume;
                SingleObject<CriAudioManager>.instance.SetVolume(CriAudioManager.AudioCategory.BGM, SingleObject<ExternalData>.instance.getBgmVolume * 0.15f);
                SingleObject<CriAudioManager>.instance.PlayJG("JG_5_evolution");
            }

            if (isTweensOnChanged && !isTweensOn())
            {
            }
        }

        /// <summary>
        /// ページを表示するかを返す.
        /// </summary>
        /// <returns><c>true</c> ページを表示する.
        /// <c>false</c> ページを表示しない.</returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Shown only for the mix effect mode.
            return TransitMode.UnitDetail_Mix_UXView == transitMode;
        }
    }

}
