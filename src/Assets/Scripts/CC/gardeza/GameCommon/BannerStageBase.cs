/*
 * Displays one cell of a combined texture atlas on a UITexture. Initialize picks the material and
 * UV rectangle for an image id, then resets the color to white. The textureCombiner that supplies
 * the material and UVs is not assigned in this class, so it must be set before Initialize.
 */
using UnityEngine;

public class BannerStageBase : MonoBehaviour
{
	//-------------------------------------------------
	// member variable
	//-------------------------------------------------
	public UITexture texture;
	protected TextureCombiner textureCombiner;

	//-------------------------------------------------
	// member properety
	// 分かりやすくするための糖衣構文
	//-------------------------------------------------
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	//-------------------------------------------------
	// interface
	//-------------------------------------------------
	public virtual void Initialize(uint _imageId)
	{
		SetUV(_imageId);
		SetColor(Color.white);
	}

	/// <summary>
	/// 色を設定しなおす
	/// </summary>
	public void SetColor(Color _color)
	{
		texture.color = _color;
	}

	/// <summary>
	/// デプスを設定しなおす
	/// </summary>
	public void SetDepth(int _depth)
	{
		texture.depth = _depth;
	}

	protected void SetMaterial(uint _imageId)
	{
		texture.material = textureCombiner.GetMaterial(_imageId);
	}
	/// <summary>
	/// UVをここで設定する
	/// </summary>
	/// <param name="_imageId">Image identifier.</param>
	protected void SetUV(uint _imageId)
	{
		if (!texture)
		{
			return;
		}
		// Id 0 leaves the texture's material, UVs and alpha as they were.
		if (_imageId < 1)
		{
			return;
		}
		SetMaterial(_imageId);
		texture.alpha = (_imageId >= 1) ? 1f : 0f;	//0の場合はスプライトを表示する必要がないので非表示にする
		Vector2 uv = textureCombiner.GetUV(_imageId);
		int _contentsWidth = textureCombiner.contentsWidth;
		int _contentsHeight = textureCombiner.contentsHeight;
		float _atlasInvWidth = textureCombiner.atlasInvWidth;
		float _atlasInvHeight = textureCombiner.atlasInvHeight;
		
		// The rectangle starts at the cell's UV origin. Its size is the cell size in pixels times
		// the atlas's inverse size, so a 256-pixel cell in a 1024-pixel atlas spans 0.25.
		texture.uvRect = new Rect(
			uv.x,
			uv.y,
			_contentsWidth * _atlasInvWidth,
			_contentsHeight * _atlasInvHeight);
	}
}
