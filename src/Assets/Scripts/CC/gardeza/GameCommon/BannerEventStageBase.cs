/*
 * Loads an event banner image onto this object by image id. It adds a TextureString or a UITexture
 * component when none is assigned.
 */
using UnityEngine;

public class BannerEventStageBase : LanguageUtil
{
	//-------------------------------------------------
	// member variable
	//-------------------------------------------------
	public TextureString textureString;
	public UITexture texture;
	
	//-------------------------------------------------
	// interface
	//-------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_imageId"></param>
	public void Initialize(uint _imageId)
	{
		if (textureString == null) {
			textureString = gameObject.AddComponent<TextureString>();
		}
		if (texture == null) {
			texture = gameObject.AddComponent<UITexture>();
		}
		// The id is zero-padded to at least five digits, so id 42 gives img_event_banner_00042;
		// ids above 99999 keep all their digits.
		textureString.fileName = string.Format("{0}{1:D5}", "img_event_banner_", _imageId);
		textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
	}
}
