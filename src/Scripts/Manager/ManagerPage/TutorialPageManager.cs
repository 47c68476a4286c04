/*
 * Shows one tutorial step on screen: from a TutorialData it sets mask, focus frames, hole
 * collider, pointing cursor and footer highlight through the shared TutorialManager, and fills a
 * left or right navi message page. Start waits for SceneManager before registering both pages and
 * setting isReady. A step with full navi text goes through OpenNaviMessageWindow, which hides the
 * shown page, blocks input and after half a second positions and fills a message window; other
 * steps go straight to OpenNaviTutorialData. Taps on touchEventCollider advance the tutorial
 * through OnClickTouchEvent.
 */
using UnityEngine;
using System.Collections;

public class TutorialPageManager : ManagerPageBase
{
	/// <summary>
	/// Vertical offset of the message windows: +300 for Top, -300 for Bottom, 0 for Center.
	/// </summary>
	public const float TUTORIAL_MESSAGE_HEIGHT = 300.0f;

	public class PageNaviCharaMessageLeft : PageBase
	{
		public PageNaviCharaMessageLeft( ManagerPageBase mpb , Transform root ) : base( mpb , root )
		{
		}

		// 次の遷移先を見て表示非表示を制御する
		public override bool isOnTransitMode( TransitMode transitMode ) { return transitMode == TransitMode.Tutorial_NaviMessageLeft; }

		public override void Start() {}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }

		public void Open() { mpb.TransitPage( TransitMode.Tutorial_NaviMessageLeft ); }
		/// <summary>
		/// Both pages' Close go to Tutorial_None, so either one hides whichever message page is
		/// showing.
		/// </summary>
		public void Close() { mpb.TransitPage( TransitMode.Tutorial_None ); }

