/*
 * Parent page of the story section, kept on beneath the story stage and mission pages. It owns the
 * level indicator objects and the sub mode change buttons. SetMissionModeButton, called from each
 * story stage and mission page's Start, shows exactly one of the two level objects. SetItem shows
 * the sub mode buttons for the two mission targets and hides them for the two stage targets.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class MissionPageManager
{
	[System.Serializable]
	public class DataPageStoryTop
	{
		public GameObject missionModeNormalObject;
		public GameObject missionModeHardObject;
		public List<GameObject> subMissionModeChangeObjects;
	}
	
	[System.Serializable]
	public class PageStoryTop : PageBase
	{
		public PageStoryTop(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		
		DataPageStoryTop pageStoryTop{get{return mpm.dataPageStoryTop;}}
		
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
			// && binds tighter than ||, so only the two stamina modes need the Story type, and
			// play mode does not keep this page on.
			return transitMode == TransitMode.Mission_Story_Top
				|| transitMode == TransitMode.Mission_Story_Stage_Normal
				|| transitMode == TransitMode.Mission_Story_Stage_Hard
				|| transitMode == TransitMode.Mission_Story_Mission_Normal
				|| transitMode == TransitMode.Mission_Story_Mission_Hard
				|| transitMode == TransitMode.Mission_StaminaRecovery && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Story
				|| transitMode == TransitMode.Mission_StaminaRecoveryJewelError && mpb.ed.stageTypeIndex == (uint)GameConfig.MissionType.Story;
		}

		public void Open(){mpb.sm.TransitTo(TransitMode.Mission_Story_Top);}

		public void SetItem()
		{
			// transitParam.to is cast to TransitMode; Mission_Story_Top or any other target leaves
			// the objects as they were.
			switch ((TransitMode)mpm.ed.transitParam.to) {
			case TransitMode.Mission_Story_Stage_Normal:
				foreach(var v in pageStoryTop.subMissionModeChangeObjects)
					v.SetActive(false);
			break;
			case TransitMode.Mission_Story_Mission_Normal:
				foreach(var v in pageStoryTop.subMissionModeChangeObjects)
					v.SetActive(true);
			break;
			case TransitMode.Mission_Story_Stage_Hard:
				foreach(var v in pageStoryTop.subMissionModeChangeObjects)
					v.SetActive(false);
			break;
			case TransitMode.Mission_Story_Mission_Hard:
				foreach(var v in pageStoryTop.subMissionModeChangeObjects)
					v.SetActive(true);
			break;
			}
		}

		public void SetMissionModeButton(MissionLevel level)
		{
			// Any level but Normal shows the hard object, so the two objects are never both on.
			if(level == MissionLevel.Normal){
				pageStoryTop.missionModeNormalObject.SetActive(true);
				pageStoryTop.missionModeHardObject.SetActive(false);
			}else{
				pageStoryTop.missionModeNormalObject.SetActive(false);
				pageStoryTop.missionModeHardObject.SetActive(true);
			}
		}
	}
}
