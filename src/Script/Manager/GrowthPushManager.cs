/*
 * Both switches only write a log line; nothing is stored or sent.
 */
using UnityEngine;

/// <summary>
/// プッシュ通知(GrowthPush)の受信設定を行うクラス
/// 通知サービスはここでは使えないため、設定をログに出す
/// </summary>
public class GrowthPushManager : SingleObject<GrowthPushManager>
{
	public void SetPushNotificationOn()
	{
		Debug.Log("GrowthPush: notifications on");
	}

	public void SetPushNotificationOff()
	{
		Debug.Log("GrowthPush: notifications off");
	}
}
