using System;

/// <summary>
/// リクエストBodyデータの共通部分
/// </summary>
public class CommonRequestBodyData
{
	/// <summary>
	/// セッションID (api/base/auth.json で受け取ったもの)
	/// </summary>
	public string ssid;

	/// <summary>
	/// 共通Bodyデータをセット
	/// </summary>
	public void SetCommonRequestBodyData(NetworkManager _nm)
	{
		this.ssid = _nm.ed.getSSId;
	}
}
