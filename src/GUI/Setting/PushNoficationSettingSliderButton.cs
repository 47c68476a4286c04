/*
 * Push toggle that, on every background refresh including Init, saves the state to the user info
 * and turns push notifications on or off.
 */
using UnityEngine;

public class PushNoficationSettingSliderButton : SliderButton
{
	public override void SetButtonBg ()
	{
		base.SetButtonBg ();
		ed.userInfo.isPush = IsState;
		if (ed.userInfo.isPush)
		{
			SingleObject<GrowthPushManager>.instance.SetPushNotificationOn();
		}
		else
		{
			SingleObject<GrowthPushManager>.instance.SetPushNotificationOff();
		}
	}
}
