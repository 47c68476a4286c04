/*
 * Runs the friend menu scene. After common scene setup finishes, it registers its one top page,
 * starts the scene fade and, in the fade callback, moves to the start page chosen from
 * transitParam and marks itself ready. OnEnable repeats the fade and page change when the object
 * is enabled after setup. The top page builds the menu list each time it turns on and hides the
 * list's scroll bar when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendMenuPageManager : ManagerPageBase
{
	public Transform rootPageFriendMenuTop;

	public FriendMenuPageManager.DataPageFriendMenu dataPageFriendMenu;

	public FriendMenuPageManager()
	{
	}

	public override void Awake()
	{
		base.Awake();
		base.SetParam(SceneList.SceneFriendMenu);
	}

	private IEnumerator Start()
	{
		// Checks once per frame until SceneManager reports that common setup is done.
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		this.pages.AddPage(new FriendMenuPageManager.PageFriendMenuTop(this, this.rootPageFriendMenuTop));
		this.cm.SceneFadeOut(delegate
		{
			base.TransitPage(this.CheckStartTransitMode(TransitMode.Friend_Menu_Top, this.ed.transitParam));
			this.isReady = true;
		});
		yield break;
	}

	private void OnEnable()
	{
		// Acts only after common setup; before then, the loop in Start handles the first page
		// change.
		if (SceneManager.isInitializeCommon)
		{
			this.cm.SceneFadeOut(delegate
			{
				this.TransitPage(this.CheckStartTransitMode(TransitMode.Friend_Menu_Top, this.ed.transitParam));
				this.isReady = true;
			});
		}
	}

	[Serializable]
	public class DataPageFriendMenu
	{
		public InfiniteScrollFriendMenuList list;
	}

	[Serializable]
	public class PageFriendMenuTop : PageBase
	{
		public PageFriendMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private FriendMenuPageManager.DataPageFriendMenu pageFriendMenu
		{
			get
			{
				return this.fmpm.dataPageFriendMenu;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			this.pageFriendMenu.list.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			base.Update();
			// The list is rebuilt and scrolled back to the start only on the frame the page turns
			// on; mission play mode is then cleared.
			if (this.isOnChanged && this.isOn)
			{
				this.pageFriendMenu.list.Initialize();
				this.pageFriendMenu.list.SetActiveScrollBar(true);
				this.pageFriendMenu.list.ResetScrollPosition();
				this.mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.None);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Friend_Menu_Top == transitMode;
		}

		public void Open()
		{
			this.mpb.sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top, false, false);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			this.prevTween = false;
			// Passes the new on state to every tween of the page.
			if (this.tweens != null)
			{
				foreach (Tween tween in this.tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}
}
