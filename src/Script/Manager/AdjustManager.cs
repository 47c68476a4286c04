/*
 * Both event entry points funnel into TrackEvent, which skips a null or empty token and otherwise
 * writes the token and optional revenue text to the log.
 */
using UnityEngine;

/// <summary>
/// 計測SDK(Adjust)へのイベント送信をまとめるクラス
/// 計測サービスはここでは使えないため、送信内容をログに出す
/// </summary>
public class AdjustManager : SingleObject<AdjustManager>
{
	/// <summary>
	/// チュートリアル完了イベント
	/// </summary>
	public static void TutorialEvent(string token)
	{
		TrackEvent(token, null);
	}

	/// <summary>
	/// 課金イベント(金額はマイクロ単位)
	/// </summary>
	public static void PurchaseEvent(string token, string productId, long priceAmountMicros, string currencyCode)
	{
		// Micros are divided by 1,000,000 and shown with up to two decimals, so 1,990,000 prints
		// as 1.99.
		TrackEvent(token, string.Format("{0} {1:0.##} {2}", productId, priceAmountMicros / 1000000.0, currencyCode));
	}

	private static void TrackEvent(string token, string revenue)
	{
		if (string.IsNullOrEmpty(token))
		{
			return;
		}
		Debug.Log("Adjust event " + token + (revenue == null ? "" : " revenue " + revenue));
	}
}
