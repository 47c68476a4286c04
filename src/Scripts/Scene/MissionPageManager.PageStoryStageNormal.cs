/*
 * Lists the story stages in progress at normal level. Start sets the level to Normal and updates
 * the top page's buttons. It then shows the stage list with type 0 and its scroll reset, or, if no
 * stage is in progress, a StageNoList dialog.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageStoryStageNormal
	{
		public InfiniteScrollStageList list;
	}
	
	[System.Serializable]
	public class PageStoryStageNormal : PageBase
	{
		public PageStoryStageNormal(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		DataPageStoryStageNormal pageStoryStageNormal{get{return mpm.dataPageStoryStageNormal;}}
		
		public const float		LIST_CONTENTS_HEIGHT		= 174;
		
		public override void Start()
		{
			base.Start ();
			
			mpm.missionLevel = MissionLevel.Normal;
			mpm.pageStoryTop.SetMissionModeButton(mpm.missionLevel);

			if(mpm.ed.progressStoryStages.Count < 1)
			{
				// 挑戦中のステージが1つもない
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StageNoList, (closeDialog)=>{
					closeDialog();
					// Closing the dialog calls sm.LoadScene with no arguments; no list is built on
					// this path.
					mpb.sm.LoadScene();
				});
				return;
			}
			pageStoryStageNormal.list.Initialize(mpb,0, mpb.ed.progressStoryStages);
			pageStoryStageNormal.list.ResetScrollPosition();
			pageStoryStageNormal.list.SetActiveScrollBar(true);
		}
		
		public override void End()
		{
			base.End ();
			pageStoryStageNormal.list.SetActiveScrollBar(false);
		}
		
		public override void Update()
		{
			base.Update ();
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mission_Story_Stage_Normal;
		}
		
		public void Open(){mpb.sm.TransitTo(TransitMode.Mission_Story_Stage_Normal);}
	}
}
