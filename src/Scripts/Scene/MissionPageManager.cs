/*
 * Runs the mission scene. Start waits for common initialization and registers eleven pages with
 * the inherited page list. After the scene fade-out, it transits to the mode that
 * CheckStartTransitMode returns for Mission_Story_Top and ed.transitParam. The manager holds the
 * state the pages share through mpm: the list view mode, the Normal or Hard level, and each page's
 * inspector data. Its button handlers play a sound, then open a page, cycle the view mode, flip
 * the level or forward play mode choices.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

// ミッション画面のマネージャー
public partial class MissionPageManager : ManagerPageBase
{
	// ミッションシーンメインページ
	[SerializeField] public Transform rootPageStoryTop;
	/// <summary>
	/// Each root transform is passed to the matching page's constructor in Start.
	/// </summary>
	[SerializeField] public Transform rootPageStoryStageNormal;
	[SerializeField] public Transform rootPageStoryMissionNormal;
	[SerializeField] public Transform rootPageStoryStageHard;
	[SerializeField] public Transform rootPageStoryMissionHard;
	[SerializeField] public Transform rootPageEventTop;
	[SerializeField] public Transform rootPageEventStage;
	[SerializeField] public Transform rootPageEventMission;
	[SerializeField] public Transform rootPageMissionPlayMode;
	[SerializeField] public Transform rootPageMissionStaminaRecovery;
	[SerializeField] public Transform rootPageMissionStaminaRecoveryJewelError;

	// ミッションシーンメインページ
	private PageStoryTop pageStoryTop;
	/// <summary>
	/// Fields are kept for pages that the handlers or other pages call; the hard stage, event top,
	/// play mode and stamina pages are only added to pages.
	/// </summary>
	private PageStoryStageNormal pageStoryStageNormal;
	private PageStoryMissionNormal pageStoryMissionNormal;
	private PageStoryMissionHard pageStoryMissionHard;
	private PageEventStage pageEventStage;
	private PageEventMission pageEventMission;

	/// <summary>
	/// Shared list view mode: the mission pages reset it to Main in Start, and
	/// OnClickSubMissionModeButton cycles it.
	/// </summary>
	public MissionListItem.MissionListViewMode viewMode = MissionListItem.MissionListViewMode.Main;
	public enum MissionLevel{
		Normal,
		Hard
	}
	/// <summary>
	/// Written by the story stage and mission pages in Start and flipped by
	/// OnClickLevelChangeButton.
	/// </summary>
	public MissionLevel missionLevel = MissionLevel.Normal;

	// 各ページのデータ
	public DataPageEventMission dataPageEventMission;
	/// <summary>
	/// Inspector data for each page, which the nested pages read through their properties on mpm.
	/// </summary>
	public DataPageEventStage dataPageEventStage;
	public DataPageEventTop dataPageEventTop;
	public DataPageStoryMissionHard dataPageStoryMissionHard;
	public DataPageStoryMissionNormal dataPageStoryMissionNormal;
	public DataPageStoryStageHard dataPageStoryStageHard;
	public DataPageStoryStageNormal dataPageStoryStageNormal;
	public DataPageStoryTop dataPageStoryTop;

	// 初期処理
	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon) yield return null;

		// Start is a coroutine, and the while loop above yields one frame at a time, so nothing
		// here runs until the flag is set.
		viewMode = MissionListItem.MissionListViewMode.Main;
		pages.AddPage(pageStoryTop = new PageStoryTop(this, rootPageStoryTop));
		pages.AddPage(pageStoryStageNormal = new PageStoryStageNormal(this, rootPageStoryStageNormal));
		pages.AddPage(pageStoryMissionNormal = new PageStoryMissionNormal(this, rootPageStoryMissionNormal));
		pages.AddPage(new PageStoryStageHard(this, rootPageStoryStageHard));
		pages.AddPage(pageStoryMissionHard = new PageStoryMissionHard(this, rootPageStoryMissionHard));
		pages.AddPage(new PageEventTop(this, rootPageEventTop));
		pages.AddPage(pageEventStage = new PageEventStage(this, rootPageEventStage));
		pages.AddPage(pageEventMission = new PageEventMission(this, rootPageEventMission));
		pages.AddPage(new PageMissionPlayMode(this, rootPageMissionPlayMode));
		pages.AddPage(new PageMissionStaminaRecovery(this, rootPageMissionStaminaRecovery));
		pages.AddPage(new PageMissionStaminaRecoveryJewelError(this, rootPageMissionStaminaRecoveryJewelError));

		// The first transit and isReady both wait for the fade-out callback.
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.Mission_Story_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// This only acts once common initialization is done: it resets view mode and level and
	/// transits to the start page again. Before that, Start does this work.
	/// </summary>
	void OnEnable () {
		if(SceneManager.isInitializeCommon){
			viewMode = MissionListItem.MissionListViewMode.Main;
			missionLevel = MissionLevel.Normal;
			
			cm.SceneFadeOut(() =>
			                {
				TransitPage(CheckStartTransitMode(TransitMode.Mission_Story_Top, ed.transitParam));
				isReady = true;
			});
		}
	}
	
	// オーバーライド:起動時処理
	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneMission);
	}
	
	// オーバーライド:毎フレーム更新
	protected override void Update()
	{
		base.Update();
	}

	// メインページ:ストーリーボタンパネルの押下処理
	public void OnClickStoryButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		pageStoryStageNormal.Open();
	}

	// メインページ:イベントボタンパネルの押下処理
	public void OnClickEventButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		pageEventStage.Open();
	}

	// ストーリーステージページ:モードチェンジボタンの押下処理
	public void OnClickSubMissionModeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Cycles Main to Sub to Reward and back to Main; e.g. two presses from Main leave Reward.
		switch (viewMode) {
		case MissionListItem.MissionListViewMode.Main:
				viewMode = MissionListItem.MissionListViewMode.Sub;
				break;
		case MissionListItem.MissionListViewMode.Sub:
				viewMode = MissionListItem.MissionListViewMode.Reward;
				break;
		case MissionListItem.MissionListViewMode.Reward:
				viewMode = MissionListItem.MissionListViewMode.Main;
				break;
		}

		// Only the current mission page gets the new mode. On other pages the value is only
		// stored, and the next mission page Start sets it back to Main.
		if (transitMode == TransitMode.Mission_Story_Mission_Normal) {
				pageStoryMissionNormal.ModeChange (viewMode);
		} else if (transitMode == TransitMode.Mission_Story_Mission_Hard) {
				pageStoryMissionHard.ModeChange (viewMode);
		} else if (transitMode == TransitMode.Mission_Event_Mission) {
				pageEventMission.ModeChange (viewMode);
		}
	}

	// ストーリーステージページ:レベルチェンジボタンの押下処理
	public void OnClickLevelChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Flips the level and opens the stage page of the new level, whose Start then sets
		// missionLevel to the same value.
		if(missionLevel == MissionLevel.Normal){
			missionLevel = MissionLevel.Hard;
			sm.TransitTo(TransitMode.Mission_Story_Stage_Hard);
		}else{
			missionLevel = MissionLevel.Normal;
			sm.TransitTo(TransitMode.Mission_Story_Stage_Normal);
		}
	}

	// プレイモードページ:ボタン押下処理
	public void OnClickSoloMode()
	{
		// Both play mode buttons use the mode change sound rather than the select sound, then pass
		// the press to um.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickSoloMode();
	}
	
	// プレイモードページ:ボタン押下処理
	public void OnClickMultiMode()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickMultiMode();
	}
}
