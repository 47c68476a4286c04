/*
 * Base class for one page of a scene: it tracks whether the page is shown and drives the page's
 * tweens and root object to match. The constructor sets up common buttons, collects the tweens and
 * the panel, and keeps the root as activateRoot. On each Update, UpdateIsOnChanged compares isOn
 * with isOnTransitMode(mpb.transitMode); on a change, OnChange pushes the new value to every
 * tween. UpdateState then activates the root at once when the page turns on, but deactivates it
 * only after the tweens stop. Subclasses override isOnTransitMode; the default false keeps a page
 * off.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;


public abstract class PageBase
{
	protected ManagerPageBase mpb;
	protected Tween[] tweens;						// 子のアニメーション情報
	protected UIPanel panel;						// 子のパネル情報
	protected GameObject activateRoot;				// アクティブ情報
	protected ScrollView scrollView;				// このページに入ってるパーツ用のスクロールビュー
	protected bool IsFrontCollider;					//　イベント判定をFrontにするかどうか

	[NonSerialized]
	public bool isOn = false;
	[NonSerialized]
	public bool isOnChanged = false;
	protected bool prevTween = false;

	[NonSerialized]
	public bool isTweensOnChanged = false;
	/// <summary>
	/// Starts at 0, which is none of the named flags; UpdateState sets None before ChangeActive may
	/// set OnStart or OffEnd.
	/// </summary>
	protected _Stat stat = 0;
	protected bool isAlivePanel = false;

	[Flags]
	protected enum _Stat
	{
		None = (1 << 0),
		OnStart = (1 << 1),
		OnEnd = (1 << 2),
		OffStart = (1 << 3),
		OffEnd = (1 << 4),

		/// <summary>
		/// The combined values are sums of single flags: ChangeActive is 2 + 16 = 18 and OnEvent is
		/// 2 + 4 = 6.
		/// </summary>
		ChangeActive = (OnStart + OffEnd),
		OnEvent = (1 << 1) + (1 << 2),
	}

	public PageBase(ManagerPageBase mpb, Transform root)
	{
		this.mpb = mpb;
		// With a null root, tweens, panel and activateRoot stay null; UpdateState then returns at
		// once and both tween checks report true.
		if (root != null)
		{
			SetupCommonButton(root);
			ResetTween(root);
			ResetPanel(root);

			activateRoot = root.gameObject;
		}
	}

	protected bool isOverrideScrollView = true;


	protected PreCommonManager pcm { get { return SingleObject<PreCommonManager>.instance; } }
	protected CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	/// <summary>
	/// Creates the SystemTextManager on first access when no instance exists.
	/// </summary>
	protected SystemTextManager stm { get { if (!SingleObject<SystemTextManager>.isInstance) SystemTextManager.Create(); return SingleObject<SystemTextManager>.instance; } }
	protected PurchaseManager pm { get { return SingleObject<PurchaseManager>.instance; } }
	protected TutorialManager tutorial { get { return SingleObject<TutorialManager>.instance; } }


	protected BootManager bm { get { return mpb.bootManager; } }
	protected TitleManager tm { get { return mpb.titleManager; } }
	protected HomeManager hm { get { return mpb.homeManager; } }
	protected UnitPageManager upm { get { return mpb.unitPageManager; } }
	protected MissionPageManager mpm { get { return mpb.missionPageManager; } }
	protected DownLoaderPageManager dpm { get { return mpb.downLoaderPageManager;} }
	protected LocationPageManager lpm { get { return mpb.locationPageManager; } }
	protected UnitMenuPageManager umpm { get { return mpb.unitMenuPageManager; } }
	protected PreCommonPageManager pcpm { get { return mpb.preCommonPageManager; } }
	protected CommonPageManager cpm { get { return mpb.commonPageManager; } }
	protected ConnectPageManager copm { get { return mpb.connectPageManager; } }
	protected SystemTextPageManager stpm { get { return mpb.systemTextPageManager; } }
	protected PurchasePageManager ppm { get { return mpb.purchasePageManager; } }
	protected ArenaPageManager apm { get { return mpb.arenaPageManager; } }
	protected UnitDetailPageManager udpm { get { return mpb.unitDetailPageManager; } }
	protected GashaPageManager gpm { get { return mpb.gashaPageManager; } }
	protected GashaResultPageManager grpm { get { return mpb.gashaResultPageManager; } }
	protected FriendMenuPageManager fmpm { get { return mpb.friendMenuPageManager; } }
	protected FriendPageManager fpm { get { return mpb.friendPageManager; } }
	protected ShopPageManager spm { get { return mpb.shopPageManager; } }
	protected OtherMenuPageManager ompm { get { return mpb.otherMenuPageManager; } }
	protected NotesPageManager npm { get { return mpb.notesPageManager; } }
	protected MailBoxPageManager mbpm { get { return mpb.mailBoxPageManager; } }
	protected PresentBoxPageManager pbpm { get { return mpb.presentBoxPageManager; } }
	protected EvolvePageManager epm { get { return mpb.evolvePageManager; } }
	protected MixPageManager mxpm{ get { return mpb.mixPageManager; } }

	protected BattlePageManager bpm { get { return mpb.battlePageManager; } }
	protected BattleResultPageManager brpm { get { return mpb.battleResultPageManager; } }
	protected GashaViewPageManager gvpm { get { return mpb.gashaViewPageManager; } }
	protected DebugAPIPageManager dapm { get { return mpb.debugAPIPageManager; } }

	public virtual void Start()	// 遷移開始時
	{
		// Checks two targets, the scene manager's current scene and ExternalData's transitParam;
		// if either is a SystemText mode, the header and footer refresh is skipped.
		switch ((TransitMode)mpb.sm.nowScene.to)
		{
			case TransitMode.SystemText_Top:
			case TransitMode.SystemText_Header:
			case TransitMode.SystemText_Footer:
			case TransitMode.SystemText_None:
				{
					return;
				}
			default:
				{
					break;
				}
		}

		switch ((TransitMode)mpb.ed.transitParam.to)
		{
			case TransitMode.SystemText_Top:
			case TransitMode.SystemText_Header:
			case TransitMode.SystemText_Footer:
			case TransitMode.SystemText_None:
				{
					return;
				}
			default:
				{
					break;
				}
		}

		// The common header, tips and footer are touched only when a CommonManager exists and the
		// scene uses the common header.
		if(SingleObject<CommonManager>.isInstance && mpb.sm.IsUseCommonHeader())
		{
			cm.HeaderInfoUpdate();
			cm.SetCommonTips();
			cm.pageManager.dataPageCommon.footer.SetSceneFooter(true);
		}

		// isInstance is checked first because the stm getter would otherwise create the manager.
		if(SingleObject<SystemTextManager>.isInstance && stm != null)
		{
			stm.stpm.OpenHeader();
		}
	}

	IEnumerator isOpenPage()
	{
		// Yields one frame at a time until this page's tweens are fully open and the manager
		// reports every page in.
		while (!IsTweensOpen() || !mpb.IsAllPageIn())
		{
			yield return null;
		}
	}

	public virtual void End()	// 遷移完了時
	{
	}

	public virtual void Update()
	{
		// Must run before OnChange: it sets isOnChanged by comparing against the old isOn, and
		// OnChange then stores the new value.
		bool isOnNow = UpdateIsOnChanged();
		if (isOnChanged)
			OnChange(isOnNow);

		UpdateState();
	}

	protected virtual bool UpdateIsOnChanged()
	{
		// With no manager, isOnChanged and isTweensOnChanged keep last frame's values.
		if (mpb == null)
			return false;
		bool onNow = isOnTransitMode(mpb.transitMode);
		isOnChanged = (isOn != onNow);
		// prevTween holds the previous frame's isTweenActive result; UpdateState refreshes it and
		// OnChange resets it to false.
		isTweensOnChanged = (isTweensOn() != prevTween);
		return onNow;
	}

	// 自分の該当するモードなのかどうか
	public virtual bool isOnTransitMode(TransitMode transitMode)
	{
		return false;
	}


	protected void UpdateState()
	{
		if (activateRoot == null)
			return;

		
		bool isEnableNow = activateRoot.activeSelf;
		
		// A page whose root is inactive and whose state did not change does no further work this
		// frame.
		isAlivePanel = (isOnChanged || isEnableNow);

		if (!isAlivePanel)
			return;

		bool isTween = isTweenActive();
		stat = _Stat.None;
		
		// Active
		ChangeActive(isEnableNow, isTween);

		prevTween = isTween;

		// The tutorial's next event fires only while this page is on, a tween is alive, and the
		// tutorial is waiting for a next page.
		if (isOn && isTweensOn() && SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.isPlayNextPage)
		{
			SingleObject<TutorialManager>.instance.PlayTutorialEvent();
		}
	}

	// GameObject.SetActive 関数は呼ぶたびに更新が入るから
	// 値チェック用関数
	public static void SetActive(GameObject go, bool active)
	{
		// !!go uses UnityEngine.Object's bool conversion, which is false for null and for
		// destroyed objects.
		if (!!go && go.activeSelf != active)
			go.SetActive(active);
	}

	protected void ResetTween(Transform root)
	{
		tweens = null;
		if (!root)
			return;

		// The root is activated so GetComponentsInChildren, which skips inactive objects by
		// default, can find the tweens.
		root.gameObject.SetActive(true);
		var list = new List<Tween>();
		foreach (var tween in root.GetComponentsInChildren<Tween>())
		{
			if (tween == null)
				continue;
			if (!tween.enabled)
				continue;
			// Only enabled tweens flagged isAutoPanelEnable are tracked; the others are left
			// untouched.
			if (!tween.isAutoPanelEnable)
				continue;

			list.Add(tween);
			tween.SetOnImmediate(false);
		}
		tweens = list.ToArray();
	}

	protected void ResetPanel(Transform root)
	{
		if (!root)
			return;

		panel = root.GetComponent<UIPanel>();
	}

	protected virtual void OnChange(bool onNow)
	{
		isOn = onNow;

		// Resetting prevTween makes next frame's isTweensOnChanged compare against false.
		prevTween = false;

		if (tweens != null)
		{
			foreach (var tween in tweens)
			{
				if (tween == null)
					continue;

				tween.isOn = isOn;
			}
		}
	}

	protected void ChangeActive(bool isEnableNow, bool isTween)
	{
		// Turning on activates the root in the same frame. Turning off waits until no tween is
		// active, so a fade-out can finish before the root is hidden.
		if (isOn)
		{
			if (isOnChanged)
			{
				stat = _Stat.OnStart;
				SetActive(activateRoot, isOn);
			}
		}
		else
		{
			if (isEnableNow && !isTween)
			{
				stat = _Stat.OffEnd;
				SetActive(activateRoot, isOn);
			}
		}
	}

	protected bool isTweensOn()
	{
		if (tweens == null || tweens.Length == 0)
			return false;
		foreach (var tween in tweens)
		{
			// A null entry returns true, the same as a live tween.
			if (tween == null || tween.isAlive)
				return true;
		}
		return false;
	}

	protected bool isTweenActive()
	{
		if (tweens == null || tweens.Length == 0)
			return false;
		foreach (var tween in tweens)
		{
			if (tween == null || tween.IsActive)
				return true;
		}
		return false;
	}

	// 全パーツに属性としてTweenがついているのならば
	// 全てのパーツがフェードアウトしているかを判定
	public bool IsTweensClose()
	{
		// No tweens counts as closed; null entries are skipped here, unlike in isTweensOn.
		if (tweens == null)
			return true;

		foreach (var tween in tweens)
		{
			if (tween != null)
			{
				if (tween.getPhase > 0.0f)
					return false;
			}
		}
		return true;
	}

	public bool IsTweensOpen()
	{
		if (tweens == null)
			return true;

		foreach (var tween in tweens)
		{
			if (tween != null)
			{
				// Every tween must reach phase 1 or more; with phases 1.0 and 0.6 the page is not
				// open yet.
				if (tween.getPhase < 1.0f)
					return false;
			}
		}
		return true;
	}

	// 共通Buttonの初期化処理
	protected void SetupCommonButton(Transform root)
	{
		if( !root ) return;
		// Activating the root lets the search reach buttons under children that are themselves
		// active.
		root.gameObject.SetActive(true);
		foreach (var commonButtonSetting in root.GetComponentsInChildren<CommonButtonSetting>())
		{
			commonButtonSetting.Setup();
		}
	}
}
