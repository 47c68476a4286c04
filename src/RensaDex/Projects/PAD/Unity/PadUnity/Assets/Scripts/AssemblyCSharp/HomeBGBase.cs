/*
 * Puts a texture on the home background UITexture, builds a material for it, and sets a fixed
 * 750×1334 size.
 */
using UnityEngine;

public class HomeBGBase : MonoBehaviour
{
	public UITexture homeBGTexture;

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	public void Initialize(Texture2D _textrue)
	{
		homeBGTexture.mainTexture = _textrue;
		homeBGTexture.material = ResourceManager.CreateMaterial(_textrue);
		homeBGTexture.width = 750;
		homeBGTexture.height = 1334;
	}
}
