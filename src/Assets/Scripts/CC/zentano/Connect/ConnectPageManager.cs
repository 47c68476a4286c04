/*
 * Runs the connect scene: after common scene setup it registers three pages (connecting, player
 * registration, player confirmation) and starts a chain of server requests. ConnectPageConnecting
 * steps through its Type enum in declaration order: Auth, Date, Mail, Publish, Player, then Photon
 * client creation. Each step calls Next from its response to advance. If Auth reports that player
 * info is required, the registration page is shown. A successful registration sets isPlayerRegist
 * and restarts the chain at its current step. At End, a fresh registration shows the confirmation
 * page; otherwise the downloader scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using Net;

public class ConnectPageManager : ManagerPageBase
{
	//-------------------------------------------------
	// inspector property
	//-------------------------------------------------
	public Transform rootPageConnecting;
	public Transform rootPagePlayerRegist;
	public Transform rootPagePlayerConfirmation;

	//-------------------------------------------------
	// member variable
	//-------------------------------------------------
	ConnectPageConnecting pageConnecting;

	public UIInput playerRegistNameInput;
	public UILabel playerRegistNameLabel;

	public DataPagePlayerConfirmation dataPagePlayerConfirmation;

	//-------------------------------------------------
	// member function
	//-------------------------------------------------
	IEnumerator Start()
	{
		// Pages are built only after SceneManager.isInitializeCommon turns true, checked once per
		// frame.
		while(SceneManager.isInitializeCommon == false){
			yield return null;
		}
		pages.AddPage(pageConnecting = new ConnectPageConnecting(this, rootPageConnecting));
		pages.AddPage(new PagePlayerRegist(this, rootPagePlayerRegist));
		pages.AddPage(new PagePlayerConfirmation(this, rootPagePlayerConfirmation));

		// The chain starts, and isReady turns true, only inside the callback passed to
		// cm.SceneFadeOut.
		cm.SceneFadeOut(() =>
		{
			pageConnecting.Play();
			isReady = true;
		});
		yield break;
	}

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneConnect);
	}

	void OnEnable()
	{
	}

	protected override void Update()
	{
		base.Update();
	}

	public void OnSubmitPlayerRegist(){
		// This check runs when the input is submitted: an empty name is replaced by the language
		// entry for the given key, and a longer name is cut to its first 8 characters.
		// OnClickPlayerRegist checks the name again on its own.
		string _name = playerRegistNameInput.value;
		if(_name.Length <= 0){
			playerRegistNameInput.value = ed.GetLanguageData("NARUTO");
		}
		else if(_name.Length > 8){
			playerRegistNameInput.value = _name.Substring(0, 8);
		}
	}

	/// <summary>
	/// プレイヤーの登録処理
	/// </summary>
	public void OnClickPlayerRegist()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);		//SE_SELECTはPlayボタンが押された時鳴る
		//常に空白はトリミング。入力されていても無視する。
		string[] words = new string[]{" ", "　", "\t", "\r", "\n"};
		// Replace removes every occurrence, not only leading and trailing ones, so ASCII and
		// full-width spaces, tabs and line breaks inside the name also go: "Ta ro" becomes "Taro".
		string _playerName = playerRegistNameInput.value;
		foreach(string word in words){
			_playerName = _playerName.Replace(word, string.Empty);
		}

		// The length check comes after stripping, so a name made only of spaces counts as empty
		// and shows the name error dialog.
		if(_playerName.Length <= 0)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NameInputError, (closeDialog) => closeDialog());
			return;
		}

		// The name is cut to 8 characters before the NG-word check, so the check and the server
		// see the same name.
		if(_playerName.Length > 8){
			_playerName = _playerName.Substring(0, 8);
		}
		//追加分（NGワード処理）
		if(SingleObject<ResourceManager>.instance.IsNgWord(ed.language.ToString(), _playerName)){
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NameInputError, (closeDialog) => closeDialog());
		}
		else{
			// On OK, the flag makes the End step show the confirmation page. Play then reruns the
			// chain at its current step, which is still Auth, because Auth sent the player here
			// without calling Next.
			nm.Regist(_playerName, (Net.CommonData res) => {
				switch((StatusCode)res.status_code){
				case StatusCode.OK:
					dataPagePlayerConfirmation.isPlayerRegist = true;
					pageConnecting.Play();
					break;
				case StatusCode.ContainedNgwordPlayerName:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NameInputError, (closeDialog) => closeDialog());
					break;
				// Registration during maintenance returns to the title scene once the dialog is
				// closed.
				case StatusCode.ServiceUnavailablePlayerRegist:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (closeDialog) => {
						closeDialog();
						sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title, false, false);
					});
					break;
				// Any other status sends the player to the boot scene once the dialog is
				// confirmed.
				default:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict
						, (dialogYes) => {
							dialogYes();
							//通信エラー時の最終リトライ用シーン遷移
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
						});
					break;
				}
			});
		}
	}

	/// <summary>
	/// Leaves the confirmation page for the downloader scene, the same scene End loads when no
	/// registration took place.
	/// </summary>
	public void OnClickPlayerConfirmationOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);		//SE_SELECTはPlayボタンが押された時鳴る
		sm.LoadScene(SceneList.SceneDownLoader, TransitMode.DownLoader_DownLoader, false, false);
	}

	/// <summary>
	/// Connect/Connectingの制御
	/// </summary>
	class ConnectPageConnecting : PageBase
	{
		//-------------------------------------------------
		// enum
		//-------------------------------------------------
		public enum Type
		{
			/// <summary>
			/// Declaration order is request order, because Next advances by adding 1 to type;
			/// moving a member changes when its request runs.
			/// </summary>
			Auth,
			Date,
			Mail,
			Publish,
			Player,
			PhotonStart,	//サーバーから情報をもらう前にPhotonの情報取得
			End,
		}

		//-------------------------------------------------
		// member variable
		//-------------------------------------------------
		Type _type;

		System.Action onStart;

		//-------------------------------------------------
		// member property
		//-------------------------------------------------
		DataPagePlayerConfirmation dataPlayerConfirmation { get { return copm.dataPagePlayerConfirmation; } }

		public Type type {
			get{ return _type; }
			set{ _type = value; }
		}

		//-------------------------------------------------
		// function
		//-------------------------------------------------
		public ConnectPageConnecting(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Connect_Connecting == transitMode;
		}

		public void Connect()
		{
			onStart();
		}

		void AuthOnStart()
		{
			// RequiredPlayerInfo clears userInfo and moves to the registration page without
			// calling Next. Other errors show the conflict dialog only when a CommonManager
			// instance exists, then reload the boot scene.
			mpb.nm.Auth((Net.CommonData res) => {
				switch((StatusCode)res.status_code){
				case StatusCode.OK:
					Next();
					break;
				case StatusCode.RequiredPlayerInfo:
					mpb.ed.userInfo.Reset();
					mpb.sm.TransitTo(TransitMode.Connect_PlayerRegist, false, false);
					break;
				default:
					if(SingleObject<CommonManager>.isInstance){
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict
							, (dialogYes) => {
								dialogYes();
								//通信エラー時の最終リトライ用シーン遷移
								SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
							});
					}
					break;
				}
			});
		}
		
		void PlayerOnStart()
		{
			// Player, Mail and Date advance only when IsConflictResponseOk accepts the status;
			// otherwise their callbacks do nothing more.
			mpb.nm.Player((Net.CommonData res) => {
				if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)){
					Next();
				}
			});
		}

		void PublishOnStart()
		{
			mpb.nm.Publish((Net.CommonData res) => {
				switch((StatusCode)res.status_code){
				case StatusCode.OK:
					Next();
					break;
				// Publish during maintenance returns to the boot scene once the dialog is closed.
				case StatusCode.ServiceUnavailableTransfer:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (closeDialog) => {
						closeDialog();
						mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
					});
					break;
				default:
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict
						, (dialogYes) => {
							dialogYes();
							//通信エラー時の最終リトライ用シーン遷移
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false);
						});
					break;
				}
			});
		}
		void DateOnStart()
		{
			// During the tutorial, the Date request is skipped and the chain moves straight on.
			if(mpb.tutorial.isTutorialPlay){
				Next();
			}
			else{
				mpb.nm.Date((Net.CommonData res) => {
					if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)){
						Next();
					}
				});
			}
		}
		void MailOnStart()
		{
			mpb.nm.Mail((Net.CommonData res) => {
				if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)){
					Next();
				}
			});
		}

		public void PhotonStart()
		{
			// The Photon client is created with the app id for the player's region, the version
			// from VersionInfo, and the player's id and name. Next runs right after this call,
			// without waiting on any callback.
			SingleObject<MultiplayManager>.instance.CreateClient(
				mpb.rm.GetRegionAssetData(mpb.ed.userInfo.region_code).photonAppId, VersionInfo.Load().Version, string.Empty,
				mpb.ed.getPlayerId.ToString(), mpb.ed.getPlayerName, null, 500, true);
			Next();
		}

		public void Play()
		{
			mpb.TransitPage(TransitMode.Connect_Connecting);
			ConnectByType();
		}

		/// <summary>
		/// TransitPage runs on every step, so the connecting page is shown again even when the
		/// chain resumes from another page.
		/// </summary>
		public void Next()
		{
			mpb.TransitPage(TransitMode.Connect_Connecting);
			type += 1;
			ConnectByType();
		}

		void ConnectByType()
		{
			switch(type){
			case Type.Auth:
				AuthOnStart();
				break;

			case Type.Date:
				DateOnStart();
				break;

			case Type.Mail:
				MailOnStart();
				break;

			case Type.Player:
				PlayerOnStart();
				break;

			case Type.Publish:
				PublishOnStart();
				break;

			case Type.PhotonStart:
				PhotonStart();
				break;

			case Type.End:
				// A false flag means no registration happened in this scene, so the downloader
				// loads directly.
				if(dataPlayerConfirmation.isPlayerRegist){
					mpb.sm.TransitTo(TransitMode.Connect_PlayerConfirmation, false, false);
				}
				else{
					mpb.sm.LoadScene(SceneList.SceneDownLoader, TransitMode.DownLoader_DownLoader, false, false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// PlayerConfirmation情報を表示するページ
	/// </summary>
	[System.Serializable]
	public class DataPagePlayerConfirmation
	{
		/// <summary>
		/// OnClickPlayerRegist sets this to true after a successful registration, and the End step
		/// reads it to choose between the confirmation page and the downloader.
		/// </summary>
		public bool isPlayerRegist;

		public UILabel playerNameLabel;
		public UILabel playerIdLabel;
		public UILabel secretCodeLabel;

		public void SetLabelData(string _playerName, string _playerId, string _secretCode)
		{
			playerNameLabel.text = _playerName;
			playerIdLabel.text = _playerId;
			secretCodeLabel.text = _secretCode;
		}
	}

	class PagePlayerConfirmation : PageBase
	{
		//-------------------------------------------------
		// member property
		//-------------------------------------------------
		DataPagePlayerConfirmation dataPlayerConfirmation { get { return copm.dataPagePlayerConfirmation; } }

		//-------------------------------------------------
		// function
		//-------------------------------------------------
		public PagePlayerConfirmation(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}
		
		public override void Start()
		{
			base.Start();
			// When the page starts, its labels are filled with the player name, public id and
			// secret code from ExternalData.
			dataPlayerConfirmation.SetLabelData(mpb.ed.getPlayerName, mpb.ed.getPublicId.ToString(), mpb.ed.getSecretCode);
		}
		
		public override void End()
		{
		}
		
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// Reports Connect_PlayerConfirmation as the only transit mode this page handles.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Connect_PlayerConfirmation == transitMode;
		}
	}

	class PagePlayerRegist : PageBase
	{
		//-------------------------------------------------
		// function
		//-------------------------------------------------
		public PagePlayerRegist(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}
		
		public override void Start()
		{
			base.Start();
		}
		
		public override void End()
		{
		}
		
		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Connect_PlayerRegist == transitMode;
		}
	}
}
