/*
 * Describes one environment effect on a map: position, size, scale, texture offsets, edge margins,
 * tint color, blend mode and optional movement. Static arrays supply editor labels for Layer and
 * Blend and a shader name for each Blend, and Clone returns a shallow copy.
 */
using UnityEngine;

[System.Serializable]
public class EnvEff
{
	public int x;
	public int y;
	public int mapObjId;
	public int layer;
	public int w;
	public int h;
	public int scale;
	public int vu;
	public int vv;
	public int left;
	public int right;
	public int top;
	public int bottom;
	public Color32 color;
	public int blend;
	public bool isMove;
	public int mx;
	public int my;
	public int mtx;
	public int mty;

	public enum Layer
	{
		Back,
		Floor,
		Front,
		Count,
	}
	static string[] layerNames = new string[]
	{
		"背面",
		"床面",
		"前面",
	};
	public static string[] GetLayerNames()
	{
		return layerNames;
	}

	public enum Blend
	{
		Mix,
		Add,
		Sub,
	}

	public static string[] GetBlendNames()
	{
		return blendNames;
	}
	static string[] blendNames = new string[]
	{
		"混合",
		"加算",
		"減算",
	};
	public static string[] GetBlendShaderNames()
	{
		return blendShaderNames;
	}
	/// <summary>
	/// Indexed by Blend value, so the entry order must match Mix, Add, Sub.
	/// </summary>
	static string[] blendShaderNames = new string[]
	{
		"UnlitPMA/Transparent Colored",
		"Unlit/Additive Vertex Colored",
		"Unlit/Subtraction Vertex Colored",
	};

	public EnvEff Clone()
	{
		EnvEff obj = (EnvEff)MemberwiseClone();
		return obj;
	}
}
