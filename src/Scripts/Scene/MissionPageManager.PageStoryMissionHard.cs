/*
 * Shows the missions of the selected hard stage. Start sets the shared view mode to Main and the
 * level to Hard, and updates the level buttons on the story top page. It then labels a stage
 * header from hard stage data and the user's selected mission, and fills the mission list. End
 * hides the scroll bar that Start shows.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageStoryMissionHard
	{
		public InfiniteScrollMissionList list;
		
		// ステージヘッダー
		public Transform	hardStageItemNormalParent;
		public GameObject	hardStageItemNormalPrefab;
		
		public StageListItem	hardStageItemNormal;
	}
	
	[System.Serializable]
	public class PageStoryMissionHard : PageBase
	{
		public PageStoryMissionHard(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		DataPageStoryMissionHard pageStoryMissionHard{get{return mpm.dataPageStoryMissionHard;}}
		
		public override void Start()
		{
			base.Start ();
			
			mpm.viewMode = MissionListItem.MissionListViewMode.Main;
			mpm.missionLevel = MissionLevel.Hard;
			mpm.pageStoryTop.SetMissionModeButton(mpm.missionLevel);

			SelectMissionData	selectMissionData = mpm.ed.userInfo.selectMissionData;
			
			// プール生成
			if (!pageStoryMissionHard.hardStageItemNormal) {
				pageStoryMissionHard.hardStageItemNormal = ResourceManager.CreateObject<StageListItem> (pageStoryMissionHard.hardStageItemNormalPrefab,pageStoryMissionHard.hardStageItemNormalParent);
			}
			
			StageData	stageData = mpm.ed.GetStageData (GameConfig.StageCategory.Hard,selectMissionData.stage_id);
			
			// ステージ情報を設定
			pageStoryMissionHard.hardStageItemNormal.SetTypeMissionLabel((uint)stageData.imageId, (uint)selectMissionData.stage_public_id, selectMissionData.stageName);
			
			// シーンのバックでない　もしくは　二時戻りでなければリストを作成しなおす
			if(!mpb.sm.isSceneBack && mpb.ed.transitParam.to != (uint)TransitMode.Mission_Story_Mission_Normal
			   || pageStoryMissionHard.list.max <= 0){
				// リスト作成
				pageStoryMissionHard.list.Initialize(mpm, 2, mpm.ed.progressHardMissions[mpb.ed.stageId]);
				pageStoryMissionHard.list.Start();
				pageStoryMissionHard.list.ResetScrollPosition();
			}
			pageStoryMissionHard.list.SetActiveScrollBar(true);
		}
		
		public override void End()
		{
			base.End ();
			pageStoryMissionHard.list.SetActiveScrollBar(false);
		}
		
		public override void Update()
		{
			base.Update ();
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Beyond its own mode, this page accepts stamina recovery, jewel error and play mode
			// only while stageTypeIndex is the Hard type.
			return transitMode == TransitMode.Mission_Story_Mission_Hard ||
				(transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Hard) ||
				(transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Hard) ||
				(transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Hard);
		}

		public void ModeChange(MissionListItem.MissionListViewMode _mode){
			pageStoryMissionHard.list.ModeChange(_mode);
		}
	}
}
