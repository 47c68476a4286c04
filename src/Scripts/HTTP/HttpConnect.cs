using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HttpConnect : SingleObject<HttpConnect> {

	[HideInInspector] public bool isTimeOut = false;
	public const bool NO_ENCRYPT_PARAM = false;
	public const bool USE_ENCRYPT_PARAM = true;
	/// <summary>
	/// Seconds, compared against Time.time in CheckTimeOut.
	/// </summary>
	public const float REQUEST_TIME_OUT = 30f;
	/// <summary>
	/// Overwritten by every POST; Retry reuses the latest one and requires that a POST was made
	/// first.
	/// </summary>
	public PostParam cacheConnectData;

	/// <summary>
	/// Reflects whichever request finished most recently, so overlapping requests overwrite each
	/// other's result.
	/// </summary>
	public bool IsFailed { get; private set; }

	#region Header
	public const string HEADER_CONTENT_TYPE = "Content-Type";
	public const string HEADER_CONTENT_LENGTH = "Content-Length";
	public const string HEADER_CONTENT_ENCODING = "Content-Encoding";
	public const string HEADER_X_STATUS_CODE = "X-Status-Code";
	#endregion

	protected void Awake() {
	}
	
	#region RequestMethod
	/// <summary>
	/// The returned WWW is disposed by WaitForRequest once the request finishes.
	/// </summary>
	public WWW GET(string _url, Action<string> _succeed, Action<string> _failed) {
		WWW www = new WWW(_url);
		StartCoroutine(WaitForRequest(www, _succeed, _failed));
		return www;
	}

	public void POST(string _url, Dictionary<string, string> _headers, object _requestBodyData, Action<string> _succeed, Action<string> _failed) {
		cacheConnectData = new PostParam(_url, _headers, _requestBodyData, _succeed, _failed);
		var www = cacheConnectData.CreateWWW();
		StartCoroutine(WaitForRequest(www, _succeed, _failed));
	}

	public void ReAuth(string _url, Dictionary<string, string> _headers, object _requestBodyData, Action<string> _succeed, Action<string> _failed) {
		WWW www = null;
		// The serialized body is encrypted and sent as raw UTF-8 bytes; it is not cached, so Retry
		// does not repeat it.
		string body = GameStateXML.EncryptRJ128(_requestBodyData.Serialize(), "YOUR_KEY_16_CHAR", "YOUR_IV_16_CHARS");
		byte[] postData = Encoding.UTF8.GetBytes(body);
		www = new WWW(_url, postData, _headers);

		StartCoroutine(WaitForRequest(www, _succeed, _failed));
	}

	public void Retry(string session) {
		var www = cacheConnectData.CreateWWW(session);
		StartCoroutine(WaitForRequest(www, cacheConnectData.succeed, cacheConnectData.failed));
	}
	#endregion

	/// <summary>
	/// Returns a copy of the response headers only if the request is done and all four named
	/// headers are present; otherwise it returns null.
	/// </summary>
	protected Dictionary<string, string> GetHttpStatus(WWW _www) {
		if (_www == null)
			return null;
		if (!_www.isDone)
			return null;
		if (!_www.responseHeaders.ContainsKey(HEADER_CONTENT_TYPE))
			return null;
		if (!_www.responseHeaders.ContainsKey(HEADER_CONTENT_LENGTH))
			return null;
		if (!_www.responseHeaders.ContainsKey(HEADER_CONTENT_ENCODING))
			return null;
		if (!_www.responseHeaders.ContainsKey(HEADER_X_STATUS_CODE))
			return null;

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		foreach (var keyValue in _www.responseHeaders) {
			dictionary.Add(keyValue.Key, keyValue.Value);
		}

		return dictionary;
	}

	private IEnumerator WaitForRequest(WWW _www, Action<string> _succeed, Action<string> _failed) {
		if (_www == null) {
			IsFailed = true;
			if (_failed != null)
				_failed(_www.error);
			yield break;
		}
		// After this wait, a WWW that is still not done means the timeout elapsed.
		yield return StartCoroutine(CheckTimeOut(_www, _failed));

		if (!_www.isDone) {
			IsFailed = true;
			if (_failed != null)
				_failed(_www.error);
			_www.Dispose();
			yield break;
		}

		if (string.IsNullOrEmpty(_www.error)) {
			// A response with a missing success callback or null text is treated as failure even
			// when error is empty.
			if (_succeed != null && _www.GetTextUTF8() != null) {
				IsFailed = false;
				_succeed(_www.GetTextUTF8());
			} else {
				IsFailed = true;
				if (_failed != null)
					_failed(_www.error);
			}
		} else {
			IsFailed = true;
			if (_failed != null)
				_failed(_www.error);
		}

		_www.Dispose();
		_www = null;
	}

	private IEnumerator WaitForRequestTexture(WWW _www, Action<Texture2D> _succeed, Action<string> _failed) {
		if (_www == null) {
			IsFailed = true;
			if (_failed != null)
				_failed(_www.error);
			yield break;
		}
		yield return StartCoroutine(CheckTimeOut(_www, _failed));

		if (!_www.isDone) {
			IsFailed = true;
			if (_failed != null)
				_failed(_www.error);
			_www.Dispose();
			yield break;
		}

		if (string.IsNullOrEmpty(_www.error)) {
			// Uses Unity's object truthiness, so a missing texture goes to the failure path.
			if (_succeed != null && _www.texture) {
				IsFailed = false;
				_succeed(_www.texture);
			} else {
				IsFailed = true;
				if (_failed != null)
					_failed(_www.error);
			}
		} else {
			IsFailed = true;
			if (_failed != null)
				_failed(_www.error);
		}
		_www.Dispose();
		_www = null;
	}

	private IEnumerator CheckTimeOut(WWW _www, Action<string> _failed) {
		float requestTime = Time.time;
		// Polls once per frame until the request is done or 30 seconds pass, then yields one more
		// frame; reporting the failure is left to the caller.
		while (!_www.isDone) {
			if (Time.time - requestTime < REQUEST_TIME_OUT) {
				yield return null;
			} else {
				break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Adds ckey to the caller's own dictionary, so a dictionary that already has ckey makes Add
	/// throw; values go in unencrypted through GetValue.
	/// </summary>
	private WWWForm CreateWWWForm(string _consumeKey, Dictionary<string, string> _paramList) {
		var paramList = ApplyKey(_consumeKey, _paramList);
		Validation(paramList);

		WWWForm wwwForm = new WWWForm();
		foreach (var paramter in paramList) {
			wwwForm.AddField(paramter.Key, GetValue(paramter.Value));
		}
		return wwwForm;
	}

	/// <summary>
	/// Builds a new dictionary with encrypted values and leaves the input unchanged.
	/// </summary>
	public static Dictionary<string, string> ConvertEncryptParamList(Dictionary<string, string> _paramList) {
		Dictionary<string, string> encryptTable = new Dictionary<string, string>();
		foreach (var paramter in _paramList) {
			encryptTable.Add(paramter.Key, GetEncryptValue(paramter.Value));
		}
		return encryptTable;
	}

	private WWWForm CreateWWWForm(Dictionary<string, string> _paramList) {
		WWWForm wwwForm = new WWWForm();
		foreach (var paramter in _paramList) {
			wwwForm.AddField(paramter.Key, GetEncryptValue(paramter.Value));
		}
		return wwwForm;
	}

	private Dictionary<string, string> ApplyKey(string _consumeKey, Dictionary<string, string> _paramList) {
		_paramList.Add("ckey", _consumeKey);
		return _paramList;
	}

	/// <summary>
	/// Throws if ckey is absent; the catch only rethrows it.
	/// </summary>
	private void Validation(Dictionary<string, string> _paramList) {
		try {
			var validator = new Validator(_paramList);
			validator.AddRule_consumekey();
		} catch (Exception msg) {
			throw msg;
		}
	}

	public static string GetEncryptValue(string _param) {
        return GameStateXML.EncryptRJ128(_param, "YOUR_KEY_16_CHAR", "YOUR_IV_16_CHARS");
	}

	public static string GetValue(string _param) {
		return _param;
	}

	public static T JsonToObject<T>(string _textUTF8, bool isDecrypt = USE_ENCRYPT_PARAM) {
		string json = _textUTF8;
		T returnObj = default(T);

		try{
			// Strips surrounding single quotes, decrypts, then trims trailing NUL characters
			// before deserializing; any exception yields default(T).
			if (isDecrypt) {
				json = json.Trim('\'');
				json = GameStateXML.DecryptRJ128(json, "YOUR_KEY_16_CHAR", "YOUR_IV_16_CHARS").TrimEnd('\0');

			}
			returnObj = json.Deserialize<T>();
		}catch(Exception){
		}
		return returnObj;
	}

	public static T ConvertToStringTypeObject<T>(string value) {
		// For example, "42" with T int gives 42; text that cannot be converted throws, and callers
		// catch it.
		return (T)Convert.ChangeType(value, typeof(T));
	}

	public static T DeserializeObjectToKeyword<T>(Dictionary<string, object> _dict, string _key) {
		T returnObj = default(T);

		try{
			if (!_dict.ContainsKey(_key)) {
				return returnObj;
			}
			returnObj = (ConvertToStringTypeObject<T>(_dict[_key].ToString()));

		}catch(Exception){
		}

		return returnObj;
	}

	/// <summary>
	/// Converts each value of the nested dictionary in enumeration order; a conversion failure
	/// stops the loop and returns the items converted so far.
	/// </summary>
	public static T[] DeserializeObjectToArray<T>(Dictionary<string, object> _dict, string _key) {
		List<T> listReturn = new List<T>();

		try{
		    if (!_dict.ContainsKey(_key)) {
			    return listReturn.ToArray();
		    }

		    Dictionary<string, object> dictValue = _dict[_key] as Dictionary<string, object>;
		    if (dictValue == null || dictValue.Count < 1) {
			    return listReturn.ToArray();
		    }

		    foreach (var value in dictValue.Values) {
			    if (value == null) continue;
			    listReturn.Add(ConvertToStringTypeObject<T>(value.ToString()));
		    }
		}catch(Exception){
		}

		return listReturn.ToArray();
	}

	public static List<T> DeserializeObjectToList<T>(Dictionary<string, object> _dict, string _key) {
		List<T> listReturn = new List<T>();

		try{
			if (!_dict.ContainsKey(_key)) {
				return listReturn;
			}

			Dictionary<string, object> dictValue = _dict[_key] as Dictionary<string, object>;
			if (dictValue == null || dictValue.Count < 1) {
				return listReturn;
			}

			foreach (var value in dictValue.Values) {
				if (value == null) continue;
				listReturn.Add(ConvertToStringTypeObject<T>(value.ToString()));
			}
		}catch(Exception){
		}

		return listReturn;
	}

	public static T DeserializeObjectToSingle<T>(Dictionary<string, object> _dict, string _key) where T : new() {
		T returnManager = default(T);

		try{
			if (!_dict.ContainsKey(_key)) {
				return returnManager;
			}

			Dictionary<string, object> dictManager = _dict[_key] as Dictionary<string, object>;
			if (dictManager == null || dictManager.Count < 1) {
				return returnManager;
			}

			// Every usable entry overwrites the result, so the last non-null entry wins.
			foreach (var manager in dictManager) {
				if (manager.Key == null || manager.Value == null) continue;
				returnManager = Net.Generic.Construct<T, object>(manager.Value);
			}
		}catch(Exception){
		}
		return returnManager;
	}

	public static Dictionary<string, T> DeserializeObjectToDictionary<T>(Dictionary<string, object> _dict, string _key) where T : new() {
		Dictionary<string, T> returnTable = new Dictionary<string, T>();

		try{
			if (!_dict.ContainsKey(_key)){
				return returnTable;
			}

			Dictionary<string, object> dictValue = _dict[_key] as Dictionary<string, object>;
			if (dictValue == null || dictValue.Count < 1){
				return returnTable;
			}

			foreach (var value in dictValue){
				if (value.Key == null || value.Value == null) continue;
				returnTable.Add(value.Key, Net.Generic.Construct<T, object>(value.Value));
			}
		}catch(Exception){
		}
		return returnTable;
	}

	/// <summary>
	/// Must be started with StartCoroutine; it waits one frame, then for the download, then hands
	/// the WWW to WaitForRequestTexture.
	/// </summary>
	public IEnumerator HttpDownLoad(string _url, Action<Texture2D> _succeed, Action<string> _failed) {
		yield return null;
		WWW www = new WWW(_url);
		yield return www;
		yield return StartCoroutine(WaitForRequestTexture(www, _succeed, _failed));
	}

	public static int GetByteLength(Dictionary<string, string> _paramList) {
		string hashBase = string.Empty;

		List<string> sortedKey = new List<string>(_paramList.Keys);
		sortedKey.Sort();

		foreach (var key in sortedKey) {
			hashBase += key + "=" + _paramList[key];
		}

		CRC32 crc32 = new CRC32();
		byte[] crc32bytes = crc32.ComputeHash(Encoding.ASCII.GetBytes(hashBase));

		// Returns the byte length of the CRC32 hash, not the length of the parameter text.
		return crc32bytes.Length;
	}

	public static string MakeKey(Dictionary<string, string> _paramList) {
		string hashBase = string.Empty;

		List<string> sortedKey = new List<string>(_paramList.Keys);
		// Keys are sorted so the same parameters give the same key in any insertion order; for
		// example {b: "2", a: "1"} hashes the ASCII text "a=1b=2".
		sortedKey.Sort();

		foreach (var key in sortedKey) {
			hashBase += key + "=" + _paramList[key];
		}

		CRC32 crc32 = new CRC32();
		byte[] crc32bytes = crc32.ComputeHash(Encoding.ASCII.GetBytes(hashBase));

		string key32 = string.Empty;
		foreach (byte b in crc32bytes) {
			// Each hash byte becomes two uppercase hex digits.
			key32 += b.ToString("X2");
		}

		return key32;
	}
}

public class Validator {
	private Dictionary<string, string> paramList;

	public Validator(Dictionary<string, string> _paramList) {
		paramList = _paramList;
	}

	/// <summary>
	/// Turns a missing key into an exception carrying a validation message and returns the value
	/// otherwise.
	/// </summary>
	public string AddRule_accesskey() {
		try {
			return paramList["akey"];
		} catch (Exception) {
			throw new Exception("[Validator] Validation Error. accesskey not found");
		}
	}

	public string AddRule_consumekey() {
		try {
			return paramList["ckey"];
		} catch (Exception) {
			throw new Exception("[Validator] Validation Error. consumekey not found");
		}
	}
}
