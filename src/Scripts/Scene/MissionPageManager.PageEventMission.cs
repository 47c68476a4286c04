/*
 * Builds the event mission page each time it opens. It forces the main list view, shows the
 * banner, and refreshes the event banner image from the user's current event stage. It then fills
 * the mission list from the progress entries of the current stage id. The list is restarted and
 * its scroll reset only when the arrival is not a scene back and the transit target is not the
 * normal story mission page. OnClickSubMissionModeButton in the manager calls ModeChange to switch
 * the list's view.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageEventMission
	{
		public InfiniteScrollEventMissionList	list;
		public GameObject						banner;
		public BannerEventStageBase				eventBanner;
	}
	
	[System.Serializable]
	public class PageEventMission : PageBase
	{
		public PageEventMission(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		DataPageEventMission pageEventMission{get{return mpm.dataPageEventMission;}}
		
		public override void Start()
		{
			base.Start ();

			mpm.viewMode = MissionListItem.MissionListViewMode.Main;
			
			//イベントバナー表示
			pageEventMission.banner.SetActive(true);
			if(pageEventMission.eventBanner != null){
				//イベントバナー更新(update2.0にて追加)
				var depth = pageEventMission.eventBanner.texture.depth;
				StageData	stageData = SingleObject<ExternalData>.instance.GetStageData(GameConfig.StageCategory.Event, mpm.ed.userInfo.stageId);
				pageEventMission.eventBanner.Initialize( (uint)stageData.imageId);
				pageEventMission.eventBanner.texture.depth = depth;
			}

			// リスト作成
			pageEventMission.list.Initialize(mpm, 1, mpm.ed.progressEventMissions[mpb.ed.stageId]);

			// もしシーンのバックでなければ、スクロールリストをリセット
			if(!mpb.sm.isSceneBack && mpb.ed.transitParam.to != (uint)TransitMode.Mission_Story_Mission_Normal) {
				pageEventMission.list.Start();
				pageEventMission.list.ResetScrollPosition();
			}
			
			pageEventMission.list.SetActiveScrollBar(true);
		}
		
		public override void End()
		{
			base.End ();
			pageEventMission.list.SetActiveScrollBar(false);
		}
		
		public override void Update()
		{
			base.Update ();
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Beyond its own mode, this page stays on for stamina recovery, jewel error and play
			// mode only while stageTypeIndex is the Event type.
			return transitMode == TransitMode.Mission_Event_Mission ||
				(transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Event) ||
				(transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Event) ||
				(transitMode == TransitMode.Mission_PlayMode && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Event);
		}

		public void Open(){mpb.sm.TransitTo(TransitMode.Mission_Event_Mission);}
		
		public void ModeChange(MissionListItem.MissionListViewMode _mode){
			pageEventMission.list.ModeChange(_mode);
		}
	}
}
