/*
 * Parent page for the event section: Start, End and Update only call the base, and the page mainly
 * decides which transit modes keep it on.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageEventTop
	{
	}
	
	[System.Serializable]
	public class PageEventTop : PageBase
	{
		public PageEventTop(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		DataPageEventTop pageEventTop{get{return mpm.dataPageEventTop;}}
		
		public override void Start()
		{
			base.Start ();
		}
		
		public override void End()
		{
			base.End ();
		}
		
		public override void Update()
		{
			base.Update ();
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// && binds tighter than ||, so the Event type check applies only to the two stamina
			// modes, and Mission_PlayMode is not accepted here.
			return transitMode == TransitMode.Mission_Event_Top
				|| transitMode == TransitMode.Mission_Event_Stage
				|| transitMode == TransitMode.Mission_Event_Mission
				|| transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Event
				|| transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Event;
		}

		public void Open(){mpb.sm.TransitTo(TransitMode.Mission_Event_Top);}
	}
}
