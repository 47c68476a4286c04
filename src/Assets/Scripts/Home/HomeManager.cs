/*
 * Runs the home scene. Awake instantiates the roll-list items side by side and creates the large
 * banners that pass IsOpenDateTime. Start waits for common initialisation, sets up the roll list,
 * registers PageHome and PageHomeImage, and fades in before transiting and marking the manager
 * ready. PageHome rebuilds the turntable from the current team's card textures, slides the
 * character info panel in on selection, shows the present count and hooks tutorial steps. Both
 * pages reach shared scene objects through dataPageHome, which is cleared when the page ends and
 * when the manager is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net;
using ExitGames.Client.MultiplayCode;

public class HomeManager : ManagerPageBase {

	public Transform rootPageHome;
	public Transform rootPageHomeImage;

	PageHome pageHome;
	PageHomeImage pageHomeImage;

	public GameObject presentCountObj;
	public UILabel presentCount;
	public UISprite presentCountBG;

	[System.Serializable]
	public class DataPageHome{

		public GameObject unitCardBase;
		public TurnTable turnTable;
		public HomeRollListAdviser rollListAdviser;
		public Transform homeListContents;
		public HomeCharaInfo homeCharaInfo;
		public UIOperator uiOperator;

		public HomeBannerSwapListAdviser bannerSwapListAdviser;
		public Transform bannerListContents;
		public GameObject bannerListItemPrefab;


		public List<UnitCardBase> 		unitCardBases = new List<UnitCardBase>();
		/// <summary>
		/// Keys are turn indexes 0, 1, 2… in the order the cards were built, and the select and
		/// hold callbacks look up their _id here.
		/// </summary>
		public Dictionary<int, CharaData> turnCharas = new Dictionary<int, CharaData>();
		/// <summary>
		/// One prefab per roll-list entry, instantiated in this order in Awake.
		/// </summary>
		public List<GameObject> 			homeListItemPrefabs = new List<GameObject>();

		public void Clear(){

			foreach (UnitCardBase card in unitCardBases) {
				card.ClearTextrue();
			}
			unitCardBases.Clear();
			turnCharas.Clear();
		}
	}
	public DataPageHome dataPageHome;

	public override void Awake() {

		base.Awake();

		//親クラスでシーンIDなどを取得
		SetParam(SceneList.SceneHome);

		// リストアイテム生成
		for(int i=0; i<dataPageHome.homeListItemPrefabs.Count; i++){
			GameObject rm = Instantiate(dataPageHome.homeListItemPrefabs[i]);
			Transform tran = rm.transform;
			tran.parent = dataPageHome.homeListContents;
			tran.localScale = Vector3.one;
			// Entry i sits at x = i·itemSize, so with itemSize 300 the entries land at 0, 300 and
			// 600.
			tran.localPosition = new Vector3(
				i * dataPageHome.rollListAdviser.itemSize,
				0
			);

			HomeListItem rli = rm.GetComponent<HomeListItem>();
			// Each item is initialised against the adviser before it is registered in
			// homeListItems, which SetIListItem later re-indexes.
			rli.Initialize(dataPageHome.rollListAdviser);
			dataPageHome.rollListAdviser.homeListItems.Add(rli);
		}

		dataPageHome.bannerSwapListAdviser.ResetListItems();

		// Without startup data or banner data, no banners are created.
		if ((nm.startUpData != null) && (nm.startUpData.m_banner != null)) {

			int i = 0;
			foreach (Net.BannerData elm in nm.startUpData.m_banner.Values) {

				// 大バナー以外スキップ
				if (elm.banner_division != 2) {
					continue;
				}

				// Banners that fail IsOpenDateTime for their op_date and ed_date are skipped.
				if (! ed.IsOpenDateTime(elm.op_date, elm.ed_date)) {
					continue;
				}

				GameObject banner = Instantiate(dataPageHome.bannerListItemPrefab) as GameObject;
				Transform blTran = banner.transform;
				blTran.parent = dataPageHome.bannerListContents;
				blTran.localScale = Vector3.one;
				blTran.localPosition = Vector3.one;

				BannerEventHomeBase beh = banner.GetComponent<BannerEventHomeBase>();
				// i counts only the banners that are kept, so indexes stay 0..n-1 even when some
				// are skipped, and each banner starts inactive.
				beh.Initialize(elm, i);
				banner.SetActive(false);
				dataPageHome.bannerSwapListAdviser.bannerHomes.Add(beh);
				i++;

			}
			
		}
	}

	/// <summary>
	/// Runs as a coroutine so it can wait one frame at a time until SceneManager.isInitializeCommon
	/// is set. The roll list set-up and both pages are in place before TransitPage runs.
	/// </summary>
	IEnumerator Start() {

		// 必須データ受け取り待ち
		while(! SceneManager.isInitializeCommon){
			yield return null;
		}

		// スクロール系のアタッチ
		dataPageHome.rollListAdviser.Initialize();

		//ページアタッチ
		pages.AddPage(pageHome = new PageHome(this, rootPageHome));
		pages.AddPage(pageHomeImage = new PageHomeImage(this, rootPageHomeImage));

		// フッター無効
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);

		cm.SceneFadeOut(() =>
			{

				TransitPage( this.CheckStartTransitMode(
					TransitMode.Home_Home,
					this.ed.transitParam
				));

				// isReady is set only inside the fade-out callback, not when Start returns.
				isReady = true;
			}
		);

		yield break;
	}

	/// <summary>
	/// Once common data exists, re-enabling the manager repeats the fade and start transition.
	/// Before that point, Start's wait loop does it.
	/// </summary>
	void OnEnable(){

		if ( SceneManager.isInitializeCommon ) {

			cm.SceneFadeOut(() =>
				{
					TransitPage( this.CheckStartTransitMode(
						TransitMode.Home_Home,
						this.ed.transitParam
					));

					isReady = true;
				}
			);
		}
	}

	void OnDestroy(){
		// Releases the card textures held by dataPageHome.
		dataPageHome.Clear();
	}

	protected override void Update ()
	{
		base.Update ();
	}

	public void OnClickStoryMission(){

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal);
	}

	public void OnClickEventMission(){

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage);
	}

	/// <summary>
	/// Unlike HomeListItemPvP.OnClickPvP, this goes straight to the arena, with no ranking request
	/// and no tutorial check.
	/// </summary>
	public void OnClickPvP(){

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
		uint openPvPId = ed.getOpenPvPId;
		if (openPvPId < 1)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP, delegate (System.Action _closeDialog) {
				_closeDialog();
				return;
			});
		}
		else
		{
			sm.LoadScene(SceneList.SceneArena, TransitMode.Arena_Top);
		}
	}

	// HomeRollListAdviser.csに完全移行
	public void OnHomeScrollRight(){
		// Moves the carousel one entry forward, wrapping from the last entry to the first.
		dataPageHome.rollListAdviser.ImageMove(1);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

	}

	// HomeRollListAdviser.csに完全移行
	public void OnHomeScrollLeft(){
		// Moves the carousel one entry back, wrapping from the first entry to the last.
		dataPageHome.rollListAdviser.ImageMove(-1);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

	}

	public void OnClickPresentBox(){
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		sm.LoadScene(SceneList.ScenePresentBox, TransitMode.PresentBox_Top);
	}

	public void OnClickNewsButton(){

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		cm.OpenNewsEventWebview();
	}

	public void OnClickMailButton(){

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);

		ed.friendListType = ExternalData.FriendListType.MailBox;
		sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top);
	}

	public void OnClickMultiStart(){

		// チュートリアル中は変移予約を行わない
		if (ed.isNowTutorialPlay) {
			// Returning before the sound means a tutorial tap is silent and leaves the play mode
			// untouched.
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);

		// Guest mode and the default caller are set before the location scene is loaded.
		ed.SetMissionPlayMode(ExternalData.MissionPlayMode.MultiGuest);
		SingleObject<MultiplayManager>.instance.connectCaller = MultiplayManager.CallerType.Default;
		sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting);
	}

	public class PageHome : PageBase {

		/// <summary>
		/// -1 matches no card, so the first selection always opens the info panel.
		/// </summary>
		int selectId = -1;

		DataPageHome dataPageHome {
			get { return hm.dataPageHome; }
		}

		public PageHome(ManagerPageBase mpb, Transform root) : base(mpb, root){
		}


		/// <summary>
		/// Slides the character info panel from `from` to `to` with 0.1 s circular easing in both
		/// directions.
		/// </summary>
		public void SetCharaInfo(Vector3 from, Vector3 to, System.Action _enableCallBack = null, System.Action _disableCallBack = null){
			dataPageHome.uiOperator.animeTimeIn = 0.1f;
			dataPageHome.uiOperator.animeTimeOut = 0.1f;
			dataPageHome.uiOperator.equationsIn = Easing.Equations.CircEaseIn;
			dataPageHome.uiOperator.equationsOut = Easing.Equations.CircEaseOut;
			dataPageHome.uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, _enableCallBack, _disableCallBack);
			dataPageHome.uiOperator.Open();
		}

		// HomeRollListAdviser.csに完全移行
		public void ImageMove(int _dir)
		{
			// Steps target by _dir with wraparound. With max 4, target 3 and _dir 1 give 0, and
			// target 0 and _dir -1 give 3. _dir 0 re-centres the current entry.
			int childIndex = dataPageHome.rollListAdviser.target;
			childIndex += _dir;
			if (childIndex >= dataPageHome.rollListAdviser.max)
			{
				childIndex = 0;
			}
			else if (childIndex < 0)
			{
				childIndex = dataPageHome.rollListAdviser.max - 1;
			}
			dataPageHome.rollListAdviser.SetCenterChild(childIndex);
		}

		/**
		\brief　ホームのロールスクロールの当たり判定有効化
		チュートリアルがある場合は有効化不可
		*/
		public void EnableRollListColliders() {

			int i;
			List<HomeListItem> homeListItems = dataPageHome.rollListAdviser.homeListItems;
			for (i = 0; i < homeListItems.Count; i++) {
				// Sets isOn on every entry; HomeListItemPvP checks it only during a tutorial.
				homeListItems[i].isOn = true;
			}
		}

		/**
		\brief　ホームのロールスクロールの当たり判定無効化
		チュートリアル用
		*/
		public void DisenableRollListColliders(int _dir) {

			int i;
			List<HomeListItem> homeListItems = dataPageHome.rollListAdviser.homeListItems;
			for (i = 0; i < homeListItems.Count; i++) {
				// Only the entry at index _dir keeps isOn; with _dir 2, entry 2 alone stays on,
				// and every other entry also loses its TutorialEventButton.
				homeListItems[i].isOn = (i == _dir);

				if (! homeListItems[i].isOn) {
					if (homeListItems[i].GetComponent<TutorialEventButton>()) {
						GameObject.DestroyObject(homeListItems[i].GetComponent<TutorialEventButton>());
					}
				}
			}
		}


		public override void Start() {
		
			base.Start();
			// Reset on each start, so returning to the page reopens the info panel on the first
			// selection.
			selectId = -1;
			
			dataPageHome.rollListAdviser.SetIListItem();
			// Parks the info panel at x -1000, the same off-screen point that
			// HomeCardSelectCallback slides it in from.
			dataPageHome.homeCharaInfo.transform.localPosition = new Vector3(
				-1000.0f,
				-100);
			mpb.StartCoroutine(LoadCardTextrue());

			if ( mpb.ed.getPresentBoxCount < 1 )
			{
				hm.presentCount.enabled = false;
				hm.presentCountBG.enabled = false;
			}
			else
			{
				hm.presentCount.enabled = true;
				hm.presentCountBG.enabled = true;
				// Counts above 99 show "99+", so 150 shows 99+, and a count below 1 hides the
				// badge entirely.
				if ( mpb.ed.getPresentBoxCount <= 99 )
				{
					hm.presentCount.text = mpb.ed.getPresentBoxCount.ToString();
				}
				else
				{
					hm.presentCount.text = "99+";
				}
				//横幅を自動計算
				hm.presentCount.width = 0;
				// MakePixelPerfect after a width of 0 sizes the label to its text, while the
				// background keeps a fixed width of 61.
				hm.presentCount.MakePixelPerfect();
				hm.presentCountBG.width = 61;
			}

			// チュートリアル開始
			SingleObject<SceneManager>.instance.SetTutorialProgress( () =>{

				if (SingleObject<TutorialManager>.isInstance) {
					TutorialData nowData = SingleObject<SceneManager>.instance.getNowPlayTutorialData;
					if (nowData != null) {
						switch ((TutorialDataAsset.Categorys)nowData.category) {
						case TutorialDataAsset.Categorys.StartEvent:
							DisenableRollListColliders(nowData.reelButtonId);
							SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable(false);
							break;
						case TutorialDataAsset.Categorys.None:
						case TutorialDataAsset.Categorys.TouchEvent:
						case TutorialDataAsset.Categorys.FocusEvent:
						case TutorialDataAsset.Categorys.Wait:
							//各チュートリアルによっては歯車スピンさせないとダメ
							ImageMove(0);
							break;
						case TutorialDataAsset.Categorys.EndEvent:
							//チュートリアルの終了通知だけ
							ImageMove(0);
							break;

						case TutorialDataAsset.Categorys.Connect:
							//遷移してきた後の処理
							ImageMove(0);
							break;
						}
					}


					//最後にチュートリアルを続けて実行する
					SingleObject<TutorialManager>.instance.PlayTutorialEvent();
				}
			});

			// チュートリアル中は以下処理無効
			if (mpb.ed.isNowTutorialPlay)
				return;

			if (!mpb.ed.isFirstOpenWebview)
				cm.OnClickNewsButton();

			EnableRollListColliders();
		}

		IEnumerator LoadCardTextrue(){

			dataPageHome.turnTable.ResetTurnTable();
			dataPageHome.turnTable.DestroyChild();

			// Cards are built only when the turntable reports no children after the reset and
			// DestroyChild.
			if(dataPageHome.turnTable.GetChildCount() < 1){

				dataPageHome.turnCharas.Clear();

				int turnCount = 0;
				CharaData[] myCharas = mpb.ed.getCurrentTeamCharaDatas;
				for (int i = 0; i < myCharas.Length; i++){

					CharaData c = myCharas[i];
					// Empty slots and a chara_id below 1 are skipped and use up no turn index.
					if( c == null )
						continue;
					if ( c.chara_id < 1 )
						continue;

					Unit unit = mpb.ed.GetUnit(c.chara_id);

					dataPageHome.turnCharas.Add(turnCount, c);

					// yield return waits for each texture load, so cards enter the turntable in
					// team order. turnCount, raised at the end of the callback, then matches each
					// card's key in turnCharas.
					yield return mpb.StartCoroutine(mpb.ed.abrm.LoadUnitCardTextureCoroutine(unit.cardImageId, (textrue) =>{

						UnitCardBase unitCardBase = ResourceManager.CreateObject<UnitCardBase>(
							dataPageHome.unitCardBase,
							dataPageHome.turnTable.transform
						);
						GameObject trimObject = unitCardBase.CreateTrimmingStructure();

						// The UIWidget on the trimming object is what the turntable receives.
						UIWidget widget = trimObject.AddComponent<UIWidget>();

						unitCardBase.Initialize(textrue);

						ResourceManager rm = SingleObject<ResourceManager>.instance;

						unitCardBase.ReflectTrimming(rm.GetCardTrimming(unit.id, TrimmingCardType.HomeTop));

						dataPageHome.turnTable.AddTrans(new UIWidget[]{widget});
						dataPageHome.unitCardBases.Add(unitCardBase);

						// Both callbacks are registered again for each card, with the same
						// handlers.
						dataPageHome.turnTable.SetHoldCallback(HomeCardLongPressCallback);
						dataPageHome.turnTable.SetSelectCallback(HomeCardSelectCallback);

						// The leader's unit fills the info panel as the initial display.
						if( mpb.ed.IsLeaderChara(c.chara_no) && unit != null )
						{
							dataPageHome.homeCharaInfo.SetData(unit);
						}

						// A blackened copy of the card acts as its shadow, parented to it at
						// offset (-15, 3). The copy is added to unitCardBases so Clear reaches it
						// too.
						UnitCardBase shadow = ResourceManager.CreateObject<UnitCardBase>(
							dataPageHome.unitCardBase,
							unitCardBase.transform
						);
						shadow.Initialize(textrue);
						shadow.cardTexture.width = unitCardBase.cardTexture.width;
						shadow.cardTexture.height = unitCardBase.cardTexture.height;
						shadow.cardTexture.color = Color.black;
						shadow.gameObject.name = "Shadow";
						Vector3 shadowPos = shadow.transform.localPosition;
						dataPageHome.unitCardBases.Add(shadow);
						shadowPos.x = -15;
						shadowPos.y = 3;
						shadow.transform.localPosition = shadowPos;

						++turnCount;

					}));

				}

				// チュートリアル中ならここで選択を入れておく
				if (mpb.ed.isNowTutorialPlay) {
					// Id 0 is the first card built.
					HomeCardSelectCallback(0);
				}// if

			}
			yield break;
		}

		public void HomeCardLongPressCallback(int _id) {

			// Ids with no turn entry are ignored.
			if(! dataPageHome.turnCharas.ContainsKey(_id)){
				return;
			}

			CharaData c = dataPageHome.turnCharas[_id];
			// Selects by chara_no when the player has data for it, and otherwise falls back to
			// chara_id, before opening the unit status view.
			if( mpb.ed.GetPlayerCharaData(c.chara_no) != null )
				mpb.ed.SetSelectCharaData(c.chara_no);
			else
				mpb.ed.SetSelectCharaData(c.chara_id);
			mpb.sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
		}

		public void HomeCardSelectCallback(int _id) {

			// Re-selecting the same card does nothing. A new card slides the panel from x -1000 to
			// -440 and fills it in the enable callback with that card's unit.
			if(selectId == _id){
				return;
			}
			selectId = _id;
			Vector3 pos1 = new Vector3(
				-440.0f,
				-100
			);
			Vector3 pos2 = new Vector3(
				-1000.0f,
				-100
			);
			SetCharaInfo(pos2, pos1, () => {
				
				CharaData c = dataPageHome.turnCharas[_id];
				Unit unit = mpb.ed.GetUnit(c.chara_id);
				// A missing unit leaves the panel showing its previous data.
				if(unit != null){
					dataPageHome.homeCharaInfo.SetData(unit);
				}


			},() =>{});
		}

		public override void End() {
			
			base.End();
			// Clears the shared card state after the base end logic.
			dataPageHome.Clear();
		}

		// Update is called once per frame
		public override void Update() {
			
			base.Update();

			// When isOnChanged and isOn are both set, the carousel re-centres on entry 0.
			if (isOnChanged && isOn) {
				dataPageHome.rollListAdviser.SetCenterChild( 0 );
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			// Claims both Home_Home and Home_Image, while PageHomeImage claims only Home_Image.
			return 
				(transitMode == TransitMode.Home_Home) || 
				(transitMode == TransitMode.Home_Image);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}

	/// <summary>
	/// Page with only base behaviour, bound to Home_Image.
	/// </summary>
	public class PageHomeImage : PageBase {

		DataPageHome dataPageHome {
			get { return hm.dataPageHome; }
		}

		public PageHomeImage(ManagerPageBase mpb, Transform root) : base(mpb, root){
		}

		public override void Start() {
		
			base.Start();
		}

		public override void End() {

			base.End();
		}
		
		public override void Update() {
			
			base.Update();
		}

		public override bool isOnTransitMode (TransitMode transitMode){
			return TransitMode.Home_Image == transitMode;
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}
}
