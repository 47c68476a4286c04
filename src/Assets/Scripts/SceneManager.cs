/*
 * Runs the game's screen navigation. Each screen is a Unity scene loaded additively and described
 * by a TransitParam (scene name plus `to` mode), with nowScene, tempScene and the backScenes stack
 * as shared history. Every LoadScene overload starts LoadSceneCoroutine. It first runs
 * CheckSceneEvent, which uploads edited teams, then LateLoadSceneCoroutine, which handles
 * interruptions (data updates, cost checks, a new day, webviews, open dialogs, multiplay) and
 * resolves Back requests. The move then either stays inside the current cached scene's
 * ManagerPageBase or goes through moveNextScene, fadeCoroutine, _LoadScene and PlaySceneEvent. The
 * transit mask collider is enabled at the start of a move and released by the completion callback,
 * and isMoveNext keeps two scene switches from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.SceneManagement;

using Net;

public partial class SceneManager : SingleObject<SceneManager> {
	/// <summary>
	/// Passed as the last argument to wvm.IsBackWebPage when a Back request arrives while a webview
	/// is open.
	/// </summary>
	public const int BACK_SCENE_CACHE_MAX = 20;		
	private const int MULTI_DOWNLOAD_MAX = 10;

	/// <summary>
	/// Set by moveNextScene while a Unity scene switch is running; a second switch requested
	/// meanwhile only runs its callback and is dropped. Cleared on every early exit and once the
	/// new scene is active.
	/// </summary>
	public bool isMoveNext = false;
	/// <summary>
	/// Read as the last condition of isInitializePreCommon; nothing in this class sets it.
	/// </summary>
	public bool isPreCommonPage = false;
	/// <summary>
	/// Read as the last condition of isInitializeCommon; nothing in this class sets it.
	/// </summary>
	public bool isCommonPage = false;
	/// <summary>
	/// Reset at the start of each LateLoadSceneCoroutine and set once a Back request has resolved
	/// its destination; moveNextScene and _LoadScene take a different path when it is true.
	/// </summary>
	private bool isBack;

	/// <summary>
	/// The screen now shown. _LoadScene replaces it on a scene switch, and LateLoadSceneCoroutine
	/// replaces it directly on an in-scene move; many methods below dereference it without a null
	/// check.
	/// </summary>
	public TransitParam nowScene = new TransitParam();
	/// <summary>
	/// Receives the old nowScene just before _LoadScene replaces it, so PlaySceneEvent and
	/// UnloadUnusedAssets can tell which scene was left.
	/// </summary>
	public TransitParam tempScene = new TransitParam();		// 一つ前のシーン
	/// <summary>
	/// Navigation history. AddBackScene pushes nowScene only when its `to` exceeds 1000, a Back
	/// request pops it, and PlaySceneEvent clears it when certain scenes are entered.
	/// </summary>
	public Stack<TransitParam> backScenes = new Stack<TransitParam>();
	/// <summary>
	/// DefaultDeleteCache destroys every scene name listed here.
	/// </summary>
	private List<string> caches = new List<string>();
	/// <summary>
	/// Keyed by the ManagerPageBase object name. DestroyScene and ClearSceneObject unload the Unity
	/// level by the same key, so the object name has to equal the scene name.
	/// </summary>
	private Dictionary<string, ManagerPageBase> scenes = new Dictionary<string, ManagerPageBase>();		// 実際にキャッシュしているオブジェクト
	/// <summary>
	/// Kept in a field so the network response lambda in SetTutorialProgress can call it later.
	/// </summary>
	private Action tutorialProgressCallback;

	private static Action<Action> boardLeftAction = null;
	private static Action boardLeftActionFriendEvolve;
	private static Action boardLeftActionUnitEvolve;
	private static Action boardLeftActionUnitMix;
	private static Action boardLeftActionShopExceed;
	private static Action boardLeftActionBoardMail;

	private static Dictionary<string, int> affectIndexes = null;
	private static Dictionary<string, int> exceedIndexes = null;
	private static Dictionary<string, int> engageWithIndexes = null;
	private static Dictionary<string, int> libraryCategoryIndexes = null;
	private static Dictionary<string, int> libraryCutInIndexes = null;
	private static Dictionary<string, int> friendEvolveIndexes = null;
	private static Dictionary<string, int> unitEvolveIndexes = null;
	private static Dictionary<string, int> unitMixIndexes = null;
	private static Dictionary<string, int> shopExceedIndexes = null;
	private static Dictionary<string, int> shopExceedEvolveIndexes = null;
	private static Dictionary<string, int> boardMailIndexes = null;

	private static Action<Action> scrollOffsetCallback = null;
	private static Action<Action> inputModeCallback = null;

	public SceneManager () {
		
	}
	/// <summary>
	/// Shortcut to the ExternalData singleton, which holds transitParam, player data and tutorial
	/// state read throughout navigation.
	/// </summary>
	public ExternalData ed {
		get {
			return SingleObject<ExternalData>.instance;
		}
	}
	public NetworkManager nm {
		get {
			return SingleObject<NetworkManager>.instance;
		}
	}
	/// <summary>
	/// Unlike most accessors here, pm (and stm below) create their singleton when it does not exist
	/// yet instead of returning a missing instance.
	/// </summary>
	public ProjectManager pm {
		get {
			if (SingleObject<ProjectManager>.isInstance == false) {
				ProjectManager.Create();
			}
			return SingleObject<ProjectManager>.instance;
		}
	}
	public CommonManager cm {
		get {
			return SingleObject<CommonManager>.instance;
		}
	}
	public SystemTextManager stm {
		get {
			if (SingleObject<SystemTextManager>.isInstance == false) {
				SystemTextManager.Create();
			}
			return SingleObject<SystemTextManager>.instance;
		}
	}
	public PurchaseManager purchase {
		get {
			return SingleObject<PurchaseManager>.instance;
		}
	}
	public TutorialManager tm {
		get {
			return SingleObject<TutorialManager>.instance;
		}
	}
	public AudioManager am {
		get {
			return SingleObject<AudioManager>.instance;
		}
	}
	public WebViewManager wvm {
		get {
			return SingleObject<WebViewManager>.instance;
		}
	}
	/// <summary>
	/// Makes sure ProjectManager exists as soon as this component wakes.
	/// </summary>
	protected void Awake() {
		if (SingleObject<ProjectManager>.isInstance == false) {
			ProjectManager.Create();
		}
	}
	/// <summary>
	/// Compares the current scene's name string with the enum name, so SceneList.SceneHome matches
	/// only when nowScene.scene is "SceneHome".
	/// </summary>
	public static bool IsExsistNowScene(SceneList _scene) {
		if (SingleObject<SceneManager>.instance.nowScene != null && SingleObject<SceneManager>.instance.nowScene.scene == _scene.ToString()) {
			return true;
		}
		return false;
	}

	// ====================================================================================================

	private static bool _isInitialize = false;
	private static bool _isInitializePreCommon = false;
	private static bool _isInitializeCommon = false;

	/// <summary>全部のマネージャーがインスタンス化されてるかどうかを返します.</summary>
	public static bool isInitialize {
		get {
			// Latched: once every manager is found the flag stays true even if one is later
			// destroyed, while a false result is recomputed on each read.
			if (_isInitialize == false) {
				_isInitialize = SingleObject<SceneManager>.isInstance &&
					SingleObject<ProjectManager>.isInstance &&
					SingleObject<AudioManager>.isInstance &&
					SingleObject<ExternalData>.isInstance &&
					SingleObject<ResourceManager>.isInstance;
			}
			return _isInitialize;
		}
	}
	/// <summary>
	/// Same latch as isInitialize, but it also needs PreCommonManager and the isPreCommonPage flag.
	/// </summary>
	public static bool isInitializePreCommon {
		get {
			if (_isInitializePreCommon == false) {
				_isInitializePreCommon = SingleObject<SceneManager>.isInstance
					&& SingleObject<ProjectManager>.isInstance
					&& SingleObject<AudioManager>.isInstance
					&& SingleObject<ExternalData>.isInstance
					&& SingleObject<ResourceManager>.isInstance
					&& SingleObject<PreCommonManager>.isInstance
					&& SingleObject<SceneManager>.instance.isPreCommonPage;

			}
			return _isInitializePreCommon;
		}
	}
	/// <summary>
	/// Same latch again, covering the managers the common page needs and the isCommonPage flag.
	/// </summary>
	public static bool isInitializeCommon {
		get {
			if (_isInitializeCommon == false) {
				_isInitializeCommon = SingleObject<SceneManager>.isInstance
								&& SingleObject<ProjectManager>.isInstance
								&& SingleObject<CommonManager>.isInstance
								&& SingleObject<SystemTextManager>.isInstance
								&& SingleObject<PurchaseManager>.isInstance
								&& SingleObject<TutorialManager>.instance
								&& SingleObject<AudioManager>.isInstance
								&& SingleObject<ExternalData>.isInstance
								&& SingleObject<ResourceManager>.isInstance
								&& SingleObject<SceneManager>.instance.isCommonPage;
			}

			return _isInitializeCommon;
		}
	}

	// ====================================================================================================
	private void Start() {

	}

	/// <summary>
	/// Only on Android, where the hardware back button arrives as an Escape key release.
	/// </summary>
	private void Update() {
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				AndroidBackKeyAction();
			}
		}
	}

	/// <summary>
	/// The guards run in order: the scene must allow back, no tutorial may be open, the current
	/// mode must allow back, and an open common dialog may consume the press. Only then does it
	/// play the cancel sound and navigate.
	/// </summary>
	public void BackAction() {
		if (IsAndroidBackKey() == false) {
			return;
		}

		if (ed.isTutorialOpen == true) {
			return;
		}

		if (IsAndroidBackKeyTransitMode() == false) {
			return;
		}

		// If the dialog is not one CloseDialog handles, execution falls through and still
		// navigates back.
		if (cm.isOpenCommonDialogOpen == true) {
			if (CloseDialog() == true) {
				return;
			}
		}

		if (nowScene != null) {
			// The back destination is looked up by ed.transitParam.to. A SceneLabelContents entry
			// wins; otherwise LoadScene() asks for a plain Back.
			SceneLabelContentsAsset asset = SceneLabelContents.GetLabelContentsData((TransitMode)ed.transitParam.to);
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			if (asset != null) {
				// The third argument is true only for host or guest standby modes, which sends
				// LateLoadSceneCoroutine through LeaveMultiPlay and its confirmation.
				LoadScene(asset.transitParam, true, this.IsMultPlayiStandBy((TransitMode)ed.transitParam.to));
			} else {
				LoadScene();
			}
		}
	}

	/// <summary>ダイアログを閉じるTransitModeかどうかを返す。(閉じるTransitModeならダイアログを閉じて true、 そうでないなら false 判定である) </summary>
	/// <returns></returns>
	private bool CloseDialog () {
		// Only the Common_PaymentItem dialog is closed here, by running its OK handler. Every
		// other mode returns false, and the caller keeps going.
		if (this.ed.transitParam == null) {
			return false;
		}

		TransitMode mode = this.cm.pageManager.transitMode;
		switch (mode) {
			// 有償アイテム獲得のダイアログ.
			case TransitMode.Common_PaymentItem:
				{
					this.cm.pageManager.OnClickPaymentItemOk();
					return true;
				}
			default:
				{
				}
				break;
		}

		return false;
	}

	public void AndroidBackKeyAction() {
		BackAction();
	}

	/// <summary>
	/// False when no CommonManager exists; AppleCloseTransit uses it together with the tutorial
	/// flag.
	/// </summary>
	private bool isTransitMask() {
		if (SingleObject<CommonManager>.isInstance == false) {
			return false;
		}
		return cm.pageManager.dataPageCommon.transitMask.enabled;
	}

	public void ApplicationQuit() {
		Application.Quit();
	}
	
	// ====================================================================================================

	/// <summary> 現在のシーン内で遷移します.</summary>
	/// <param name="_from">遷移先のTransit.</param>
	/// <param name="_isBackKey">アンドロイドの戻るボタン（ESCキー時）.</param>
	/// <param name="_LeaveMultiPlay">マルチプレイから退室するかどうかの判定.</param>
	public void TransitTo(TransitMode _from, bool _isBackKey = false, bool _LeaveMultiPlay = false) {
		// Passes an empty start callback because LoadSceneCoroutine invokes it without a null
		// check.
		TransitTo(_from, _isBackKey, _LeaveMultiPlay, () => { });
	}

	/// <summary> 現在のシーン内で遷移します.</summary>
	/// <param name="_from">遷移先のTransit.</param>
	/// <param name="_startCallback">遷移コールバック</param>
	public void TransitTo(TransitMode _from, Action _startCallback) {
		// Same in-scene move, with a caller-supplied start callback and no back-key or multiplay
		// handling.
		this.TransitTo(_from, false, false, _startCallback);
	}

	/// <summary> 現在のシーン内で遷移します.</summary>
	/// <param name="_from">遷移先のTransit.</param>
	/// <param name="_isBackKey">アンドロイドの戻るボタン（ESCキー時）.</param>
	/// <param name="_LeaveMultiPlay">マルチプレイから退室するかどうかの判定.</param>
	/// <param name="_startCallback">遷移コールバック</param>
	private void TransitTo (TransitMode _from, bool _isBackKey, bool _LeaveMultiPlay, Action _startCallback) {
		// Reuses the current scene name as the target, so LateLoadSceneCoroutine normally takes
		// its same-scene branch and only changes the page mode. Enum.Parse throws if
		// nowScene.scene is not a SceneList name.
		LoadScene((SceneList)Enum.Parse(typeof(SceneList), nowScene.scene), _from, _isBackKey, _LeaveMultiPlay, ExternalData.FriendListType.List, ExternalData.PresentIconType.Default, _startCallback);
	}

	/// <summary> ページを閉じています.</summary>
	IEnumerator WaitSystemTextCloseHeader(TransitMode _transitMode) {
		// Waits frame by frame only when the SystemTextManager exists and reports that this mode
		// closes the header; otherwise it finishes at once.
		if (SingleObject<SystemTextManager>.isInstance == true && stm.stpm.IsCloseHeader(_transitMode)) {
			while (stm.stpm.pages.IsAllPageOut(_transitMode) == false) {
				yield return null;
			}
		}
	}

	/// <summary> トランジット用のレイキャスト対象を切り替えます </summary>
	public void SetTransitMaskCollider(bool _enabled) {
		// Does nothing when no CommonManager exists, so the mask can be toggled safely during
		// boot.
		if (SingleObject<CommonManager>.isInstance == true) {
		cm.SetTransitMaskCollider(_enabled);
		}
	}

	/// <summary> 戻るシーンの場合 true </summary>
	public bool isSceneBack { get { return isBack; } }

	/// <summary>
	/// These two battle-result modes are treated like an open dialog when LateLoadSceneCoroutine
	/// handles the back key.
	/// </summary>
	public bool IsRewardPaymentDialog() {
		if (nowScene == null) {
			return false;
		}

		switch (nowScene.to) {
			case (uint)TransitMode.BattleResult_PaymentItemReward:
			case (uint)TransitMode.BattleResult_PaymentItem:
				return true;
			default:
				break;
		}
		return false;
	}

	/// <summary> キャラリストを使用する画面でキャラ枠が超えていた時の強制遷移処理. </summary>
	public bool CheckCharaListFull(Action _callback = null) {
		// Free slots are list capacity minus owned characters; for example, capacity 100 with 100
		// characters gives 0, which opens the dialog.
		int empty = (int)(ed.getCharaListMax - ed.getPlayerCharaCount);

		// Its three buttons lead to selling, extending the list or mixing. Selections are cleared
		// and _callback runs at once, before the user chooses, and true tells the caller to stop
		// its own transition.
		if (empty <= 0) {
			// キャラ枠超過ダイアログを表示.
			cm.OpenCharaListFullDialog(() => {			        	
				LoadScene(SceneList.SceneUnit, TransitMode.Unit_SellAddMulti);
			}, () => {
				LoadScene(SceneList.SceneShop, TransitMode.Shop_UnitListExtend);
			}, () => {
				LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect);
			});
			ed.ClearAllSelectCharaData();
			if (_callback != null) {
				_callback();
			}
			return true;
		}
		return false;
	}

	/// <summary> 一つ前のシーンへ戻ります.</summary>
	public void LoadScene() {
		// Asks for SceneList.Back with no mode; LateLoadSceneCoroutine works out the real
		// destination from SceneLabelContents or the history.
		StartCoroutine(LoadSceneCoroutine(SceneList.Back, TransitMode.Transit_NONE, false, false, ExternalData.FriendListType.List, ExternalData.PresentIconType.Default, () => { }, () => {
			SetTransitMaskCollider(false);
		}));
	}
	/// <summary>
	/// Carries the param's data and jump flags through. isForceJump lands in the _isFirst
	/// parameter, which skips the same-scene branch and forces a full scene switch.
	/// </summary>
	public void LoadScene(TransitParam _param, bool _isBackKey = false, bool _LeaveMultiPlay = false) {
		string scene = _param.scene;
		TransitMode mode = (TransitMode)_param.to;
		StartCoroutine(LoadSceneCoroutine((SceneList)Enum.Parse(typeof(SceneList), scene), mode, _isBackKey, _LeaveMultiPlay, _param.friend, _param.present, () => { }, () => {
			SetTransitMaskCollider(false);
		}, _param.data, _param.isJump, _param.isForceJump));
	}
	/// <summary> シーン遷移.</summary>
	/// <param name="_nextSceneName">次のシーン.</param>
	/// <param name="_nextTransit">次のシーンの中の状態.</param>
	/// <param name="_isBackKey">アンドロイドの戻るボタン（ESCキー時）.</param>
	public void LoadScene(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey = false, bool _LeaveMultiPlay = false) {
		// These overloads differ only in defaults; each completion callback releases the transit
		// mask.
		StartCoroutine(LoadSceneCoroutine(_nextSceneName, _nextTransit, _isBackKey, _LeaveMultiPlay, ExternalData.FriendListType.List, ExternalData.PresentIconType.Default, () => { }, () => {
			SetTransitMaskCollider(false);
		}));
	}
	/// <summary> シーン遷移.</summary>
	/// <param name="_nextSceneName">次のシーン.</param>
	/// <param name="_nextTransit">次のシーンの中の状態.</param>
	/// <param name="_isBackKey">アンドロイドの戻るボタン（ESCキー時）.</param>
	/// <param name="_LeaveMultiPlay">マルチプレイのパケットを送るかどうかの判定.</param>
	/// <param name="_friend">表示するフレンドリストの種類.</param>
	/// <param name="_present">プレゼントアイコンの種類.</param>
	public void LoadScene(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, bool _LeaveMultiPlay, ExternalData.FriendListType _friend, ExternalData.PresentIconType _present) {
		StartCoroutine(LoadSceneCoroutine(_nextSceneName, _nextTransit, _isBackKey, _LeaveMultiPlay, _friend, _present, () => { }, () => {
			SetTransitMaskCollider(false);
		}));
	}
	/// <summary> シーン遷移.</summary>
	/// <param name="_nextSceneName">次のシーン.</param>
	/// <param name="_nextTransit">次のシーンの中の状態.</param>
	/// <param name="_isBackKey">アンドロイドの戻るボタン（ESCキー時）.</param>
	/// <param name="_LeaveMultiPlay">マルチプレイのパケットを送るかどうかの判定.</param>
	/// <param name="_friend">表示するフレンドリストの種類.</param>
	/// <param name="_present">プレゼントアイコンの種類.</param>
	/// <param name="_startCallback">遷移コールバック</param>
	public void LoadScene(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, bool _LeaveMultiPlay, ExternalData.FriendListType _friend, ExternalData.PresentIconType _present, Action _startCallback) {
		StartCoroutine(LoadSceneCoroutine(_nextSceneName, _nextTransit, _isBackKey, _LeaveMultiPlay, _friend, _present, _startCallback, () => {
			SetTransitMaskCollider(false);
		}));
	}

	/// <summary> シーン遷移.</summary>
	/// <param name="_nextSceneName">次のシーン.</param>
	/// <param name="_nextTransit">次のシーンの中の状態.</param>
	/// <param name="_isBackKey">アンドロイドの戻るボタン（ESCキー時）.</param>
	/// <param name="_LeaveMultiPlay">マルチプレイのパケットを送るかどうかの判定.</param>
	/// <param name="_friend">表示するフレンドリストの種類.</param>
	/// <param name="_present">プレゼントアイコンの種類.</param>
	/// <param name="_startCallback">遷移コールバック</param>
	/// <param name="_callback">終了後のコールバック.</param>
	IEnumerator LoadSceneCoroutine(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, bool _LeaveMultiPlay, ExternalData.FriendListType _friend, ExternalData.PresentIconType _present, Action _startCallback, Action _callback, uint _data = 0, bool _isJump = false, bool _isFirst = false) {
		// The mask is raised before the team upload so input is blocked while CheckSceneEvent
		// waits on the network.
		SetTransitMaskCollider(true);
		// On success LateLoadSceneCoroutine is started without being awaited, so this coroutine
		// ends before the move does. On failure only the mask is released; _callback never runs.
		yield return StartCoroutine(CheckSceneEvent(_nextSceneName, _nextTransit,
			() => {
				// 開始時の処理.
				_startCallback();

				// シーンの変更処理を行う.
				StartCoroutine(LateLoadSceneCoroutine(_nextSceneName, _nextTransit, _isBackKey, _LeaveMultiPlay, _friend, _present, _callback, _data, _isJump, _isFirst));
			},
			() => {
				// 失敗時の処理.
				SetTransitMaskCollider(false);
			}
		));
	}

	/// <summary> シーン遷移.</summary>
	/// <param name="_nextSceneName">次のシーン.</param>
	/// <param name="_nextTransit">次のシーンの中の状態.</param>
	/// <param name="_isBackKey">アンドロイドの戻るボタン（ESCキー時）.</param>
	/// <param name="_LeaveMultiPlay">マルチプレイのパケットを送るかどうかの判定.</param>
	/// <param name="_friend">表示するフレンドリストの種類.</param>
	/// <param name="_present">プレゼントアイコンの種類.</param>
	/// <param name="_callback">終了後のコールバック.</param>
	IEnumerator LateLoadSceneCoroutine(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, bool _LeaveMultiPlay, ExternalData.FriendListType _friend, ExternalData.PresentIconType _present, Action _callback, uint _data = 0, bool _isJump = false, bool _isFirst = false) {
		// Gates run in a fixed order, and most end the coroutine early. Those that end by opening
		// a dialog or issuing a new LoadScene leave releasing the mask to that later path, not to
		// _callback.
		SetTransitMaskCollider(true);
		isBack = false;

		// ゲームデータの更新がある場合の処理.
		if (nm.CheckRevisionUpdate() == true) {
			// A pending data revision stops the move only in the scenes listed by
			// IsGameDataUpdateScene. Confirming resets the revision and reboots into SceneBoot.
			if (IsGameDataUpdateScene() == true) {
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, (Action dialogYes) => {
					dialogYes.Invoke();
					nm.ResetUpdateRevision();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				});
				yield break;
			}
		}

		// コストオーバーするLOCATION遷移なら何もしない処理.
		if (IsCurrentTeamCostOverLocationClose(_nextTransit) == true) {
			// IsCurrentTeamCostOverLocationClose has already shown the cost dialog; _callback only
			// releases the mask.
			_callback();
			yield break;
		}

		// 次の日になった場合の時の処理.
		if (IsNextDay() == true) {
			// IsNextDay opened the new-day dialog itself; its confirmation reloads through the
			// downloader.
			yield break;
		}

		// 対象の場所がコストオーバーしていないか確認するためのページ遷移.
		if (_nextSceneName == SceneList.SceneMission || _nextSceneName == SceneList.SceneLocation) {
			// 現在の遷移が リザルトページ or ガシャ結果ページ、シーンの値が同じかどうかの判定.
			if (nowScene.scene != SceneList.SceneBattleResult.ToString() && nowScene.scene != SceneList.SceneGachaResult.ToString()) {

				// Moves into Mission or Location are blocked by a full character list, unless they
				// come from a battle or gacha result or target Location_Top or its ChangePosition
				// mode. CheckCharaListFull has already run _callback.
				if (_nextTransit != TransitMode.Location_Top && _nextTransit != TransitMode.Location_Top_ChangePosition && CheckCharaListFull(_callback)) {
					yield break;
				}
			}
		}

		// Collects reasons to abandon this move. It is checked only after the webview and dialog
		// handling below have also run.
		bool isBreak = false;
		// JUMP機能の処理.
		if (_isJump == true) {
			// A Mission jump stores the stage from _data and issues a fresh LoadScene without the
			// jump flag, so the new pass runs normally and this one stops. A Gacha jump does the
			// same without stage data.
			switch(_nextSceneName) {
				case SceneList.SceneMission:
					isBreak = true;
					ed.stageId = (int)_data;
					ed.userInfo.selectMissionData = new SelectMissionData();
					ed.userInfo.selectMissionData.SetStageData((int)_data, _nextTransit);
					LoadScene(SceneList.SceneMission, _nextTransit);
					break;
				case SceneList.SceneGacha:
					isBreak = true;
					LoadScene(SceneList.SceneGacha, _nextTransit);
					break;
			}
		}

		// webviewを開いていた場合の処理.
		if (SingleObject<CommonManager>.isInstance == true && cm.isOpenWebview == true) {
			// With both virtual sizes at zero, width works out as 0 - (0 - 680) = 680 and height
			// as 720.
			float virtualWidth = 0;
			float virtualHeight = 0;
			int width = (int)virtualWidth - ((int)(virtualWidth) - 680);
			int height = (int)virtualHeight - ((int)(virtualHeight) - 720);

			// When IsBackWebPage returns false, the webview is closed and the move stops. When it
			// returns true, the coroutine ends here without closing the webview or running
			// _callback.
			if (wvm.IsBackWebPage(width, height, 0, BACK_SCENE_CACHE_MAX) == false) {
				isBreak = true;
				cm.CloseWebview();
				_callback();
			} else {
				yield break;
			}
		}

		// ダイアログを開いていた場合の処理.
		bool isOpenCharaListFullDialog = false;
		// The dialog rules apply only to back-key requests, and the mode that owns the dialog is
		// read from ed.transitParam.to.
		if (SingleObject<CommonManager>.isInstance == true) {
			if (cm.isOpenCommonDialogOpen == true || IsRewardPaymentDialog() == true) {
				if (_isBackKey == true) {
					isOpenCharaListFullDialog = cm.isOpenCharaListFullDialog;
					// The chara-list-full flag is captured before any case closes a dialog, so the
					// override after the switch still sees it.
					switch ((TransitMode)ed.transitParam.to) {
						// 無償アイテム獲得
						case TransitMode.BattleResult_PaymentItemReward: {
							// Both payment reward modes run the page's OK handler and leave
							// isBreak false, so the back navigation continues.
							GetNowSceneCache().battleResultPageManager.dataPagePaymentItemReward.okCallback.Invoke();
							break;
						}
						// 有償アイテム獲得
						case TransitMode.BattleResult_PaymentItem: {
							GetNowSceneCache().battleResultPageManager.dataPagePaymentItem.okCallback.Invoke();
							break;
						}
						// 難易度選択シーンでダイアログを開いていたら、ダイアログを閉じて Normal に戻る.
						case TransitMode.Mission_Story_Stage_Hard: {
							// From the Hard stage list, the back key closes the dialog and moves
							// to the Normal list instead of going back.
							isBreak = true;
							cm.CloseDialog();
							_callback();
							TransitTo(TransitMode.Mission_Story_Stage_Normal);
							break;
						}
						// Each friend confirmation closes the dialog, stops this move and reloads
						// the matching friend tab in the cached friend page.
						case TransitMode.Friend_FriendConfirm: {
							isBreak = true;
							cm.CloseDialog();
							_callback();
							GetNowSceneCache().friendPageManager.ReloadFriendList(TransitMode.Friend_Top);
							break;
						}
						case TransitMode.Friend_AcceptConfirm: {
							isBreak = true;
							cm.CloseDialog();
							_callback();
							GetNowSceneCache().friendPageManager.ReloadFriendList(TransitMode.Friend_Top_Accept);
							break;
						}
						case TransitMode.Friend_RequestConfirm: {
							isBreak = true;
							cm.CloseDialog();
							_callback();
							GetNowSceneCache().friendPageManager.ReloadFriendList(TransitMode.Friend_Top_Request);
							break;
						}
						case TransitMode.Friend_MailDeleteConfirm: {
							isBreak = true;
							cm.CloseDialog();
							_callback();
							GetNowSceneCache().friendPageManager.ReloadFriendList(TransitMode.Friend_Top_MailBox);
							break;
						}
						case TransitMode.Friend_AcceptDeleteConfirm: {
							isBreak = true;
							cm.CloseDialog();
							_callback();
							GetNowSceneCache().friendPageManager.ReloadFriendList(TransitMode.Friend_Top_Accept);
							break;
						}
						case TransitMode.Friend_RequestDeleteConfirm: {
							isBreak = true;
							cm.CloseDialog();
							_callback();
							GetNowSceneCache().friendPageManager.ReloadFriendList(TransitMode.Friend_Top_Request);
							break;
						}
						// For these modes the dialog is closed and navigation continues.
						case TransitMode.Battle_Menu:
						case TransitMode.Battle_Continue:
						case TransitMode.Battle_ContinueConfirm:
						case TransitMode.Battle_CharaDetail:
						case TransitMode.Battle_Shop_AgeConfirm:
						case TransitMode.Battle_Shop_AgeReconfirm:
						case TransitMode.Battle_Shop_AgeError:
						case TransitMode.Battle_Shop_AgeRegistryComplete:
						case TransitMode.Battle_Shop_JewellPurchase:
						case TransitMode.Battle_Shop_JewellPaymentBonus:
						case TransitMode.Battle_Shop_ParentAgreePaymentConfirm:
						case TransitMode.Battle_OtherMenu_Setting:
						case TransitMode.Friend_Top:
						case TransitMode.Friend_Top_Request:
						case TransitMode.Friend_Top_Accept:
						case TransitMode.Friend_Top_MailBox:
						case TransitMode.Shop_StaminaRecovery:
						case TransitMode.Shop_StaminaRecoveryJewelError:
						case TransitMode.Shop_UnitListExtend:
						case TransitMode.Shop_UnitListExtendJewelError:
						case TransitMode.Shop_FriendListExtend:
						case TransitMode.Shop_FriendListExtendJewelError:
						case TransitMode.Shop_RecoverArenaPoint:
						case TransitMode.Shop_RecoverArenaPointJewelError:
					    case TransitMode.Location_HostRoomBreakUp:
					    case TransitMode.Location_GuestRoomBreakUp:
					    case TransitMode.Location_ConnectOut:
					    case TransitMode.Location_Kickout:
					    case TransitMode.BattleResult_Friend_RequestConfirm:
						case TransitMode.OtherMenu_PrivacyPolicy:
						case TransitMode.OtherMenu_RightsExpression:
						case TransitMode.Arena_Friend_RequestConfirm:
						case TransitMode.Mission_StaminaRecovery:
						case TransitMode.Mission_StaminaRecoveryJewelError:
						case TransitMode.Arena_ConfirmRecoverArenaPoint:
						case TransitMode.Arena_ConfirmRecoverArenaPointJewelError:
						case TransitMode.OtherMenu_Setting:
						case TransitMode.PresentBox_Top: {
								cm.CloseDialog();
							}
							break;
						// These modes keep their dialog open, and navigation continues.
						case TransitMode.Battle_Main:
						case TransitMode.Battle_GiveUp:
						case TransitMode.Unit_SellRareConfirm:
						case TransitMode.Unit_SellConfirm:
						{
							break;
						}
						// Any other mode only dismisses its dialog: the move stops after _callback
						// releases the mask.
						default: {
								isBreak = true;
								cm.CloseDialog();
								_callback();
							}
							break;
					}
					// A chara-list-full dialog always closes and lets navigation continue, even
					// when a case above set isBreak.
					if (isOpenCharaListFullDialog) {
						isBreak = false;
						cm.CloseDialog();
						_callback();
					}
				}
			}
		}
		

		// シーン遷移を止める処理.
		if (isBreak == true) {
			yield break;
		}

		// 購入ダイアログが表示されている時の処理
		if (SingleObject<PurchaseManager>.isInstance) {
			// Purchase flows (age checks, jewel purchase and its bonus and parental screens) keep
			// the purchase popup. Moving anywhere else closes it.
			switch (_nextTransit) {
				// 以下、年齢確認、年齢再確認、年齢エラー、年齢登録完了、石購入
				case TransitMode.Battle_Shop_AgeConfirm:
				case TransitMode.Battle_Shop_AgeReconfirm:
				case TransitMode.Battle_Shop_AgeError:
				case TransitMode.Battle_Shop_AgeRegistryComplete:
				case TransitMode.Battle_Shop_JewellPurchase:        
				case TransitMode.Battle_Shop_JewellPaymentBonus:        
				case TransitMode.Battle_Shop_ParentAgreePaymentConfirm:
				case TransitMode.Shop_AgeConfirm:
				case TransitMode.Shop_AgeReconfirm:
				case TransitMode.Shop_AgeError:
				case TransitMode.Shop_AgeRegistryComplete:
				case TransitMode.Shop_JewellPurchase:
				case TransitMode.Shop_JewellPaymentBonus:
				case TransitMode.Shop_ParentAgreePaymentConfirm:
					break;
				default:
					if (purchase) {
						if (purchase.ppm) {
							purchase.ppm.ClosePurchase();
						}
					}
					break;
			}
		}
				
		// マルチプレイで遷移した場合の処理.
		if (_LeaveMultiPlay == true) {
			// Hands the whole move to LeaveMultiPlay, which calls LoadScene again with
			// _LeaveMultiPlay false, so this branch is not re-entered.
			LeaveMultiPlay(_nextSceneName, _nextTransit, _isBackKey, _callback);
			yield break;
		}

		// end,ESCキーで遷移した場合の処理.
		if (_isBackKey == true) {
			// When the back key returns to Battle_Main the game is unpaused, and any battle menu
			// or shop screen pauses it.
			switch (_nextTransit) {
				case TransitMode.Battle_Main:
					GameManager.instance.SetGamePause(false);
					break;
				case TransitMode.Battle_Menu:
				case TransitMode.Battle_Continue:
				case TransitMode.Battle_ContinueConfirm:
				case TransitMode.Battle_GiveUp:
				case TransitMode.Battle_CharaDetail:
				case TransitMode.Battle_Shop_AgeConfirm:
				case TransitMode.Battle_Shop_AgeReconfirm:
				case TransitMode.Battle_Shop_AgeError:
				case TransitMode.Battle_Shop_AgeRegistryComplete:
				case TransitMode.Battle_Shop_JewellPurchase:
				case TransitMode.Battle_Shop_JewellPaymentBonus:
				case TransitMode.Battle_Shop_ParentAgreePaymentConfirm:
				case TransitMode.Battle_OtherMenu_Setting:
					GameManager.instance.SetGamePause(true);
					break;
				default:
					break;
			}
		}

		// A Back request on a top-level screen (see AppleCloseTransit) does not navigate; it asks
		// to return to the title from Home, or to quit the app from anywhere else.
		if (_nextSceneName.ToString() == SceneList.Back.ToString() && _nextSceneName.ToString() == SceneList.Back.ToString()) {
			// On Home with the chara-list-full dialog open, neither dialog is shown and resolution
			// continues below.
			if (AppleCloseTransit() == true) {
				if (ed.transitParam.scene == SceneList.SceneHome.ToString()) {
					if (isOpenCharaListFullDialog == false) {
						cm.OpenCommonDialog(CommonManager.CommonDialogType.TitleConfirmationMove, (Action closeDialogYes) => {
							closeDialogYes.Invoke();
							LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						}
						, (Action closeDialogNo) => {
							closeDialogNo.Invoke();
						});
						_callback();
						yield break;
					}

				} else {
					// 通常終了時の処理.
					cm.OpenCommonDialog(CommonManager.CommonDialogType.ApplicationQuit, (Action closeDialogYes) => {
					  closeDialogYes.Invoke();
					  Application.Quit();
					}
					, (Action closeDialogNo) => {
					  closeDialogNo.Invoke();
					});
					_callback();
					yield break;
				}
			}

			// 共通UIのモードを位置の状態に戻す処理.
			TransitMode mode = cm.pageManager.transitMode;
			// Brings the common UI back in unless it is already hidden or absent.
			switch (mode) {
				case TransitMode.Common_None:
				case TransitMode.Common_Out:
					break;
				default:
					cm.pageManager.TransitPage(TransitMode.Common_In);
					break;
			}

			// Destination priority: a SceneLabelContents entry for nowScene.to, then the history
			// top, then Home_Home when the history is empty.
			SceneLabelContentsAsset asset = SceneLabelContents.GetLabelContentsData((TransitMode)nowScene.to);
			TransitParam param = null;
			if (asset != null) {  // 戻るendの処理.
				param = asset.transitParam;
			} else {  // 戻るendの処理.
				param = new TransitParam(_nextSceneName, _nextTransit);
			}

			// The fallback param built from the Back request is used only when its `to` is
			// nonzero.
			if (param.to != 0) {
				ed.transitParam = param;
				_nextSceneName = (SceneList)Enum.Parse(typeof(SceneList), ed.transitParam.scene);
				_nextTransit = (TransitMode)ed.transitParam.to;
			} else if (backScenes.Count < 1) {
				// ホームシーン以下来るはずのないシーンや状態に来た時はHOME画面に飛ばす。
				ed.transitParam = new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
				_nextSceneName = (SceneList)Enum.Parse(typeof(SceneList), ed.transitParam.scene);
				_nextTransit = (TransitMode)ed.transitParam.to;
			} else {
				// 戻るendの処理.
				ed.transitParam = backScenes.Pop();
				_nextSceneName = (SceneList)Enum.Parse(typeof(SceneList), ed.transitParam.scene);
				_nextTransit = (TransitMode)ed.transitParam.to;
			}
			isBack = true;
		}

		// Lets system text headers finish closing before any page changes.
		yield return StartCoroutine(WaitSystemTextCloseHeader(_nextTransit));

		// Stays in the loaded scene when the target is the current scene, at least one scene is
		// cached and no forced jump was requested.
		if (_nextSceneName.ToString() == nowScene.scene && IsFirstScene() == false && (_isFirst == false)) {
			if (ed.transitParam.to != (uint)_nextTransit || isBack) {
				ed.transitParam = new TransitParam(_nextSceneName, _nextTransit , _friend , _present);
				// Pushes the screen being left, except on Back moves or when leaving the unit sort
				// and filter modes.
				if (isBack == false && IsAddBackScene() == true) {
					AddBackSceneEvent((SceneList)Enum.Parse(typeof(SceneList), ed.transitParam.scene));
				}
				// Entering Arena_Top uploads an edited PvP team first and waits for any response;
				// a failure does not block the move.
				if (_nextSceneName.ToString() == "SceneArena" && _nextTransit == TransitMode.Arena_Top) {
					bool isConnect = false;
					if (ed.ModifiedCharaTeamPvPData()) {
						nm.TeamPvP(ed.userInfo.playerData.u_chara_team_pvp, (Net.CommonData res) => {
							if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code)) {
								ed.CacheCharaTeamPvPData();
								ed.userInfo.Save();
								ed.isMemberChange = false;
							}
							isConnect = true;
						},
						(string text) => {
							isConnect = true;
						});
						while (isConnect == false) {
							yield return null;
						}
					}
				}
				// Only the cached manager's page mode changes; no Unity scene is loaded.
				ManagerPageBase nowManager = GetSceneCache(nowScene.scene);
				if (nowManager != null) {
					nowManager.TransitPage(_nextTransit);
				}
				// Replaced directly, so tempScene is not updated on in-scene moves.
				nowScene = ed.transitParam;
				_callback();
				yield break;
			} else {
				// Requesting the mode already shown re-applies it to the current manager.
				ManagerPageBase nowManager = GetNowSceneCache();
				if (nowManager != null) {
					nowManager.TransitPage((TransitMode)nowScene.to);
				}				
			}
			_callback();
			yield break;
		}

		// Friend and present types are not carried into a full scene switch.
		ed.transitParam = new TransitParam(_nextSceneName, _nextTransit);						
		yield return StartCoroutine(moveNextScene(isBack, ed.transitParam, _callback));
	}

	/// <summary> Flg確認及びシーン前ページのクローズを行います.</summary>
	/// <param name="_isBack">戻る値フラグ.</param>
	/// <param name="_param">次のシーン.</param>
	/// <param name="_callback">終了後のコールバック.</param>
	IEnumerator moveNextScene(bool _isBack, TransitParam _param, Action _callback) {
		// A switch already in progress wins; this request just runs its callback.
		if (isMoveNext == true) {
			_callback();
			yield break;
		}
		
		isMoveNext = true;
		
		ManagerPageBase nowManager = GetSceneCache(nowScene.scene);
		// On Back, if the common UI is not in, it is brought in and isMoveNext is cleared, but the
		// switch still goes on.
		if (_isBack == true) {
			if (SingleObject<CommonManager>.isInstance) {
				if (cm.pageManager.transitMode != TransitMode.Common_In) {
					if (nowManager != null) {
						nowManager.TransitPage(TransitMode.Common_In);
					}
					isMoveNext = false;
				}
			}

			// レイヤー移動時間のエラー対策
			if (_param != null && string.IsNullOrEmpty(_param.scene)) {
				// A Back param with an empty scene name aborts before anything is hidden.
				isMoveNext = false;
				_callback();
				yield break;
			}
		}

		if (_param == null) {
			isMoveNext = false;
			_callback();
			yield break;
		}

		// Sends the current pages out and waits until every page has left before fading.
		if (nowManager != null) {
			nowManager.TransitPage(TransitMode.Transit_NONE);
			while (nowManager.pages.IsAllPageOut(nowManager.transitMode)==false) {
				yield return null;
			}
		}
		yield return StartCoroutine(fadeCoroutine(_isBack, _param, _callback));
	}

	/// <summary> 画面フェード.</summary>
	/// <param name="_isBack">戻る値フラグ.</param>
	/// <param name="_param">次のシーン.</param>
	/// <param name="_callback">終了後のコールバック.</param>
	IEnumerator fadeCoroutine(bool _isBack, TransitParam _param, Action _callback) {
		// Waits for the common fade to report completion; without a CommonManager it goes straight
		// on.
		bool wait = true;
		if (SingleObject<CommonManager>.isInstance) {
			cm.SceneFadeIn(() => {
				wait = false;
			});
		} else {
			wait = false;
		}
		while (wait == true) {
			yield return null;
		}
		_LoadScene(_isBack, _param, _callback);
	}

	/// <summary> バックシーンの全削除.</summary>
	public void ClearBackScene() {
		backScenes.Clear();
	}

	/// <summary> シーンの遷移.</summary>
	/// <param name="_isBack">戻る値フラグ.</param>
	/// <param name="_param">次のシーン.</param>
	/// <param name="_callback">終了後のコールバック.</param>
	void _LoadScene(bool _isBack, TransitParam _param, Action _callback) {
		// The InputManager is deleted here and recreated in the PlaySceneEvent callback once the
		// next scene's camera is known.
		InputManager.Delete();
		
		ManagerPageBase _mpb = null;
		// Forward and Back switches do the same work, except that only forward switches record
		// history and only Back checks for an empty current scene.
		if (_isBack == false) {
			
			// AddBackSceneEvent decides by the target scene but pushes nowScene, so moves into
			// boot-like or gacha-result scenes leave the history unchanged.
			if (_param != null && string.IsNullOrEmpty(_param.scene) == false) {
				AddBackSceneEvent((SceneList)Enum.Parse(typeof(SceneList), ed.transitParam.scene));
			}

            // The old scene's root is deactivated, not unloaded, so it stays cached for a later
            // return.
            if (nowScene != null && IsSceneCacheExists(nowScene.scene) == true) {
             	_mpb = GetSceneCache(nowScene.scene);
                _mpb.gameObject.SetActive(false);
            }

            PlaySceneBGM(_param);
            SettingSceneLayer(_param);

            // tempScene must be set before nowScene changes, because PlaySceneEvent and
            // UnloadUnusedAssets read both.
            tempScene = nowScene;
			nowScene = _param;
		} else {

			// Aborts the Back switch, clearing isMoveNext, when there is no current scene to
			// leave.
			if (nowScene == null || string.IsNullOrEmpty(nowScene.scene) == true) 
			{
				isMoveNext = false;
				_callback();
				return;
			}
            if (nowScene != null && IsSceneCacheExists(nowScene.scene) == true) {
				_mpb = GetSceneCache(nowScene.scene);
				_mpb.gameObject.SetActive(false);
			}

			PlaySceneBGM(_param);
			SettingSceneLayer(_param);

            tempScene = nowScene;
			nowScene = _param;
		}

		// Runs cache pruning and asset loading first, then shows the target: a cached root is
		// reactivated, otherwise the Unity scene is loaded additively.
		StartCoroutine(PlaySceneEvent(_param , ()=>{
			if (IsSceneCacheExists(_param.scene)) {
				_mpb = GetSceneCache(_param.scene);
				_mpb.gameObject.SetActive(true);
			} else {
				UnityEngine.SceneManagement.SceneManager.LoadScene(_param.scene , LoadSceneMode.Additive);
			}

			// The VirtualResolution binding happens only when _mpb was set by one of the cache
			// lookups above.
			if (_mpb != null) {
				if (InputManager.getInstance == null) {
					InputManager.Create();
				}
				InputManager.getInstance.SetVR(_mpb.mainCamera.GetComponent<VirtualResolution>());
			}

			isMoveNext = false;
			_callback();
		}));
	}
	
	/// <summary> 現在のシーンをキャッシングしています.</summary>
	public void AddBackScene() {
		// Only modes whose value exceeds 1000 are recorded; for example, 1001 is pushed and 1000
		// is not.
		if (nowScene.to > 1000) {
			backScenes.Push(nowScene);
		}
	}

	/// <summary> 現在再生中のチュートリアル情報を取得します.</summary>
	public TutorialData getNowPlayTutorialData {
		get {
			// Bounds-checked against the list, so an index past the end gives null instead of
			// throwing.
			if (ed.getCurrentTutorialList != null && ed.tutorialIndex < ed.getCurrentTutorialList.Count) {
				return ed.getCurrentTutorialList[ed.tutorialIndex];
			}
			return null;
		}
	}

	/// <summary> 現在開始できるチュートリアルの終了時のチュートリアル情報を取得します.</summary>
	public TutorialData getEndTutorialData {
		get {
			// Returns the first entry whose category is 5, or null when the list is null or has
			// none.
			if (ed.getCurrentTutorialList != null) {
				foreach (TutorialData data in ed.getCurrentTutorialList) {
					if (data.category == 5) {
						return data;
					}
				}
			}
			return null;
		}
	}

	/// <summary> 現在再生できるチュートリアルの終了時のチュートリアル情報を取得します.</summary>
	public bool isPlayTutorialFinish {
		get {
			// False when there is no such entry or no TutorialManager exists.
			TutorialData data = getEndTutorialData;
			if (data != null) {
				return (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.isTutorialClearData(data));
			}
			return false;
		}
	}

	/// <summary> チュートリアルの進行度を取得します. (1.サーバ接続できていた場合は戻りのコールバックで次の進行度を取得します. 2.サーバ接続できていない場合は、オフラインで保持している情報で判定します.) </summary>
	public void SetTutorialProgress(Action callback) {
		// The list is reloaded first, so the checks below see the current progress.
		ed.LoadCurrentTutorialList();
		tutorialProgressCallback = callback;
		// An empty or null list does nothing, and the callback is never invoked.
		if (ed.getCurrentTutorialList == null || ed.getCurrentTutorialList.Count < 1) {
			//when not play tutorial
		} else if (ed.getCurrentTutorialList.Count <= ed.tutorialIndex + 1 || isPlayTutorialFinish == true) {
			//when end list count
			uint tutorialId = (uint)(ed.getPlayerTutorialProgress + 1);
			nm.Tutorial(tutorialId, (Net.CommonData res) => {
				// Only a conflict-ok response advances local progress. If the reloaded list is
				// then empty, the tracking event is sent instead of calling the callback.
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)){
					ed.SetPlayerTutorialProgress((int)tutorialId);
					ed.LoadCurrentTutorialList();
					if (ed.getCurrentTutorialList == null || ed.getCurrentTutorialList.Count < 1) {
						AdjustManager.TutorialEvent(ed.playerParamInfo.GetTrackEventToken("tutorial"));
					} else {
						tutorialProgressCallback();
					}
					SingleObject<TutorialManager>.instance.SetTutorialProgressText();
				}
			});
		} else {
			// Mid-tutorial, progress is not sent; the callback runs immediately.
			tutorialProgressCallback();
		}
		// Refreshes the progress text at once; a successful response refreshes it again later.
		SingleObject<TutorialManager>.instance.SetTutorialProgressText();
	}

  public void PlaySceneBGM(TransitParam _nextScene) {
    // Boot, connect, downloader, launcher and notes scenes leave whatever BGM is playing.
    // Enum.Parse throws on a name outside SceneList.
    switch ((SceneList)Enum.Parse(typeof(SceneList), _nextScene.scene)) {
      case SceneList.SceneBoot:
      case SceneList.SceneConnect:
      case SceneList.SceneDownLoader:
	  case SceneList.SceneLauncher:
	  case SceneList.SceneNotes:
		break;
      case SceneList.SceneTitle:
        am.BGMPlay("BGM_2_tittle" , ed.getBgmVolume , true);
        break;
      case SceneList.SceneHome:
      case SceneList.SceneMission:
        am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume, true);
        break;
      case SceneList.SceneStoryPlayer:
        am.BGMStop();
        break;
      case SceneList.SceneBattle:
        // Battles pick their track from the battle mode, then from the stage category; categories
        // other than Story, Hard and Event keep the current BGM.
        switch (ed.battleMode) {
          case GameConfig.BattleMode.PvP:
            am.BGMPlay("bgm_4_battle_pvp", ed.getBgmVolume, true);
            break;
          default:
            switch ((GameConfig.StageCategory)ed.userInfo.selectMissionData.category) {
              case GameConfig.StageCategory.Story:
              case GameConfig.StageCategory.Hard:
                am.BGMPlay("bgm_5_battle_normal", ed.getBgmVolume, true);
                break;
              case GameConfig.StageCategory.Event: 
                am.BGMPlay("bgm_012_battle_event", ed.getBgmVolume, true);
                break;
		    }
            break;
        }
        break;
	case SceneList.SceneArena:
        am.BGMPlay("bgm_3_menu_pvp", ed.getBgmVolume, true);
        break;
      case SceneList.SceneBattleResult:
        am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume, true);
        break;
      default:
        // Other scenes play the PvP menu track for the arena modes and the home track otherwise.
        if (_nextScene.to == (uint)TransitMode.Arena_Top || _nextScene.to == (uint)TransitMode.Arena_Location_Top || _nextScene.to == (uint)TransitMode.Arena_LocationSelect) 
		{
		  am.BGMPlay("bgm_3_menu_pvp", ed.getBgmVolume, true);
		} else {
		  am.BGMPlay("bgm_1_menu_home", ed.getBgmVolume, true);
		}
	    break;
	}

  }

  public bool IsAddBackScene() {
    // Sort and filter pages are never recorded, so Back skips over them.
    switch ((TransitMode)nowScene.to) {
      case TransitMode.Unit_TypeSort:
	  case TransitMode.Unit_TypeFilter:
	    return false;
      default:
	    return true;
    }
  }

	public void AddBackSceneEvent(SceneList scene) {
		// The argument is the destination scene; for the excluded ones, nowScene is not pushed.
		switch ((SceneList)scene) {
			case SceneList.SceneBoot:
			case SceneList.SceneConnect:
			case SceneList.SceneDownLoader:
			case SceneList.SceneTitle:
			case SceneList.SceneGachaResult:
			case SceneList.SceneGashaView:
			case SceneList.SceneDebugAPI:
				break;
			default:
				AddBackScene();
				break;
		}
	}
	
  public void LeaveMultiPlay(SceneList _nextSceneName, TransitMode _nextTransit, bool _isBackKey, Action _callback) {
	// Without a CommonManager nothing happens and _callback is not run.
	if (SingleObject<CommonManager>.isInstance) {
		if (nowScene == null) {
			return;
		}

		// 待機中でなければ確認なしで退室して遷移する.
		if (nowScene.to != (uint)TransitMode.Location_Top_mission_Host_standby &&
			nowScene.to != (uint)TransitMode.Location_Top_mission_Guest_standby &&
			nowScene.to != (uint)TransitMode.Friend_Top_FriendInviteMailList &&
			nowScene.to != (uint)TransitMode.MailBox_MailEdit) {
			// Outside the standby, invite and mail-edit modes, the player leaves without
			// confirmation and the move is reissued without the multiplay flag.
			DisconnectMultiPlay();
			_callback();
			LoadScene(_nextSceneName, _nextTransit);
			return;
		}

		// Declining only runs _callback, so the player stays in the room.
		cm.OpenCommonDialog(CommonManager.CommonDialogType.LeaveMultiPlayRoomConfirmation, (Action closeDialogYes) => {
			closeDialogYes.Invoke();
			switch ((TransitMode)nowScene.to) {
				case TransitMode.Location_Top_mission_Host_standby:
				case TransitMode.Friend_Top_FriendInviteMailList:
				case TransitMode.MailBox_MailEdit: {
						DisconnectMultiPlay();
					}
					break;
				case TransitMode.Location_Top_mission_Guest_standby: {
						// A guest backing out of standby leaves the room but keeps the connection,
						// and resets the UI flag so the friend multiplay page is set up again.
						if (_isBackKey == true) {
							SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.LeaveRoom();
							SingleObject<UIManager>.instance.isInitializedPageFriendMulti = false;
						} else {
							DisconnectMultiPlay();
						}
					}
					break;
				default: {
					}
					break;
			}
			_callback();
			LoadScene(_nextSceneName, _nextTransit);
		}, (Action closeDialogNo) => {
			closeDialogNo.Invoke();
			_callback();
		});
	}
  }

  public void DisconnectMultiPlay() {
    // Only acts when connected; it stops the connection and clears the stored multiplayer list.
    if (SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.isInstance &&
        SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.Client.IsConnected) {
      SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.ConnectStop();
      ed.ResetMultiPlayerListData();
    }
  }  

	/// <summary> 各シーンごとのイベント処理 </summary>
	/// <param name="_nextSceneName">次のシーン.</param>
	/// <param name="_nextTransit">次のシーンの中の状態.</param>
	/// <param name="_succeeded">成功したときのコールバック.</param>
	/// <param name="_failed">失敗したときのコールバック.</param>
	IEnumerator CheckSceneEvent(SceneList _nextSceneName, TransitMode _nextTransit, Action _succeeded, Action _failed) {
		// Starts true, so leaving any scene without an edited team counts as success.
		bool isResult = true;

		if (nowScene != null) {
			switch (nowScene.scene) {
				case "SceneLocation": {
						// An edited mission team is uploaded when leaving Location, unless the
						// target is boot, unit or unit detail, or one of the change-position
						// modes, which keep editing the same team.
						if (ed.ModifiedCharaTeamMissionData()) {
							if (_nextSceneName != SceneList.SceneBoot && _nextSceneName != SceneList.SceneUnit && _nextSceneName != SceneList.SceneUnitDetail && _nextTransit != TransitMode.Location_Top_ChangePosition && _nextTransit != TransitMode.Location_Top_ChangePosition_mission_Solo_Setting && _nextTransit != TransitMode.Location_Top_ChangePosition_mission_Host_Setting && _nextTransit != TransitMode.Location_Top_ChangePosition_mission_Guest_Setting) {
								bool isConnect = false;
								nm.TeamMission(ed.userInfo.playerData.u_chara_team_mission, (Net.CommonData res) => {
									if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code)) {
										ed.CacheCharaTeamMissionData();
										ed.userInfo.Save();
										ed.isMemberChange = false;
										isResult = true;
									} else {
										isResult = false;
									}
									isConnect = true;
								},
								(string text) => {
									isResult = false;
									isConnect = true;
								});
								// Blocks the move until either the success or the error callback
								// fires; the error text is ignored and only marks failure.
								while (isConnect == false) {
									yield return null;
								}
							}
						}
					}
					break;
				case "SceneArena": {
						if (ed.ModifiedCharaTeamPvPData()) {
							if (_nextSceneName != SceneList.SceneBoot && _nextSceneName != SceneList.SceneUnit && _nextSceneName != SceneList.SceneUnitDetail && _nextTransit != TransitMode.Arena_Location_Top_ChangePosition) {
								bool isConnect = false;
								nm.TeamPvP(ed.userInfo.playerData.u_chara_team_pvp, (Net.CommonData res) => {
									if (NetworkManager.IsTeamMissionCostResponseOk((StatusCode)res.status_code)) {
										ed.CacheCharaTeamPvPData();
										ed.userInfo.Save();
										ed.isMemberChange = false;
										isResult = true;
									} else {
										isResult = false;
									}
									isConnect = true;
								},
								(string text) => {
									isResult = false;
									isConnect = true;
								});
								while (isConnect == false) {
									yield return null;
								}
							}
						}
					}
					break;
			}
		}

		// Exactly one of the two callbacks runs, after any upload has finished.
		if (isResult == true) {
			_succeeded();
		} else {
			_failed();
		}
	}

	/// <summary> 各シーンごとのイベント処理 </summary>
	/// <param name="_nextScene">次のシーン.</param>
	/// <param name="_callback">終了後のコールバック.</param>
	IEnumerator PlaySceneEvent(TransitParam _nextScene, Action _callback) {
		// The background is turned off only for boot, battle, story and battle loader scenes.
		switch (_nextScene.scene) {
			case "SceneBoot":
			case "SceneBattle":
			case "SceneStoryPlayer":
			case "SceneBattleLoader":
				if (SingleObject<CommonManager>.isInstance) {
					cm.SetEnableBackground(false, _nextScene);
				}
				break;
			case "SceneNotes":
			case "SceneTitle":
			case "SceneDownLoader":
			case "SceneConnect":
			case "SceneHome":
			case "SceneBattleResult":
				if (SingleObject<CommonManager>.isInstance) {
					cm.SetEnableBackground(true, _nextScene);
				}
				break;
			default:
				if (SingleObject<CommonManager>.isInstance) {
					cm.SetEnableBackground(true, _nextScene);
				}
				break;
		}

		// When called from _LoadScene, nowScene already equals _nextScene, so this switch is on
		// the scene being entered and tempScene is the one left.
		if (nowScene != null) {
			List<string> keyList;
			switch (nowScene.scene) {
				case "SceneBoot":
				case "SceneTitle":
				case "SceneGacha":
				case "SceneConnect":
				case "SceneDownLoader":
				case "SceneBattle":
					// Entering these scenes empties the transit stack of the entered scene's
					// cached manager, destroys every cached scene and clears history, so the
					// target is always loaded fresh.
					if (GetSceneCache(nowScene.scene) != null) {
						GetSceneCache(nowScene.scene).transitStacks.Clear();
						backScenes.Clear();
					}				
					keyList = new List<string>(scenes.Keys);
					foreach (string key in keyList) {
						DestroyScene(key);
					}
					backScenes.Clear();
					break;
				case "SceneLocation":
					// Snapshots the mission team on entry unless coming back from unit selection,
					// so edits made there stay detectable.
					if (tempScene != null && tempScene.scene != "SceneUnit" && tempScene.scene != "SceneUnitDetail") {
						ed.CacheCharaTeamMissionData();
					}
					break;
				case "SceneArena":
					if (tempScene != null && tempScene.scene != "SceneUnit" && tempScene.scene != "SceneUnitDetail") {
						ed.CacheCharaTeamPvPData();
					}
					break;
				case "SceneHome":
					// Unless the target is Mission, every cached scene but Home is destroyed and
					// history is cleared.
					if (_nextScene.scene != SceneList.SceneMission.ToString()) {
						keyList = new List<string>(scenes.Keys);
						foreach (string key in keyList) {
							if (key != SceneList.SceneHome.ToString()) {
								DestroyScene(key);
							}
						}
						backScenes.Clear();
					}
					break;
				case "SceneMission":
					// Keeps only a cached BattleResult scene and clears history.
					keyList = new List<string>(scenes.Keys);
					foreach (string key in keyList) {
						if (key != SceneList.SceneBattleResult.ToString()) {
							DestroyScene(key);
						}
					}
					backScenes.Clear(); 
					break;
				case "SceneBattleResult":
          // Moving on to Mission or Home clears all caches and history; otherwise only the battle
          // and story scenes are dropped.
          if (_nextScene.scene == SceneList.SceneMission.ToString() || _nextScene.scene == SceneList.SceneHome.ToString()) {
								keyList = new List<string>(scenes.Keys);
								foreach (string key in keyList) {
									DestroyScene(key);
								}
								backScenes.Clear();
							} else {
								keyList = new List<string>(scenes.Keys);
								foreach (string key in keyList) {
									if (key == SceneList.SceneBattle.ToString() || key == SceneList.SceneStoryPlayer.ToString()) {
										DestroyScene(key);
									}
								}
							}
					break;
				case "SceneGashaView":
					// Drops the cached gacha scene and clears history.
					keyList = new List<string>(scenes.Keys);
					foreach (string key in keyList) {
						if (key == SceneList.SceneGacha.ToString()) {
							DestroyScene(key);
						}
					}
					backScenes.Clear();
					break;
				case "SceneGachaResult":
					// Keeps the gacha result and unit detail scenes; history is left as it is.
					keyList = new List<string>(scenes.Keys);
					foreach (string key in keyList) {
						if (key != SceneList.SceneGachaResult.ToString()
							&& key != SceneList.SceneUnitDetail.ToString()) {
							DestroyScene(key);
						}
					}
					break;
				// Keeps Home, drops every other cached scene and clears history.
				case "SceneShop":
				case "SceneOtherMenu":
					keyList = new List<string>(scenes.Keys);
					foreach (string key in keyList) {
						if (key != SceneList.SceneHome.ToString()) {
							DestroyScene(key);
						}
					}
					backScenes.Clear();
					break;
			}
		}
    // Both steps finish before _callback shows the target scene.
    yield return StartCoroutine(UnloadUnusedAssets());
    yield return StartCoroutine(SceneLoadResourceData(_nextScene));
		_callback();
	}

	/// <summary> 未使用アセットの破棄.</summary>
	IEnumerator UnloadUnusedAssets() {
		// Resource caches and label atlases are released before Unity's sweep, so the sweep can
		// also free what they held.
		ed.rm.clearCaches();
		UnloadAssetbundledAtlases(tempScene , nowScene);
		// Polls each frame until Unity's unused-asset unload completes.
		AsyncOperation ao = Resources.UnloadUnusedAssets();
		while (!ao.isDone) {
			yield return null;
		}
	}

	/// <summary> アセットバンドルで読み込んだ値の破棄.</summary>
	/// <param name="_nowScene">現在のシーン.</param>
	/// <param name="_nextScene">次のシーン.</param>
	void UnloadAssetbundledAtlases(TransitParam _nowScene, TransitParam _nextScene) {
		// Labels are collected from the scene left and the scene entered, without repeats. For
		// example, leaving Arena for Home adds 903 and 1904 from the first switch, 1904 is skipped
		// in the second, and two unloads result.
		List<int> destroyLabels = new List<int>();
		switch (_nowScene.scene) {
			case "SceneTitle": {
				if (!destroyLabels.Contains(900)) {
					destroyLabels.Add(900);
				}
				break;
			}
			case "SceneNotes": {
				if (!destroyLabels.Contains(901)) {
					destroyLabels.Add(901);
				}
				break;
			}
			case "SceneBattle": {
				if (!destroyLabels.Contains(1900)) {
					destroyLabels.Add(1900);
				}
				break;
			}
			case "SceneGacha": {
				if (!destroyLabels.Contains(1902)) {
					destroyLabels.Add(1902);
				}
				break;
			}
			case "SceneHome": {
				if (!destroyLabels.Contains(1903)) {
					destroyLabels.Add(1903);
				}
				break;
			}
			case "SceneArena": {
				if (!destroyLabels.Contains(903)) {
					destroyLabels.Add(903);
				}
				if (!destroyLabels.Contains(1904)) {
					destroyLabels.Add(1904);
				}
				break;
			}
			case "SceneStoryPlayer": {
				if (!destroyLabels.Contains(1906)) {
					destroyLabels.Add(1906);
				}
				break;
			}
		}
		
		// Some labels are freed based on where the move is going, whatever scene was left.
		switch (_nextScene.scene) {
			case "SceneBoot": {
				if (!destroyLabels.Contains(903)) {
					destroyLabels.Add(903);
				}
				if (!destroyLabels.Contains(904)) {
					destroyLabels.Add(904);
				}
				if (!destroyLabels.Contains(1904)) {
					destroyLabels.Add(1904);
				}
				break;
			}
			case "SceneBattle":
			case "SceneHome": {
				if (!destroyLabels.Contains(1904)) {
					destroyLabels.Add(1904);
				}
				break;
			}
		}

		foreach (int label in destroyLabels) {
			ed.rm.UnloadAssetbundledAtlases(label);
		}
	}

	public void SettingSceneLayer(TransitParam _nextScene) {
		// Sets which of the four common layers are visible for the target; each case needs a
		// CommonManager and does nothing without one.
		switch (_nextScene.scene) {
			case "SceneBoot":												
			case "SceneDownLoader":											
			case "SceneConnect":											
			case "SceneTitle":
			case "SceneNotes":
			case "SceneBattleResult":
				if (SingleObject<CommonManager>.isInstance) {
					cm.LastLayer.SetActive(true);					
					cm.CommonLayer.SetActive(false);
					cm.StoryLayer.SetActive(false);
					cm.SystemLayer.SetActive(true);
				}
				break;
			case "SceneStoryPlayer" :
				if (SingleObject<CommonManager>.isInstance) {
					cm.LastLayer.SetActive(false);				
					cm.CommonLayer.SetActive(true);				
					cm.StoryLayer.SetActive(true);	
					cm.SystemLayer.SetActive(true);			
				}
				break;
			case "SceneBattle" :
				if (SingleObject<CommonManager>.isInstance) {
					cm.LastLayer.SetActive(false);
					cm.CommonLayer.SetActive(false);
					cm.StoryLayer.SetActive(true);
					cm.SystemLayer.SetActive(true);
				}
				break;
			case "SceneGashaView":  //Gacha演出
				if (SingleObject<CommonManager>.isInstance) {
					cm.LastLayer.SetActive(true);
					cm.CommonLayer.SetActive(false);
					cm.StoryLayer.SetActive(false);
					cm.SystemLayer.SetActive(true);
				}
				break;
			case "SceneGashaResult": //Gacha演出終了
			case "SceneGachaResult":
				if (SingleObject<CommonManager>.isInstance) {
					cm.LastLayer.SetActive(true);
					cm.CommonLayer.SetActive(true);
					cm.StoryLayer.SetActive(true);
					cm.SystemLayer.SetActive(true);
				}
				break;
			default:
				if (SingleObject<CommonManager>.isInstance) {
					cm.LastLayer.SetActive(true);				
					cm.CommonLayer.SetActive(true);				
					cm.StoryLayer.SetActive(true);
					cm.SystemLayer.SetActive(true);
				}
				break;
		}
	}

	public bool IsAndroidBackKey() {
		if (this.ed.transitParam == null) {
			return false;
		}

		// Back is disabled in loading, story, gacha animation and gacha result scenes, and also
		// when no transitParam exists.
		switch (this.ed.transitParam.scene) {
			case "SceneBoot":
			case "SceneDownLoader":
			case "SceneConnect":
			case "SceneNotes":
			case "SceneStoryPlayer":
			case "SceneGashaView":
			case "SceneGachaResult":
				return false;
			default:
				return true;
		}
	}

	public bool IsAndroidBackKeyTransitMode() {
		if (this.ed.transitParam == null) {
			return false;
		}

		// Back is disabled in these unit-detail animation and battle-reward modes.
		switch ((TransitMode)ed.transitParam.to) {
			case TransitMode.UnitDetail_Mix_UXView:
			case TransitMode.UnitDetail_Evolve_UXView:
			case TransitMode.UnitDetail_Status_Evolve:
			case TransitMode.BattleResult_MainRewardPrepare:
			case TransitMode.BattleResult_MainReward:
			case TransitMode.BattleResult_GuestReward:
			case TransitMode.BattleResult_FirstMeeting:
				return false;
			default:
				return true;
		}
	}

	public bool AndroidTransitToSpecialMode() {
		if (this.ed.transitParam == null) {
			return false;
		}

		// Needs a cached manager for the current scene; without one it returns false and does not
		// navigate.
		ManagerPageBase manager = GetNowSceneCache();
		if (manager == null) {
			return false;
		}

		// Any title sub-screen returns to Title_Title, and true tells the caller the key was
		// handled.
		switch ((TransitMode)ed.transitParam.to) {
			case TransitMode.Title_InheritTop:
			case TransitMode.Title_InheritSelect:
			case TransitMode.Title_AgreementCheck:
			case TransitMode.Title_InputSecretCode:
				LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
				return true;
			default:
				return false;
		}
	}

	public bool AppleCloseTransit() {
		if (this.ed.transitParam == null) {
			return false;
		}

		// During a tutorial with the transit mask on, any screen counts as top level.
		if (ed.isTutorialOpen == true && isTransitMask() == true) {
			return true;
		}

		// Title and Home are the top-level screens where Back asks to leave.
		switch ((TransitMode)ed.transitParam.to) {
			case TransitMode.Title_Title:
			case TransitMode.Home_Home:
				return true;
			default:
				return false;
		}
	}

	public bool IsOverCommonWindow() {
		if (this.ed.transitParam == null) {
			return false;
		}

		if (SingleObject<CommonManager>.isInstance == false) {
			return false;
		}

		TransitMode transitMode = (TransitMode)ed.transitParam.to;
		// Only the agreement page is reported as drawn over the common window.
		switch (transitMode) {
			case TransitMode.OtherMenu_Agreement_Top:
				return true;
			default:
				break;
		}

		return false;
	}

	public bool IsUseCommonHeader() {
		if (this.ed.transitParam == null) {
			return false;
		}

		// Scenes that run without the common header return false.
		switch (this.ed.transitParam.scene) {
			case "SceneBoot":
			case "SceneDownLoader":
			case "SceneConnect":
			case "SceneTitle":
			case "SceneNotes":
			case "SceneStoryPlayer":
			case "SceneBattle":
			case "SceneBattleLoader":
				return false;
			default:
				return true;
		}
	}

	public TransitParam GetLastScene() {
		// Looks at the top without removing it; with no history, Home_Home is returned instead.
		int count = backScenes.Count;
		if (count <= 0) {
			return new TransitParam(SceneList.SceneHome, TransitMode.Home_Home);
		}
		return backScenes.Peek();
	}

	/// <summary> 最初のシーンかどうか.</summary>
	public bool IsFirstScene() {
		// True until a scene registers itself, which makes LateLoadSceneCoroutine take the full
		// load path.
		return scenes.Count == 0;
	}

	/// <summary> シーンのキャッシュが存在しているかどうか.</summary>
	/// <param name="_scene">シーン.</param>
	public bool IsSceneCacheExists(string _scene) {
		return scenes.ContainsKey(_scene);
	}

	/// <summary> 現在のシーンのキャッシュを返します.</summary>
	public ManagerPageBase GetNowSceneCache() {
		if (nowScene == null) {
			return null;
		}
		return GetSceneCache(nowScene.scene);
	}

	/// <summary> 指定したシーンのキャッシュを返します.</summary>
	/// <param name="_scene">指定したシーン.</param>
	public ManagerPageBase GetSceneCache(SceneList _scene) {
		return GetSceneCache(_scene.ToString());
	}

	/// <summary> 指定したシーンのキャッシュを返します.</summary>
	/// <param name="_scene">指定したシーン.</param>
	public ManagerPageBase GetSceneCache(string _scene) {
		if (scenes.ContainsKey(_scene)) {
			return scenes[_scene];
		}
		return null;
	}

	/// <summary> ManagerPageBase の参照を scenes に渡す処理.</summary>
	/// <param name="_mpb">_mpb に参照を渡す.</param>
	public void SetSceneObject(ManagerPageBase _mpb) {
		// The first registration for a name wins; later ones with the same name are ignored.
		if (scenes.ContainsKey(_mpb.name) == false) {
			scenes.Add(_mpb.name, _mpb);
		}
	}
		
	/// <summary> シーン単位で管理しているオブジェクトを全て削除.</summary>
	public void ClearSceneObject() {
		// Unloads every cached level, then empties the dictionary after the loop so it is not
		// modified while being enumerated.
		foreach (KeyValuePair<string, ManagerPageBase> scene in scenes) {
			string key = scene.Key;
			Application.UnloadLevel(key);
		}
		scenes.Clear();
	}

	/// <summary> 名前と合致したシーン単位で管理しているオブジェクトを全て削除.</summary>
	public void DestroyScene(string _scene) {
		// Names that are not cached are ignored, so calling it twice is harmless.
		if (IsSceneCacheExists(_scene)) {
			Application.UnloadLevel(_scene);
			scenes.Remove(_scene);
		}
	}

	/// <summary> シーン単位で管理しているオブジェクトを終了時データ通りに削除.</summary>
	public void DefaultDeleteCache() {
		// Each listed name goes through DestroyScene, so names not currently cached are skipped.
		foreach (string cache in caches) {
			DestroyScene(cache);
		}
	}
	
	/// <summary> 共通シーンを有効.</summary>
	public void CommonEnabled(bool _enable) {
		if (SingleObject<CommonManager>.isInstance) {
			cm.CommonEnabled(_enable);
		}
	}

	/// <summary> 現在のシーンのManagerPageBase.</summary>
	public T GetSceneObject<T>() where T : ManagerPageBase {
		// Returns null when the current scene is not cached or its manager is not a T.
		ManagerPageBase mpb = null;
		if (nowScene != null && IsSceneCacheExists(nowScene.scene)) {
			mpb = GetSceneCache(nowScene.scene);
			if (mpb is T) {
				return (T)mpb;
			}
			return null;
		}
		return null;
	}

	/// <summary> 現在のシーンのManagerPageBase.</summary>
	public T GetPageManager<T>() where T : ManagerPageBase {
		// Works the same as GetSceneObject.
		ManagerPageBase mpb = null;
		if (nowScene != null && IsSceneCacheExists(nowScene.scene)) {
			mpb = GetSceneCache(nowScene.scene);
			if (mpb is T) {
				return (T)mpb;
			}
			return null;
		}
		return null;
	}

	/// <summary> 現在のシーンが読み込み用シーン (SceneBoot | SceneDownLoader | SceneTitle | SceneConnect) かどうか.</summary>
	/// <returns> 読み込み用シーンなら true. </returns>
	public bool CheckLoadActionScene() {
		// False when there is no current scene.
		if (nowScene != null) {
			if (nowScene.scene == SceneList.SceneBoot.ToString() ||
				nowScene.scene == SceneList.SceneDownLoader.ToString() ||
				nowScene.scene == SceneList.SceneTitle.ToString() ||
				nowScene.scene == SceneList.SceneConnect.ToString()) {
				return true;
			}
		}
		return false;
	}

	/// <summary> ゲームのバージョンアップの警告を出すシーンかどうか. </summary>
	/// <returns> </returns>
	public bool CheckGemeUpdateActionScene() {
		// Loading scenes, the top-level menus and the gacha top page allow the update warning.
		if (nowScene != null) {
			// マスタデータを読み込む系の画面ならOK.
			if (CheckLoadActionScene()) {
				return true;
			}

			// シーン単位で表示するOK.
			if (nowScene.scene == SceneList.SceneHome.ToString() ||
				nowScene.scene == SceneList.SceneUnitMenu.ToString() ||
				nowScene.scene == SceneList.SceneFriendMenu.ToString() ||
				nowScene.scene == SceneList.SceneOtherMenu.ToString()) {
				return true;
			}

			// ガシャの選択画面ならOK.
			if (nowScene.scene == SceneList.SceneGacha.ToString()) {
				if (nowScene.to == (uint)TransitMode.Gacha_Top) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary> ページを開く動作中かの判定. </summary>
	/// <returns> </returns>
	public bool CheckActionScene() {
		// Requires a CommonManager, a current scene and no open common dialog, and then one of the
		// listed menu scenes.
		if (SingleObject<CommonManager>.isInstance &&  nowScene != null && !cm.isOpenCommonDialogOpen) {
			if (nowScene.scene == SceneList.SceneHome.ToString() ||
				nowScene.scene == SceneList.SceneMission.ToString() ||
				nowScene.scene == SceneList.SceneGacha.ToString() ||
				nowScene.scene == SceneList.SceneUnitMenu.ToString() ||
        nowScene.scene == SceneList.SceneArena.ToString() ||
				nowScene.scene == SceneList.SceneEvolve.ToString() ||
				nowScene.scene == SceneList.SceneFriend.ToString() ||
				nowScene.scene == SceneList.SceneFriendMenu.ToString() ||
				nowScene.scene == SceneList.SceneLocation.ToString() ||
        		nowScene.scene == SceneList.SceneMailBox.ToString() ||
        		nowScene.scene == SceneList.SceneMix.ToString() ||
				nowScene.scene == SceneList.SceneOtherMenu.ToString() ||
				nowScene.scene == SceneList.ScenePresentBox.ToString()) {
				// The common settings page counts as busy, even in a listed scene.
				if (cm.pageManager != null) {
					if (cm.pageManager.transitMode == TransitMode.Common_OtherMenu_Setting) {
						return false;
					}
				}
				return true;
			}
		}
		return false;
	}

	/// <summary> 次の日かの判定.</summary>
	public bool IsNextDay() {
		// Always false during a tutorial, so the new-day dialog never interrupts it.
		bool ret = false;

		if (ed.isNowTutorialPlay == true) {
			return false;
		}

		if (nowScene != null) {
			if (CheckActionScene() == true) {
				if (ed.isNextDay == true) {
					// Confirming calls the date API, and a conflict-ok response reloads through
					// the login bonus downloader.
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NextDay, (Action closeDialog) => {
						nm.Date((Net.CommonData res) => {
							if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)) {
								LoadScene(SceneList.SceneDownLoader, TransitMode.DownLoader_LoginBonus);
							}
						});
					});
					ret = true;
				}
				// The access day is recorded in action scenes and on the title, whether or not a
				// new day was detected.
				ed.userInfo.SetLastAccessDay();
    		} else if (nowScene.scene == SceneList.SceneTitle.ToString()) {
				ed.userInfo.SetLastAccessDay();
			}
		}
		return ret;
	}

	/// <summary> 現在装備しているチームコストが使用可能コストを上回るかの判定. (ミッションの挑戦用画面で使用) </summary>
	public bool IsCurrentTeamCostOverMissionStart {
		get {
			// Both caps must be below the team cost; for example, cost 60 with current cost 50 and
			// player cap 55 is over, while a player cap of 60 is not. Reading this property opens
			// the dialog as a side effect.
			if (ed.currentCost < ed.GetCurrentTeamCost() && ed.getPlayerTeamCost < (uint)ed.GetCurrentTeamCost()) {
				if (SingleObject<CommonManager>.isInstance) {
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver, (Action closeDialog) => {
						closeDialog();
					});
				}
				return true;
			}
			return false;
		}
	}

	/// <summary> 現在装備しているチームコストが使用可能コストを上回るかの判定. (ロケーション、ミッション、PvPのロケーションで使用) </summary>
	public bool IsCurrentTeamCostOverLocationClose(TransitMode _nextTransitMode) {
		// False when there is no current scene; the dialog opens whenever true is returned.
		if (nowScene == null) {
			return false;
		}

		// In Location, unit selection and location editing modes skip the check, so the player can
		// still lower the cost.
		if (nowScene.scene == SceneList.SceneLocation.ToString()) {
			switch ((TransitMode)ed.transitParam.to) {
				case TransitMode.Unit_ModeSelect:
				case TransitMode.Unit_Sort:
				case TransitMode.Unit_TypeSort:
				case TransitMode.Unit_TypeFilter:
				case TransitMode.Unit_LocationNoSelectOne:
				case TransitMode.Unit_LocationSelectOne:
				case TransitMode.Unit_LocationSelectOne_Mission_Solo:
				case TransitMode.Unit_LocationSelectOne_Mission_Host:
				case TransitMode.Unit_LocationSelectOne_Mission_Guest:
				case TransitMode.Unit_LocationAddMulti:
				case TransitMode.Unit_LocationAddMulti_Mission_Solo:
				case TransitMode.Unit_LocationAddMulti_Mission_Host:
				case TransitMode.Unit_LocationAddMulti_Mission_Guest:
				case TransitMode.Unit_PvPNoSelectOne:
				case TransitMode.Unit_PvPSelectOne:
				case TransitMode.Unit_PvPAddMulti:
				case TransitMode.Location_Top:
				case TransitMode.Location_Top_mission_Solo_Setting:
				case TransitMode.Location_Top_mission_Host_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
				case TransitMode.Location_Top_ChangePosition:
				case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
				case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
					break;
				default:
					if (ed.currentCost < ed.GetCurrentTeamCost() && ed.getPlayerTeamCost < (uint)ed.GetCurrentTeamCost()) {
						if (SingleObject<CommonManager>.isInstance) {
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver, (Action closeDialog) => {
								closeDialog();
							});
						}
						return true;
					}
					break;
			}
		} 

		// Opening a story, hard or event stage list is checked against the same limits.
		switch (_nextTransitMode) {
			case TransitMode.Mission_Story_Stage_Normal:
			case TransitMode.Mission_Story_Stage_Hard:
			case TransitMode.Mission_Event_Stage:
				if (ed.currentCost < ed.GetCurrentTeamCost() && ed.getPlayerTeamCost < (uint)ed.GetCurrentTeamCost()) {
					if (SingleObject<CommonManager>.isInstance) {
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver, (Action closeDialog) => {
							closeDialog();
						});
					}
					return true;
				}
				break;
		}
		return false;
	}

	/// <summary> 指定したシーンかの判定.(場内購入時の処理に使用される) </summary>
  	public bool IsSceneFullMyCharaListPurchase() {
		// Expects nowScene to be set; a null value throws here.
		if ( nowScene.scene == SceneList.SceneGacha.ToString() || 
		   	nowScene.scene == SceneList.SceneGachaResult.ToString() || 
		   	nowScene.scene == SceneList.SceneGashaView.ToString() || 
           	nowScene.scene == SceneList.SceneMission.ToString()) {
			return true;
		}
		return false;
  	}

  public bool IsGameDataUpdateScene() {
	  // Reads nowScene without a null check; only the listed scenes show the update dialog, and
	  // the two gacha list modes are excluded.
	  if (nowScene.scene == SceneList.SceneEvolve.ToString() ||
			nowScene.scene == SceneList.SceneFriendMenu.ToString() ||
	        nowScene.scene == SceneList.SceneFriend.ToString() ||
	        nowScene.scene == SceneList.SceneHome.ToString() ||
	        nowScene.scene == SceneList.SceneLocation.ToString() ||
	        nowScene.scene == SceneList.SceneMission.ToString() ||
	        nowScene.scene == SceneList.SceneShop.ToString() ||
	        nowScene.scene == SceneList.SceneOtherMenu.ToString() ||
	        nowScene.scene == SceneList.SceneArena.ToString() ||
	        nowScene.scene == SceneList.SceneMix.ToString() ||
	        nowScene.scene == SceneList.ScenePresentBox.ToString() ||
	        nowScene.scene == SceneList.SceneMailBox.ToString() ||
            nowScene.scene == SceneList.SceneDebugAPI.ToString()) {
				if (nowScene.to != (uint)TransitMode.Gacha_ToGachaListGacha) {
					if (nowScene.to != (uint)TransitMode.Gacha_ToGachaListMedal) {
						return true;	
	      			}
				}	
	  }
	  return false;
  }

  public bool IsMultPlayiStandBy(TransitMode _mode) {
    // Host and guest standby are the modes where a back move must go through LeaveMultiPlay.
    switch (_mode) {
      case TransitMode.Location_Top_mission_Host_standby:
      case TransitMode.Location_Top_mission_Guest_standby:
        return true;
      default:
	    break;
    }
    return false;
  }
}
