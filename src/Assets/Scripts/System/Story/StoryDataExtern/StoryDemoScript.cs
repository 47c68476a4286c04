/*
 * Serializable record of one story element's starting state: its component type, visibility,
 * rotation, depth, alpha, 2D transform values, colour, sound cues and animation curves.
 */
using System.Collections.Generic;

[System.Serializable]
public class StoryDemoScript
{
	public string			type;							// 使用するコンポーネントのタイプ
	public bool				active;							// 起動時に描画するか
	public float			rotation;						// 全体の回転
	public float			depth;							// 描画優先度
	public float			alpha;							// 透明度
	public float[]			position = new float[2];		// 座標
	public float[]			scale = new float[2];			// 大きさ
	public float[]			size = new float[2];			// サイズ
	/// <summary>
	/// This holds three colour channels; transparency is kept separately in alpha.
	/// </summary>
	public float[]			color = new float[3];			// 色
	public List<StoryAudioParam>	audio = new List<StoryAudioParam>();	// サウンドファイル情報
	public List<StoryDataCurve> anime = new List<StoryDataCurve>();			// アニメーションカーブ情報
}
