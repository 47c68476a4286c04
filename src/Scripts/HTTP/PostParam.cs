/*
 * Holds one POST request (URL, headers, unencrypted body and callbacks) so that it can be sent
 * again; every CreateWWW serializes and encrypts the body anew, so a session written into the body
 * reaches the resend.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// POST通信の内容 (再認証後の再送用に保持する)
/// </summary>
public class PostParam
{
	public string url;
	public Dictionary<string, string> headers;
	public object requestBodyData;
	public Action<string> succeed;
	public Action<string> failed;

	public PostParam(string _url, Dictionary<string, string> _headers, object _requestBodyData, Action<string> _succeed, Action<string> _failed)
	{
		url = _url;
		headers = _headers;
		requestBodyData = _requestBodyData;
		succeed = _succeed;
		failed = _failed;
	}

	/// <summary>
	/// Bodyを暗号化してWWWを生成
	/// </summary>
	public WWW CreateWWW()
	{
		byte[] postData = Encoding.UTF8.GetBytes(HttpConnect.GetEncryptValue(StringUtil.Serialize(requestBodyData, true)));
		// Content-Length is rewritten only when the caller's headers already contain it, and the
		// change is made in that shared dictionary.
		if (headers != null && headers.ContainsKey(HttpConnect.HEADER_CONTENT_LENGTH)) {
			headers[HttpConnect.HEADER_CONTENT_LENGTH] = postData.Length.ToString();
		}
		return new WWW(url, postData, headers);
	}

	/// <summary>
	/// 新しいセッションIDでWWWを生成 (再認証後の再送)
	/// </summary>
	public WWW CreateWWW(string _session)
	{
		CommonRequestBodyData bodyData = requestBodyData as CommonRequestBodyData;
		// Both body kinds are checked separately; a body of neither kind is resent with its old
		// session.
		if (bodyData != null) {
			bodyData.ssid = _session;
		}
		Net.CommonData commonData = requestBodyData as Net.CommonData;
		if (commonData != null) {
			commonData.ssid = _session;
		}
		return CreateWWW();
	}
}
