/*
 * Fills the navigator panel with a character texture and message taken from ed, building a
 * material from that texture and sizing the image to 250 by 400.
 */
using UnityEngine;

public class PvPNaviMessage : LanguageUtil
{
	public UITexture naviChara;
	public UILabel naviMessage;
	
	public void Initialize ()
	{
		// 前のテクスチャ解除処理挿入
		ClearTextrue ();
		// ナビキャラ取得
		string pvp_chara_message = ed.GetPvPNaviCharaMessage ();
		Texture2D texture = ed.GetPvPNaviCharaTexture ();
		naviChara.mainTexture = texture;
		naviChara.material = ResourceManager.CreateMaterial (texture);
		naviChara.width = 250;
		naviChara.height = 400;
		naviMessage.text = pvp_chara_message;
	}
	/// <summary>
	/// Clears the texture and material references before a new texture is assigned.
	/// </summary>
	public void ClearTextrue ()
	{
		naviChara.mainTexture = null;
		naviChara.material = null;
	}
}
