/*
 * Play mode page: Start enables the footer colliders of the common page data and End disables
 * them, so footer input is on only while this page is on.
 */
using UnityEngine;

public partial class MissionPageManager
{
	[System.Serializable]
	public class PageMissionPlayMode : PageBase
	{
		public PageMissionPlayMode(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		public override void Start()
		{
			base.Start ();

			// UI操作有
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable (true);
		}
		
		public override void End()
		{
			base.End ();

			// UI操作無
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnable (false);
		}
		
		public override void Update()
		{
			base.Update ();
			
			// The main UI camera is switched off from Update, whenever isOnChanged and isOn are
			// both true.
			if(isOnChanged && isOn){
				mpm.SetEnableMainUICamera(false);
			}
		}

		// オーバーライド：このページでの遷移で有効か
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mission_PlayMode;
		}
	}
}
