/*
 * Runs the unit menu scene's top page. Start waits for common initialization, registers
 * PageUnitMenuTop, and then fades out before transiting to the start mode chosen from
 * ed.transitParam. The page resets the battle mode when it starts. When it turns on, it
 * reinitializes the scroll list with GameConfig.releaseUnitMenuList, shows and resets the scroll
 * bar, and clears the mission play mode. End hides the scroll bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitMenuPageManager : ManagerPageBase
{
	[System.Serializable]
	public class PageUnitMenuTop : PageBase
	{
		public PageUnitMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		private DataPageUnitMenu pageUnitMenu
		{
			get { return umpm.dataPageUnitMenu; }
		}

		public override void Start()
		{
			base.Start();

			mpb.ed.battleMode = GameConfig.BattleMode.Normal;//バトルモードを初期化
		}
		public override void End()
		{
			pageUnitMenu.list.SetActiveScrollBar(false);
		}
		public override void Update()
		{
			base.Update();

			// The list is rebuilt only on the frame where the page switches on, not every frame
			// while it stays on.
			if (isOnChanged)
			{
				if (isOn)
				{
					pageUnitMenu.list.Initialize(GameConfig.releaseUnitMenuList);
					pageUnitMenu.list.SetActiveScrollBar(true);
					pageUnitMenu.list.ResetScrollPosition();
					mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.None);
				}
			}
			if (isTweensOnChanged)
			{
				if (!isTweensOn())
				{
				}
			}
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.UnitMenu_Top == transitMode;
		}
		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.UnitMenu_Top, false, false);
		}
		/// <summary>
		/// Stores the new state, resets prevTween and pushes isOn to every tween when tweens exist.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (var t in tweens)
				{
					t.isOn = this.isOn;
				}
			}
		}
	}

	public Transform rootPageUnitMenuTop;

	public PageUnitMenuTop pageUnitMenuTop;

	[System.Serializable]
	public class DataPageUnitMenu
	{
		public InfiniteScrollUnitMenuList list;
	}

	public 	DataPageUnitMenu	dataPageUnitMenu;

	public IEnumerator Start ()
	{
		// Yields one frame at a time until common setup has finished.
		while(!SceneManager.isInitializeCommon) { yield return null; }

		pages.AddPage(pageUnitMenuTop = new PageUnitMenuTop(this, rootPageUnitMenuTop));

		cm.SceneFadeOut(() => {
			TransitPage(CheckStartTransitMode(TransitMode.UnitMenu_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// When the object is re-enabled after common initialization, the fade and start transit run
	/// again. Before that point, Start performs them.
	/// </summary>
	void OnEnable()
	{
		if (SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(() => {
				TransitPage(CheckStartTransitMode(TransitMode.UnitMenu_Top, ed.transitParam));
				isReady = true;
			});
		}
	}
	
	public override void Awake()
	{
		base.Awake ();

		SetParam(SceneList.SceneUnitMenu);
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update ();
	}
}
