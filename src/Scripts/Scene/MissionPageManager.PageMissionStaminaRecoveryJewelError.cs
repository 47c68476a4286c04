/*
 * Jewel error page: when isOnChanged and isOn are both true, it calls um.CheckJewellPurchaseDialog
 * with the stamina confirm dialog type. The callback it passes loads the transit from
 * getMissionPlayModeBackTransit. Start and End only call the base.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class PageMissionStaminaRecoveryJewelError : PageBase
	{
		public PageMissionStaminaRecoveryJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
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
			
			if(isOnChanged && isOn){
				mpb.um.CheckJewellPurchaseDialog(CommonManager.CommonDialogType.StaminaRecoveryConfirm, 
				                                 ()=>{
					mpb.sm.LoadScene(SceneLabelContentsData.getMissionPlayModeBackTransit);
				}
				                                 );
			}

		}
		
		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mission_StaminaRecoveryJewelError;
		}
	}
}
