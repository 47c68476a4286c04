using UnityEngine;

/// <summary>
/// ユニットのサムネイル画像の管理を行なうClassです。
/// </summary>
public class UnitThumbnailBase : MonoBehaviour
{
	/// <summary>
	/// アイコン画像のDepth
	/// </summary>
	private const int ICON_DEPTH = 15;

	/// <summary>
	/// 表示されるUnitのTexture
	/// </summary>
	public UITexture texture;

	public ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	/// <summary>
	/// Initialize.
	/// </summary>
	/// <param name="_imageId">画像のIndex.</param>
	public void Initialize(uint _imageId)
	{
		// UV is set before the color, so a hidden id 0 still gets white.
		SetUV(_imageId);
		SetColor(Color.white);
	}

	/// <summary>
	/// Color set.
	/// </summary>
	/// <param name="_color"> カラー</param>
	public void SetColor(Color _color)
	{
		texture.color = _color;
	}

	/// <summary>
	/// Sets the material.
	/// </summary>
	/// <param name="_imageId">イメージID.</param>
	private void SetMaterial(uint _imageId)
	{
		texture.material = ed.rm.thumbnailTextureCombiner.GetMaterial(_imageId);
	}

	/// <summary>
	/// UVの設定を行います。
	/// </summary>
	/// <param name="_imageId">画像のIndex</param>
	private void SetUV(uint _imageId)
	{
		if (!texture)
			return;
		// 0番はEmpty対応
		texture.enabled = _imageId > 0;

		// Id 0 only disables the texture and keeps its earlier material, UV rect and depth.
		if (1 > _imageId)
			return;
		SetMaterial(_imageId);
		Vector2 sp = ed.rm.thumbnailTextureCombiner.GetUV(_imageId);
		int size = ed.rm.thumbnailTextureCombiner.contentsWidth; 
		float invCenterX = ed.rm.thumbnailTextureCombiner.atlasInvWidth;
		float invCenterY = ed.rm.thumbnailTextureCombiner.atlasInvHeight; 

		// The cell is square, so contentsWidth is scaled by both inverse atlas sizes to get the UV
		// width and height; 128 with an inverse width of 1/1024 gives 0.125.
		texture.uvRect = new Rect(sp.x, sp.y, size * invCenterX, size * invCenterY);
		texture.depth = ICON_DEPTH;
	}
}
