/*
 * Shows the missions of the selected story stage at normal level, following the same steps as the
 * hard mission page with story data. Start resets the shared view mode to Main and sets the level
 * to Normal so the story top page shows the normal button. It labels a stage header that is made
 * once from a prefab. The list is rebuilt unless it already has entries and the arrival is a scene
 * back or targets this page.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageStoryMissionNormal
	{
		public InfiniteScrollMissionList list;
		
		// ステージヘッダー
		public Transform	storyStageItemNormalParent;
		public GameObject	storyStageItemNormalPrefab;
		
		public StageListItem	storyStageItemNormal;
	}
	
	[System.Serializable]
	public class PageStoryMissionNormal : PageBase
	{
		public PageStoryMissionNormal(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		DataPageStoryMissionNormal pageStoryMissionNormal{get{return mpm.dataPageStoryMissionNormal;}}
		
		public override void Start()
		{
			base.Start ();

			mpm.viewMode = MissionListItem.MissionListViewMode.Main;
			mpm.missionLevel = MissionLevel.Normal;
			mpm.pageStoryTop.SetMissionModeButton(mpm.missionLevel);
			
			SelectMissionData	selectMissionData = mpm.ed.userInfo.selectMissionData;
			
			// プール生成
			if (!pageStoryMissionNormal.storyStageItemNormal) {
				pageStoryMissionNormal.storyStageItemNormal = ResourceManager.CreateObject<StageListItem> (pageStoryMissionNormal.storyStageItemNormalPrefab,pageStoryMissionNormal.storyStageItemNormalParent);
			}

			// The header uses the Story category with the selected stage_id, while the list below
			// is keyed by ed.stageId.
			StageData	stageData = mpm.ed.GetStageData (GameConfig.StageCategory.Story,selectMissionData.stage_id);
			
			// ステージ情報を設定
			pageStoryMissionNormal.storyStageItemNormal.SetTypeMissionLabel((uint)stageData.imageId, (uint)selectMissionData.stage_public_id, selectMissionData.stageName);
			
			// シーンのバックでない　もしくは　二時戻りでなければリストを作成しなおす
			if(!mpb.sm.isSceneBack && mpb.ed.transitParam.to != (uint)TransitMode.Mission_Story_Mission_Normal
			   || pageStoryMissionNormal.list.max <= 0){
				// リスト作成
				pageStoryMissionNormal.list.Initialize(mpm, 0, mpm.ed.progressStoryMissions[mpb.ed.stageId]);
				pageStoryMissionNormal.list.Start();
				pageStoryMissionNormal.list.ResetScrollPosition();
			}
			pageStoryMissionNormal.list.SetActiveScrollBar(true);
		}
		
		public override void End()
		{
			base.End ();
			pageStoryMissionNormal.list.SetActiveScrollBar(false);
		}
		
		public override void Update()
		{
			base.Update ();
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// This page is also on for stamina recovery, jewel error and play mode, but only while
			// stageTypeIndex is the Story type.
			return transitMode == TransitMode.Mission_Story_Mission_Normal ||
				(transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Story) ||
				(transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Story) ||
				(transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Story);
		}

		public void ModeChange(MissionListItem.MissionListViewMode _mode){
			pageStoryMissionNormal.list.ModeChange(_mode);
		}
	}
}
