/*
 * Shows the event stages in progress. With none, a StageNoList dialog opens whose callback closes
 * it and calls sm.LoadScene with no arguments, and the list is left untouched.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageEventStage
	{
		public InfiniteScrollStageList list;
	}
	
	[System.Serializable]
	public class PageEventStage : PageBase
	{
		public PageEventStage(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		DataPageEventStage pageEventStage{get{return mpm.dataPageEventStage;}}
		
		public override void Start()
		{
			base.Start ();
			
			if(mpb.ed.progressEventStages.Count < 1)
			{
				// 挑戦中のステージが1つもない
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StageNoList, (closeDialog)=>{
					closeDialog();
					mpb.sm.LoadScene();
				});
				return;
			}
			// List type 1 matches the event mission list, while story lists use 0 and hard lists
			// use 2. This list is rebuilt with its scroll reset on every Start.
			pageEventStage.list.Initialize(mpb,1, mpb.ed.progressEventStages);
			pageEventStage.list.ResetScrollPosition();
			pageEventStage.list.SetActiveScrollBar(true);
		}
		
		public override void End()
		{
			base.End ();
			pageEventStage.list.SetActiveScrollBar(false);
		}
		
		public override void Update()
		{
			base.Update ();
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mission_Event_Stage;
		}

		public void Open(){mpb.sm.TransitTo(TransitMode.Mission_Event_Stage);}
	}
}
