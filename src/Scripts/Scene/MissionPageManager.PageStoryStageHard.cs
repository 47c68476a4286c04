/*
 * Lists the hard stages in progress. Start sets the level to Hard and updates the top page's
 * buttons before the empty check, so the buttons switch even when no list follows. With stages,
 * the list is built with type 2, its scroll reset and its scroll bar shown.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageStoryStageHard
	{
		public InfiniteScrollStageList list;
	}
	
	[System.Serializable]
	public class PageStoryStageHard : PageBase
	{
		public PageStoryStageHard(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		DataPageStoryStageHard pageStoryStageHard{get{return mpm.dataPageStoryStageHard;}}
		
		public const float		LIST_CONTENTS_HEIGHT		= 174;
		
		public override void Start()
		{
			base.Start ();
			
			mpm.missionLevel = MissionLevel.Hard;
			mpm.pageStoryTop.SetMissionModeButton(mpm.missionLevel);

			if(mpb.ed.progressHardStages.Count < 1)
			{
				// 挑戦中のステージが1つもない
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StageNoList, (closeDialog)=>{
					closeDialog();
					// An empty hard list sends the player to the normal story stage page of the
					// mission scene, rather than the bare LoadScene used by the normal stage page.
					mpb.sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal);
				});
				return;
			}
			pageStoryStageHard.list.Initialize(mpb,2, mpb.ed.progressHardStages);
			pageStoryStageHard.list.ResetScrollPosition();
			pageStoryStageHard.list.SetActiveScrollBar(true);
		}
		
		public override void End()
		{
			base.End ();
			pageStoryStageHard.list.SetActiveScrollBar(false);
		}
		
		public override void Update()
		{
			base.Update ();
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mission_Story_Stage_Hard;
		}

		public void Open(){mpb.sm.TransitTo(TransitMode.Mission_Story_Stage_Hard);}
	}
}
