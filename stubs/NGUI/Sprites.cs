// Stand-in for NGUI's UISprite, UITexture, UIAtlas and UISpriteData: sprites named in an atlas, and textured rectangles.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

public class UIAtlas : MonoBehaviour
{
	static Func<int, Texture2D> loadTexture;

	[SerializeField] Material material;
	/// <summary>The sprites cut from the atlas texture.</summary>
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	/// <summary>Which downloaded texture this atlas draws from (the load callback fetches it by this id).</summary>
	public int atlasId = -1;
	Texture2D mLoadedTexture;

	/// <summary>How atlases get their texture when it is not in their material: called with the atlas id.</summary>
	public static void SetLoadTextureCallback(Func<int, Texture2D> callback) { loadTexture = callback; }

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	/// <summary>The atlas texture: the material's, else loaded once through the load callback.</summary>
	public Texture texture
	{
		get
		{
			if (material != null && material.mainTexture != null) return material.mainTexture;
			if (mLoadedTexture == null && loadTexture != null && atlasId >= 0)
			{
				mLoadedTexture = loadTexture(atlasId);
				if (material != null) material.mainTexture = mLoadedTexture;
			}
			return mLoadedTexture;
		}
	}

	/// <summary>Unloads the texture that the load callback gave (it is loaded again when next needed).</summary>
	public void DestroyTexture()
	{
		if (mLoadedTexture == null) return;
		if (material != null && material.mainTexture == mLoadedTexture) material.mainTexture = null;
		Destroy(mLoadedTexture);
		mLoadedTexture = null;
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList)
			if (sd != null && sd.name == name) return sd;
		return null;
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>The data of the sprite named spriteName in the atlas, or null.</summary>
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }

	public Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

	/// <summary>A sliced or tiled sprite is never narrower than its left and right borders.</summary>
	public override int minWidth
	{
		get
		{
			UISpriteData sd = mType == Type.Sliced || mType == Type.Tiled ? GetAtlasSprite() : null;
			return sd != null ? Mathf.Max(base.minWidth, sd.borderLeft + sd.borderRight) : base.minWidth;
		}
	}

	public override int minHeight
	{
		get
		{
			UISpriteData sd = mType == Type.Sliced || mType == Type.Tiled ? GetAtlasSprite() : null;
			return sd != null ? Mathf.Max(base.minHeight, sd.borderBottom + sd.borderTop) : base.minHeight;
		}
	}

	/// <summary>A simple or filled sprite takes the size of its sprite in the atlas.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = GetAtlasSprite();
		if (sd == null || (mType != Type.Simple && mType != Type.Filled)) return;
		width = sd.width;
		height = sd.height;
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] Vector4 mBorder = Vector4.zero;

	/// <summary>The texture drawn: the one set, else the material's.</summary>
	public Texture mainTexture
	{
		get
		{
			if (mTexture != null) return mTexture;
			return mMat != null ? mMat.mainTexture : null;
		}
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Shader shader
	{
		get { return mMat != null ? mMat.shader : mShader; }
		set { mShader = value; }
	}

	/// <summary>The part of the texture drawn, in texture coordinates.</summary>
	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	/// <summary>Sliced borders in pixels: left, bottom, right, top.</summary>
	public Vector4 border
	{
		get { return mBorder; }
		set { mBorder = value; }
	}

	/// <summary>Takes the pixel size of the drawn part of the texture.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null || (mType != Type.Simple && mType != Type.Filled)) return;
		width = Mathf.RoundToInt(tex.width * mRect.width);
		height = Mathf.RoundToInt(tex.height * mRect.height);
	}
}
