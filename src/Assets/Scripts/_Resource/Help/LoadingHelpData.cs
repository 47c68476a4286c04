/*
 * Holds one help texture request: the texture name, the callback that receives the loaded
 * Texture2D, and a phase that starts at Wait and is changed by callers.
 */
using UnityEngine;

public class LoadingHelpData
{
	//現在のフェーズ
	public LoadingHelpPhase loadingPhase;

	public string textureName;

	public System.Action<Texture2D> callback;

	public LoadingHelpData(string name,System.Action<Texture2D> callback)
	{   
		loadingPhase = LoadingHelpPhase.Wait;
		textureName = name;
		this.callback = callback;
	}

	/// <summary>
	/// フェーズを設定する
	/// </summary>
	/// <param name="phase">Phase.</param>
	public void SetPhase(LoadingHelpPhase phase)
	{
		loadingPhase =phase;
	}

	public void Action(Texture2D texture)
	{
		// Does nothing when no callback is set, as after CleanData.
		if(callback != null)
			callback(texture);
	}

	public void UpdateAction(System.Action<Texture2D> callback)
	{
		this.callback = callback;
		loadingPhase = LoadingHelpPhase.Loading;
	}

	/// <summary>
	/// データを初期化
	/// </summary>
	public void CleanData()
	{   
		// Returns the request to the same state as a new instance, but with an empty name and no
		// callback.
		loadingPhase = LoadingHelpPhase.Wait;
		textureName = string.Empty;
		callback = null;
	}

	public bool IsTextureName(string name)
	{
		return textureName == name;
	}

	/// <summary>
	/// 現在のフェーズを取得する
	/// </summary>
	public LoadingHelpPhase NowPhase{get{return loadingPhase;}}
}
