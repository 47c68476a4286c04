/*
 * Stamina recovery page: when isOnChanged and isOn are both true, it opens the recovery confirm
 * dialog. In the first callback, fewer than one jewel moves to the jewel error page; otherwise it
 * sends nm.Stamina and picks a follow-up dialog by the response status code. The second callback
 * closes the dialog and loads the transit from getMissionPlayModeBackTransit.
 */
using UnityEngine;
using Net;

public partial class MissionPageManager
{
	//回復ジュエルが0だった場合のアラートを先に表示 
	//基本的な処理はMissionPageManager.PageMissionPlayModeと問題ないのでコメントつけない
	[System.Serializable]
	public class PageMissionStaminaRecovery : PageBase
	{
		public PageMissionStaminaRecovery(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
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
				cm.OpenCustumDialog(
					CommonManager.CommonDialogType.StaminaRecoveryConfirm,
					(closeDialog)=>{
					// A jewel count of 0 or less skips the request entirely, so no stamina call is
					// made in that case.
					if (mpb.ed.getPlayerJewel < 1) {
						//ジュエルが足りない場合
						mpb.sm.TransitTo(TransitMode.Mission_StaminaRecoveryJewelError);
					} else {
						//ジュエルが足りている場合
						mpb.nm.Stamina((Net.CommonData res) =>
						               {
							// OK shows the complete dialog, then transits to play mode.
							// FullStamina only shows a notice. Conflict loads the boot scene at
							// Boot_Top. Any other code opens no dialog.
							switch (res.status_code) {
							case (int)StatusCode.OK:
														cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryComplete, 
					(closeDialogOK)=>{
										closeDialogOK();
										//スタミナ回復
										//プレイモード選択ページに戻る(別シーンだが)
										mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
									});
								break;
							case (int)StatusCode.FullStamina:
								cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull, 
									(closeDialogOK)=>{
							        closeDialogOK();
								});
				
								break;
							case (int)StatusCode.Conflict:
								 cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
								    (closeDialogOK) => { mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top); closeDialogOK();});
								break;
							}
						});
					}
				},(closeDialog)=>{
						closeDialog();
						mpb.sm.LoadScene(SceneLabelContentsData.getMissionPlayModeBackTransit);
				});
			}
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mission_StaminaRecovery;
		}

	}
}
