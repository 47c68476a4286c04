/*
 * Shows a cached help image: GetTexture fetches the texture by key, builds a new material for it
 * and sizes the UITexture to the image.
 */
using UnityEngine;

/// <summary>
/// ヘルプ画像.
/// </summary>
public class HelpTexture : MonoBehaviour
{
	private UITexture uiTexture;
	
	/// <summary>
	/// 画像をキャッシュから読み込んで貼り付ける.
	/// </summary>
	public UITexture GetTexture(string _key)
	{
		// Found once and reused on later calls.
		if (uiTexture == null)
		{
			uiTexture = GetComponent<UITexture>();
		}

		Texture2D tex = ed.rm.GetHelpTexture(_key);

		uiTexture.mainTexture = tex;
		uiTexture.material = ResourceManager.CreateMaterial(tex);
		uiTexture.width = tex.width;
		uiTexture.height = tex.height;
		
		return uiTexture;
	}
	
	/// <summary>
	/// ExternaDataのショートカット.
	/// </summary>
	public ExternalData ed
	{
		get {
			return SingleObject<ExternalData>.instance;
		}
	}
}
