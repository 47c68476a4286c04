/*
 * Sets up and runs the story-player scene, which plays a mission's story and then hands control to
 * a battle scene. Awake registers the scene with SetParam. The Start coroutine waits for common
 * initialisation, registers the single top page, fades the scene out and then transits, marking
 * the manager ready. OnEnable repeats the fade and transit when the object is re-enabled after
 * initialisation. PageTop.Start reads the mission story data from ed, plays its story through
 * cm.storyPlayer, and loads the next scene from the story's finish callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ストーリーのマネージャ.
/// </summary>
public class StoryPageManager : ManagerPageBase
{
	/// <summary>
	/// トップページ設定用RootNode.
	/// </summary>
	public Transform rootPageTop;

    /// <summary>
    /// 各ページ用RootNodeの設定とパラメータ初期化.
    /// </summary>
	IEnumerator Start()
	{
		// Polls once per frame until common setup is done, because cm and ed are used below.
		while (!SceneManager.isInitializeCommon) {
			yield return null;
		}
		// The page must be registered before TransitPage runs so that the StoryPlayer_Top mode can
		// be matched to it through isOnTransitMode.
		pages.AddPage (new PageTop (this, rootPageTop));
		cm.SceneFadeOut ((() => {
			TransitPage (CheckStartTransitMode (TransitMode.StoryPlayer_Top, ed.transitParam)); isReady = true;
		}));
	}
	/// <summary>
	/// If common setup finished earlier, a re-enabled object restarts the fade and transit here.
	/// Otherwise Start performs them once setup completes.
	/// </summary>
	private void OnEnable()
	{
		if(SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut((() => {TransitPage(CheckStartTransitMode(TransitMode.StoryPlayer_Top, ed.transitParam));isReady = true;}));
		}
	}
	/// <summary>
	/// SceneGotingInit.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		SetParam (SceneList.SceneStoryPlayer);
	}
	//------------------------------------------------------------
	/// <summary>
	/// Update呼び出し.
	/// </summary>
	protected override void Update()
	{
		base.Update ();
	}
	//############################################################

	/// <summary>
	/// トップページ用.
	/// </summary>
	[System.Serializable]
	private class PageTop : PageBase
	{
		public PageTop(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		//--------------------------------------------------------
		/// <summary>
		/// 開始.
		/// </summary>
		public override void Start()
		{
            base.Start();
			// With no mission story data, no story is played.
			if(mpb.ed.missionStoryData!=null)
			{
				// Story type 2 continues to the battle result reward screen. Any other type
				// continues to the main battle.
				if(mpb.ed.missionStoryData.type==2)
				{
					cm.storyPlayer.StartStory(mpb.ed.missionStoryData.story_id, () => {mpb.sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare);});
				}
				else
				{
					cm.storyPlayer.StartStory(mpb.ed.missionStoryData.story_id, () => {mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);});
				}
			}else
			{
				mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
			}
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// 終了.
		/// </summary>
		public override void End()
		{
			base.End();
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// 更新.
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		//--------------------------------------------------------
		/// <summary>
		/// 遷移先が自身か問い合わせ.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
            // Only the StoryPlayer_Top mode routes to this page.
            return (TransitMode.StoryPlayer_Top == transitMode);
		}
	}
}