		protected override void OnChange( bool isOn ) { base.OnChange( isOn ); }
	}

	public class PageNaviCharaMessageRight : PageBase
	{
		public PageNaviCharaMessageRight( ManagerPageBase mpb , Transform root ) : base( mpb , root )
		{
		}

		// 次の遷移先を見て表示非表示を制御する
		public override bool isOnTransitMode( TransitMode transitMode ) { return transitMode == TransitMode.Tutorial_NaviMessageRight; }

		public override void Start() {}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }

		public void Open() { mpb.TransitPage( TransitMode.Tutorial_NaviMessageRight ); }
		public void Close() { mpb.TransitPage( TransitMode.Tutorial_None ); }

		protected override void OnChange( bool isOn ) { base.OnChange( isOn ); }
	}

	// チュートリアルオブジェクト取得用
	public BoxCollider touchEventCollider;//タッチ用コライダー

	public Transform rootPageNaviCharaMessageLeft;
	public Transform rootPageNaviCharaMessageRight;

	public PageNaviCharaMessageLeft pageNaviCharaMessageLeft;
	public PageNaviCharaMessageRight pageNaviCharaMessageRight;

	// 引き継ぐ必要のないデータ
	[System.Serializable]
	public class DataTutorialCommon
	{
		public UILabel debugTutorialProgress;// デバッグ用

		public NaviMessageWindow naviMessageWindowLeft;
		public NaviMessageWindow naviMessageWindowRight;
	}
	public DataTutorialCommon dataTutorialCommon;

	/// <summary>
	/// Mask, main focus and hole collider all use the focusPos rectangle. Focuses are destroyed
	/// first on every call, so the main focus (when isFocus is set) and each focusList entry
	/// replace the previous step's frames instead of adding to them. The cursor bounces movingRange
	/// times the direction of cursorPos: BottomRight gives (+40, -40) with a 45 degree rotation.
	/// </summary>
	private void SetTutorialData( TutorialManager _tm , TutorialData _tutorialData )
	{
		if( _tutorialData.isMask != 0 )
		{
			_tm.maskAlpha = _tutorialData.focusMaskAlpha;
			_tm.SetMask( contents , new Rect( _tutorialData.focusPosX , _tutorialData.focusPosY , _tutorialData.focusWidth , _tutorialData.focusHeight ) , _tutorialData.focusMaskAlpha );
		}
		else
		{
			_tm.DestroyMask();
		}

		_tm.DestroyFocus();
		if( _tutorialData.isFocus != 0 )
		{
			// Set only when isFocus is non-zero; the focusList entries below are added with
			// _tm.offset left as it is.
			_tm.offset = TutorialDataAsset.offSetSize;
			_tm.SetFocus( contents , new Rect( _tutorialData.focusPosX , _tutorialData.focusPosY , _tutorialData.focusWidth , _tutorialData.focusHeight ) , 0 );
		}
		foreach( FocusDataParam fdp in _tutorialData.focusList )
		{
			_tm.SetFocus( contents , fdp.GetRect() , fdp.emphasis );
		}

		if( _tutorialData.category == (ushort)TutorialDataAsset.Categorys.FocusEvent )
		{
			_tm.SetCollider( contents , new Rect( _tutorialData.focusPosX , _tutorialData.focusPosY , _tutorialData.focusWidth , _tutorialData.focusHeight ) );
		}
		else
		{
			_tm.DestroyCollider();
		}

		// 矢印が表示される
		if( _tutorialData.isCursor != 0 )
		{
                _tm.movingRangeX = TutorialDataAsset.movingRange * TutorialDataAsset.CursorDirectionX(_tutorialData.cursorPos);
                _tm.movingRangeY = TutorialDataAsset.movingRange * TutorialDataAsset.CursorDirectionY(_tutorialData.cursorPos);
                _tm.SetCursor(contents, new Vector2(_tutorialData.cursorFromX, _tutorialData.cursorFromY), new Vector2(_tutorialData.cursorToX, _tutorialData.cursorToY), TutorialDataAsset.CursorRotation(_tutorialData.cursorPos));
        }
		else
		{
			_tm.DestroyCursor();
		}

		// フッター強調(新規作成)
		if (SingleObject<CommonManager>.isInstance)
		{
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconColorEach( _tutorialData.footerIcon );
		}
	}

	private IEnumerator Start()
	{
		// Polled once per frame until SceneManager reports it is initialized; the pages are
		// registered only after that.
		while( !SceneManager.isInitialize ){ yield return null; }

		touchEventCollider.enabled = false;//タッチイベントのコライダーは初期はオフ

		pages.AddPage( pageNaviCharaMessageLeft = new PageNaviCharaMessageLeft( this , rootPageNaviCharaMessageLeft ) );
		pages.AddPage( pageNaviCharaMessageRight = new PageNaviCharaMessageRight( this , rootPageNaviCharaMessageRight ) );

		// デバッグ表示オブジェクトの破棄
		if( dataTutorialCommon.debugTutorialProgress )
		{
			DestroyObject( dataTutorialCommon.debugTutorialProgress.gameObject );
			dataTutorialCommon.debugTutorialProgress = null;
		}

		TransitPage( TransitMode.Tutorial_None );

		isReady = true;

		yield break;
	}

	// ナビ非表示
	public void OpenNaviTutorialData( TransitParam _transitParam , TutorialData _tutorialData )
	{
		// All three entries apply the step the same way; a naviEntry outside Top, Center and
		// Bottom skips this, though SetTouchEventCollider below still applies the step.
		switch( (TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry )
		{
		case TutorialDataAsset.TutorialNaviEntry.Top:
			SetTutorialData( tutorial , _tutorialData );
			break;
		case TutorialDataAsset.TutorialNaviEntry.Center:
			SetTutorialData( tutorial , _tutorialData );
			break;
		case TutorialDataAsset.TutorialNaviEntry.Bottom:
			SetTutorialData( tutorial , _tutorialData );
			break;
		}

		CloseNaviWindow();
		SetTouchEventCollider( _tutorialData );
	}

	// ナビメッセージセット
	private void SetNaviMessage( TutorialManager _tutorial, TutorialData _tutorialData )
	{
		// Chooses by the current transitMode: Tutorial_NaviMessageLeft opens the right page and
		// window, Tutorial_NaviMessageRight or any other mode opens the left.
		switch( transitMode )
		{
		case TransitMode.Tutorial_NaviMessageLeft:
			// 左にメッセージボックス表示要求
			pageNaviCharaMessageRight.Open();
			dataTutorialCommon.naviMessageWindowRight.SetNaviMessage(_tutorial, _tutorialData);
			break;
		case TransitMode.Tutorial_NaviMessageRight:
			// 右にメッセージボックス表示要求
			pageNaviCharaMessageLeft.Open();
			dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage( _tutorial , _tutorialData );
            break;
        default:
			// 右にメッセージボックス表示要求
			pageNaviCharaMessageLeft.Open();
			dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage( _tutorial , _tutorialData );
			break;
		}

		SetTutorialProgressText();
	}

	// チュートリアルナビメッセージボックスの表示
	public void OpenNaviMessageWindow( TransitParam _transitParam , TutorialData _tutorialData )
	{
		// A step missing the image, the name text id or the message text id gets no message window
		// and is applied directly.
		if( string.IsNullOrEmpty( _tutorialData.navigateImage ) ||
		    string.IsNullOrEmpty( _tutorialData.naviNameLangId ) ||
		    string.IsNullOrEmpty( _tutorialData.navigateLangId ) )
		{
			OpenNaviTutorialData( _transitParam , _tutorialData );
			return;
		}

		// メッセージを隠す
		switch( transitMode )
		{
		case TransitMode.Tutorial_NaviMessageLeft:
			pageNaviCharaMessageRight.Close();
			tutorial.Destroy();
			break;
		case TransitMode.Tutorial_NaviMessageRight:
			pageNaviCharaMessageLeft.Close();
			tutorial.Destroy();
			break;
		default:
			pageNaviCharaMessageLeft.Close();
			tutorial.Destroy();
			break;
		}

		// Input stays blocked by the transit mask and the disabled touch collider until the
		// coroutine releases them.
		if( SingleObject<CommonManager>.isInstance )
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider( true );
		}
		touchEventCollider.enabled = false;

		StartCoroutine( OpenNaviMessageWindowCoroutine( _transitParam , _tutorialData ) );
	}

	public IEnumerator OpenNaviMessageWindowCoroutine( TransitParam _transitParam , TutorialData _tutorialData )
	{
		// Waits 0.5 s of real time, which Time.timeScale does not slow, with the footer icons
		// disabled for that span.
		float startTime = Time.realtimeSinceStartup + 0.5f;
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled( false );
		while( startTime > Time.realtimeSinceStartup ){ yield return null; }
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled( true );

		// Moves both windows, not only the one about to open; an unknown naviEntry shows no
		// message, but the step and collider are still applied below.
		switch( (TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry )
		{
		case TutorialDataAsset.TutorialNaviEntry.Top:
			dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3( 0.0f , TUTORIAL_MESSAGE_HEIGHT );
			dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3( 0.0f , TUTORIAL_MESSAGE_HEIGHT );
			SetNaviMessage( tutorial , _tutorialData );
			break;
		case TutorialDataAsset.TutorialNaviEntry.Center:
			dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3( 0.0f , 0.0f );
			dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3( 0.0f , 0.0f );
			SetNaviMessage( tutorial , _tutorialData );
			break;
		case TutorialDataAsset.TutorialNaviEntry.Bottom:
			dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3( 0.0f , -1 * TUTORIAL_MESSAGE_HEIGHT );
			dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3( 0.0f , -1 * TUTORIAL_MESSAGE_HEIGHT );
			SetNaviMessage( tutorial , _tutorialData );
			break;
		}

		// Applies the step only after the message is set, then releases the transit mask taken in
		// OpenNaviMessageWindow.
		SetTouchEventCollider( _tutorialData );

		if( SingleObject<CommonManager>.isInstance )
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider( false );
		}
	}

	/// <summary>
	/// Only TouchEvent steps turn the touch collider on; Wait and every other category turn it off.
	/// The step is then applied to the tutorial.
	/// </summary>
	public void SetTouchEventCollider( TutorialData _tutorialData )
	{
		if( TutorialDataAsset.Categorys.Wait == (TutorialDataAsset.Categorys)_tutorialData.category )
		{
			touchEventCollider.enabled = false;
		}
		else
		{
			touchEventCollider.enabled = TutorialDataAsset.Categorys.TouchEvent == (TutorialDataAsset.Categorys)_tutorialData.category ? true : false;
		}

		SetTutorialData( tutorial , _tutorialData );

		SetTutorialProgressText();
	}

	public void SetTutorialProgressText()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}
	protected override void Update()
	{
		base.Update();
	}

	// ナビメッセージ非表示
	public void CloseNaviWindow()
	{
		TransitPage( TransitMode.Tutorial_None );
	}

	// タッチイベントのチェック
	public void OnClickTouchEvent()
	{
		// Taps are ignored while a message page is still tweening in; otherwise the local tutorial
		// advances one step and the next event plays.
		if( !isTouchEvent() ){ return; }

		// 次のページへ進む
		SingleObject< TutorialManager >.instance.tpm.ed.NextLocalTutorial();
		SingleObject< TutorialManager >.instance.PlayTutorialEvent();
	}

	// タッチイベントが発生しているのかどうかの判断
	public bool isTouchEvent()
	{
		// ナビメッセージ情報が表示中かつインジゲーターが回っている場合は次のページへの選択への反応を受け付けない
		if( rootPageNaviCharaMessageLeft.gameObject.activeSelf &&
		    rootPageNaviCharaMessageLeft.GetComponent<Tween>().getPhase < 1.0f )
		{
			return false;
		}

		if( rootPageNaviCharaMessageRight.gameObject.activeSelf &&
		    rootPageNaviCharaMessageRight.GetComponent<Tween>().getPhase < 1.0f )
		{
			return false;
		}

		return true;
	}
}
