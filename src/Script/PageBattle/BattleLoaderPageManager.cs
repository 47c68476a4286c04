/*
 * Sets up the battle-loader scene by waiting for common scene setup, registering its single top
 * page, and transitioning to it once the scene fade-out completes. When the top page switches on,
 * it removes the transition mask collider and calls SetMissionStoryMode for the selected mission's
 * prologue. The first callback loads the story-player scene and the second loads the battle scene.
 * OnEnable repeats the fade-and-transit step for re-enables that happen after common setup is
 * done.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BattleLoaderPageManager : ManagerPageBase
{
	public Transform rootPageBattleLoaderTop;

	#region PageData

	[Serializable]
	class PageBattleLoaderTop : PageBase
	{
		public PageBattleLoaderTop (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start ()
		{
			base.Start ();
		}

		public override void End ()
		{
		}

		public override void Update ()
		{
			base.Update ();
			// Both flags must hold, so the scene load is requested once per switch-on rather than
			// on every frame the page stays on.
			if (isOnChanged && this.isOn) {
				cm.SetTransitMaskCollider (false);

				mpb.ed.SetMissionStoryMode ((uint)mpb.ed.userInfo.selectMissionData.mission_id, GameConfig.StoryMode.Prologue,
				                            delegate() {
					mpb.sm.LoadScene (SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top, false, false);
				},
				delegate() {
					mpb.sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Main, false, false);
				});
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.BattleLoader_PageTop;
		}
	}

	#endregion

	IEnumerator Start ()
	{
		// Polls once per frame, so the page is not registered before the common managers exist.
		while (!SceneManager.isInitializeCommon)
			yield return null;

		pages.AddPage (new PageBattleLoaderTop (this, rootPageBattleLoaderTop));

		cm.SceneFadeOut (delegate() {
			// isReady is raised only inside the fade-out callback, after the page transition has
			// been requested.
			TransitPage (CheckStartTransitMode (TransitMode.BattleLoader_PageTop, ed.transitParam));
			this.isReady = true;
		});
	}

	void OnEnable ()
	{
		// Before common setup finishes, Start performs this step instead, so an enable at that
		// point does nothing here.
		if (SceneManager.isInitializeCommon) {
			cm.SceneFadeOut (delegate() {
				TransitPage (CheckStartTransitMode (TransitMode.BattleLoader_PageTop, ed.transitParam));
				this.isReady = true;
			});
		}
	}

	public override void Awake ()
	{
		base.Awake ();

		SetParam (SceneList.SceneBattleLoader);
	}

	protected override void Update ()
	{
		base.Update ();
	}
}
