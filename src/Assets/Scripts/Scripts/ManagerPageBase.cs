/*
 * Base class for page managers. It tracks the current transit mode, keeps a stack of earlier modes
 * and forwards each mode change and each frame to the shared Pages collection. TransitPage ends
 * the pages for the old mode and starts them for the new one. It then pushes the old mode onto the
 * history stack, subject to a filter, and resets the frame counters. Update advances those
 * counters and then updates the pages with the current mode. A flag set records which connection
 * waits are still pending, and two language callbacks send fonts and strings back to the label
 * that asked for them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ManagerPageBase : ManagerCameraSetting
{
	[NonSerialized]
	public Pages pages = new Pages();
	public Stack<TransitMode> transitStacks = new Stack<TransitMode>();
	protected bool isFlick = true;

	/// <summary>
	/// Each accessor casts this with "as", so it returns null unless the runtime instance is that
	/// exact subclass or derives from it.
	/// </summary>
	public BootManager bootManager { get { return this as BootManager; } }
	public TitleManager titleManager { get { return this as TitleManager; } }
	public DownLoaderPageManager downLoaderPageManager { get { return this as DownLoaderPageManager; } }
	public HomeManager homeManager { get { return this as HomeManager; } }
	public UnitPageManager unitPageManager { get { return this as UnitPageManager; } }
	public MissionPageManager missionPageManager { get { return this as MissionPageManager; } }
	public LocationPageManager locationPageManager { get { return this as LocationPageManager; } }
	public UnitMenuPageManager unitMenuPageManager { get { return this as UnitMenuPageManager; } }
	public PreCommonPageManager preCommonPageManager { get { return this as PreCommonPageManager; } }
	public CommonPageManager commonPageManager { get { return this as CommonPageManager; } }
	public ConnectPageManager connectPageManager { get { return this as ConnectPageManager; } }
	public SystemTextPageManager systemTextPageManager { get { return this as SystemTextPageManager; } }
	public PurchasePageManager purchasePageManager { get { return this as PurchasePageManager; } }
	public TutorialPageManager tutorialPageManager { get { return this as TutorialPageManager; } }
	public ArenaPageManager arenaPageManager { get { return this as ArenaPageManager; } }
	public UnitDetailPageManager unitDetailPageManager { get { return this as UnitDetailPageManager; } }
	public GashaPageManager gashaPageManager { get { return this as GashaPageManager; } }
	public FriendMenuPageManager friendMenuPageManager { get { return this as FriendMenuPageManager; } }
	public FriendPageManager friendPageManager { get { return this as FriendPageManager; } }
	public ShopPageManager shopPageManager { get { return this as ShopPageManager; } }
	public OtherMenuPageManager otherMenuPageManager { get { return this as OtherMenuPageManager; } }
	public NotesPageManager notesPageManager { get { return this as NotesPageManager; } }
	public MailBoxPageManager  mailBoxPageManager { get { return this as MailBoxPageManager;  } }
	public PresentBoxPageManager	presentBoxPageManager { get { return this as PresentBoxPageManager;  } }
	public EvolvePageManager evolvePageManager { get { return this as EvolvePageManager; } }
	public MixPageManager mixPageManager { get { return this as MixPageManager; } }

	public BattlePageManager battlePageManager { get { return this as BattlePageManager; } }
	public BattleResultPageManager battleResultPageManager { get { return this as BattleResultPageManager; } }
	public GashaViewPageManager gashaViewPageManager { get { return this as GashaViewPageManager; } }
	public GashaResultPageManager gashaResultPageManager { get { return this as GashaResultPageManager; } }
	public DebugAPIPageManager debugAPIPageManager { get { return this as DebugAPIPageManager; } }

	/// <summary>
	/// Each member is a distinct bit, so several waits can be pending at once; for example
	/// Auth|PlayerInfo has the value 5.
	/// </summary>
	[Flags]
	public enum ConnectWaitStatus
	{
		Auth			= (1 << 0),
		SaveDeck		= (1 << 1),
		PlayerInfo		= (1 << 2),
		Tutorial		= (1 << 3),
		Maintenance		= (1 << 4),
		SaveAuraBook	= (1 << 5),
	}

	private const int maxTransitFrame = 20;

	private bool _isReady = false;
	public bool isReady
	{
		get { return _isReady; }
		protected set { _isReady = value; }
	}

	private bool _isConnecting = false;
	public bool isConnecting
	{
		get { return _isConnecting; }
		set  { _isConnecting = value; }
	}

	private bool _isEvent = false;
	public bool isEvent
	{
		get { return _isEvent; }
		set { _isEvent = value; }
	}

	private ConnectWaitStatus connectWaitStatus = 0;
	public void SetConnectWaitStatus(ConnectWaitStatus connectStats)
	{
		// Adds bits with OR, so setting a flag that is already set changes nothing.
		connectWaitStatus |= connectStats;
	}
	public void ResetConnectWaitStatus(ConnectWaitStatus connectStats)
	{
		// Clears only the given bits; for example status 5 with Reset(Auth) becomes 4.
		connectWaitStatus &= ~connectStats;
	}
	public bool IsConnectWaitStatus(ConnectWaitStatus connectStats)
	{
		// True if any of the given bits is set, not all of them; status 4 checked against
		// Auth|PlayerInfo returns true.
		return (connectWaitStatus & connectStats) > 0;
	}
	private bool IsAnyConnectWaitStatus()
	{
		return connectWaitStatus > 0;
	}

	protected TransitMode _transitMode = 0;
	public TransitMode transitMode
	{
		get { return _transitMode; }
		set { _transitMode = value; }
	}
	protected TransitMode _previousTransitMode = 0;

	/// <summary>
	/// transitFrame counts down from maxTransitFrame after each transition and stops at zero, while
	/// modeFrame counts up from zero.
	/// </summary>
	int transitFrame = 0;
	private int _modeFrame = 0;
	public int modeFrame
	{
		get { return _modeFrame; }
		set { _modeFrame = value; }
	}

	public virtual void OnClickBackButton()
	{
		um.OnClickBackButton();
	}

	public virtual void TransitPage(TransitMode transitMode)
	{
		if (pages == null)
			return;
		// _transitMode still holds the old mode here, so the pages being ended match the mode they
		// were started with.
		pages.EndAllPages(_transitMode);
		pages.StartAllPages(transitMode);
		// This runs before _transitMode is overwritten, because StackPreviousTransitMode reads
		// _transitMode as the previous mode. Modes below UnitSelect_Top are message pages, and
		// they are never pushed; neither is a repeat of the same mode.
		StackPreviousTransitMode(transitMode, (next, previous) =>
		{
			// メッセージページ遷移の場合はスタックしない
			if (next < TransitMode.UnitSelect_Top || previous < TransitMode.UnitSelect_Top)
				return false;
			// 同じ場合はスタックしない
			if (next == previous)
				return false;
			return true;
		});

		_transitMode = transitMode;
		transitFrame = maxTransitFrame;
		modeFrame = 0;
	}

	protected TransitMode CheckStartTransitMode(TransitMode _defaultMode, TransitParam _param)
	{
		// A null param, or a target at or below UnitSelect_Top, falls back to the default; only
		// targets above that value are used as the start mode.
		if (_param == null || _param.to <= (uint)TransitMode.UnitSelect_Top)
			return _defaultMode;
		return (TransitMode)_param.to;
	}

	protected delegate bool StackPreviousTransitModeCallback(TransitMode transitMode, TransitMode previousTransitMode);
	protected void StackPreviousTransitMode(TransitMode transitMode, StackPreviousTransitModeCallback callback = null)
	{
		// _previousTransitMode is recorded even when the callback then refuses the push; a null
		// callback pushes every time.
		_previousTransitMode = _transitMode;
		if (callback != null)
		{
			if (!callback(transitMode, _previousTransitMode))
			{
				return;
			}
		}
		transitStacks.Push(_previousTransitMode);
	}
	
	public virtual bool IsOverlapMode()
	{
		return false;
	}

	public bool IsAllPageIn()
	{
		// With no pages, all pages count as already in.
		if (pages == null)
			return true;

		return pages.IsAllPageIn();
	}

	protected virtual void Update()
	{
		// Any exception from the counters or from the page updates is caught and dropped, so later
		// frames still run.
		try
		{
			UpdateTransitModeFrame();
			if (pages != null)
				pages.UpdateAllPages(transitMode);
		}
		catch (Exception) { }
	}

	protected virtual void UpdateTransitModeFrame()
	{
		++modeFrame;
		if (transitFrame > 0)
		{
			--transitFrame;
		}
	}

	public void OnGetLanguage(UILabel.LanguageStringArguments lsArgs)
	{
		// Nothing happens, not even the reply message, until ed.userInfo exists.
		if (ed.userInfo != null)
		{
			// The font is replaced only for language font types, and only if the target has a
			// UILabel; the reply is sent either way.
			if (ed.rm.IsLanguageFontType(lsArgs.fontType))
			{
				UILabel uiLabel = lsArgs.returnTarget.GetComponent<UILabel>();
				if (uiLabel != null)
				{
					uiLabel.trueTypeFont = ed.rm.GetLanguageFontType(lsArgs.fontType);
				}
			}
			lsArgs.returnTarget.SendMessageUpwards(lsArgs.returnMethod);
		}
	}
	public void OnGetLanguageString(UILabel.LanguageStringArguments lsArgs)
	{
		// An unknown id returns silently, so the requester gets no reply; otherwise the string is
		// passed to returnMethod on the target and its ancestors.
		if( !rm.getLanguageString.ContainsKey( lsArgs.id ) ) return;
		lsArgs.returnTarget.SendMessageUpwards(lsArgs.returnMethod, rm.getLanguageString[lsArgs.id]);
	}
	
	public void ResetTween()
	{
		// GetComponentsInChildren also includes this object's own Tween components, and by default
		// it skips inactive children.
		var tween = transform.GetComponentsInChildren<Tween>();
		foreach (var t in tween)
		{
			t.SetOnImmediate(false);
		}
	}
}
