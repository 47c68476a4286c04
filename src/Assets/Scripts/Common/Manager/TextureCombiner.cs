/*
 * Keeps tiled atlases of same-size images and finds each ID's place. The first Init sets sizes
 * only. The second takes the atlas images, reads the atlas size from the first non-null one, and
 * makes one material per image. Add gives each new ID the next index. The index divided by the
 * cells per atlas picks the material; the remainder picks the cell. Clear destroys the materials
 * and forgets the IDs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 同じ大きさの画像 (アイコン・バナー) を敷き詰めたアトラス画像をまとめて扱う.
/// Add した順に ID がアトラスの左上から右へ、下の段へ、次のアトラスへと並ぶ.
/// GetMaterial で ID の入っているアトラスのマテリアル、GetUV でその中の左下の UV を返す.
/// </summary>
public class TextureCombiner : MonoBehaviour
{
	private int atlasWidth = 0;
	private int atlasHeight = 0;
	private int _contentsWidth = 0;
	private int _contentsHeight = 0;
	private ResourceManager.ShaderFormat format = ResourceManager.ShaderFormat.RGBA;

	private List<Texture2D> textures = new List<Texture2D>();
	private List<Material> materials = new List<Material>();
	private Dictionary<uint, int> indexes = new Dictionary<uint, int>();

	/// <summary>1つの画像の幅.</summary>
	public int contentsWidth { get { return _contentsWidth; } }
	/// <summary>1つの画像の高さ.</summary>
	public int contentsHeight { get { return _contentsHeight; } }
	/// <summary>アトラスの幅の逆数 (ピクセルを UV にする).</summary>
	public float atlasInvWidth { get { return (atlasWidth > 0) ? 1f / atlasWidth : 0f; } }
	/// <summary>アトラスの高さの逆数.</summary>
	public float atlasInvHeight { get { return (atlasHeight > 0) ? 1f / atlasHeight : 0f; } }

	// アトラス1枚の横・縦の個数.
	private int columns { get { return (_contentsWidth > 0) ? Mathf.Max(1, atlasWidth / _contentsWidth) : 1; } }
	/// <summary>
	/// An atlas of 1024 × 1024 with 128 × 128 images holds 8 × 8 = 64 cells; an image larger than
	/// the atlas still counts as 1.
	/// </summary>
	private int rows { get { return (_contentsHeight > 0) ? Mathf.Max(1, atlasHeight / _contentsHeight) : 1; } }

	/// <summary>アトラスと1つの画像の大きさを決めます (アトラス画像は後から Init(textures, ...) で渡す).</summary>
	public void Init(int _atlasWidth, int _atlasHeight, int _contentsWidth, int _contentsHeight, ResourceManager.ShaderFormat _format)
	{
		atlasWidth = _atlasWidth;
		atlasHeight = _atlasHeight;
		this._contentsWidth = _contentsWidth;
		this._contentsHeight = _contentsHeight;
		format = _format;
	}

	/// <summary>アトラス画像を渡します (前のアトラスと置き換える). アトラスの大きさは画像から取る.</summary>
	public void Init(List<Texture2D> _textures, int _contentsWidth, int _contentsHeight, ResourceManager.ShaderFormat _format)
	{
		this._contentsWidth = _contentsWidth;
		this._contentsHeight = _contentsHeight;
		format = _format;
		// Old textures are dropped and old materials destroyed, but indexes are kept, so added IDs
		// keep their places.
		textures.Clear();
		DestroyMaterials();
		foreach (Texture2D texture in _textures) {
			if (texture == null) {
				continue;
			}
			// The size comes from the first non-null texture; later ones are laid out with that
			// size too.
			if (textures.Count == 0) {
				atlasWidth = texture.width;
				atlasHeight = texture.height;
			}
			textures.Add(texture);
			// The materials are kept in step with textures, one per atlas page.
			materials.Add(ResourceManager.CreateMaterial(texture, format));
		}
	}

	/// <summary>次の場所に ID を並べます.</summary>
	public void Add(uint _id)
	{
		if (indexes.ContainsKey(_id)) {
			return;
		}
		// The index is the count at the moment of Add; a repeated ID keeps its first place.
		indexes.Add(_id, indexes.Count);
	}

	/// <summary>ID の入っているアトラスのマテリアル (なければ null).</summary>
	public Material GetMaterial(uint _id)
	{
		int index;
		if (!indexes.TryGetValue(_id, out index)) {
			return null;
		}
		// With 64 cells per atlas, index 70 is on page 1 (the second atlas).
		int page = index / (columns * rows);
		// An ID past the last supplied atlas gives null.
		if (page < 0 || page >= materials.Count) {
			return null;
		}
		return materials[page];
	}

	/// <summary>ID の画像の左下の UV (なければ 0,0).</summary>
	public Vector2 GetUV(uint _id)
	{
		int index;
		if (!indexes.TryGetValue(_id, out index)) {
			return Vector2.zero;
		}
		int cell = index % (columns * rows);
		int x = cell % columns;
		int y = cell / columns;
		// Rows count from the top while V counts from the bottom. Index 70 on 1024 × 128 gives
		// cell 6, so x = 6, y = 0 and the UV is (0.75, 0.875).
		return new Vector2(x * _contentsWidth * atlasInvWidth, 1f - (y + 1) * _contentsHeight * atlasInvHeight);
	}

	/// <summary>全て捨てます.</summary>
	public void Clear()
	{
		indexes.Clear();
		textures.Clear();
		DestroyMaterials();
	}

	private void DestroyMaterials()
	{
		foreach (Material material in materials) {
			if (material != null) {
				// Only the materials made here are destroyed; the atlas textures are not.
				Destroy(material);
			}
		}
		materials.Clear();
	}
}
