using UnityEngine;

/// <summary>
/// 仮想解像度 (画面サイズに依らない UI の座標) への変換.
/// </summary>
public interface IVirtualResolution
{
	/// <summary>ワールド座標を仮想解像度の座標 (左上原点、上向きが正) にします.</summary>
	Vector2 TransformToVirtual(Vector3 _worldPosition);
}

/// <summary>
/// カメラにつける仮想解像度. 画面の座標・ワールド座標を仮想解像度の座標にする.
/// 仮想解像度の座標は左上原点で上向きが正 (画面内の y は -virtualHeight 〜 0). FlipY すると左上原点・下向きの座標になる.
/// UI のカメラは正射影で、ワールドの縦 2 が画面の縦いっぱい (NGUI の UIRoot と同じ).
/// </summary>
public class VirtualResolution : MonoBehaviour, IVirtualResolution
{
	public float virtualWidth = SystemConfig.BASE_SCREEN_WIDTH;
	public float virtualHeight = SystemConfig.BASE_SCREEN_HEIGHT;

	/// <summary>仮想解像度の画面の半分の大きさ.</summary>
	public Vector2 virtualHalfScreen {
		get { return new Vector2(virtualWidth * 0.5f, virtualHeight * 0.5f); }
	}

	/// <summary>画面の座標 (マウス・タッチ位置) を仮想解像度の座標にします.</summary>
	public Vector2 GetMousePosition(Vector3 _screenPosition)
	{
		float screenWidth = Mathf.Max(1, Screen.width);
		float screenHeight = Mathf.Max(1, Screen.height);
		return new Vector2((_screenPosition.x - screenWidth * 0.5f) * virtualHeight / screenHeight + virtualWidth * 0.5f, _screenPosition.y * virtualHeight / screenHeight - virtualHeight);
	}

	/// <summary>ワールド座標を仮想解像度の座標にします.</summary>
	public Vector2 TransformToVirtual(Vector3 _worldPosition)
	{
		float unit = virtualHeight * 0.5f;
		return new Vector2(_worldPosition.x * unit + virtualWidth * 0.5f, _worldPosition.y * unit - virtualHeight * 0.5f);
	}

	/// <summary>縦を合わせたときに、実際の画面の横幅が仮想解像度の横幅の何倍あるか.</summary>
	public float GetUniversalWidthRate()
	{
		float screenHeight = Mathf.Max(1, Screen.height);
		return Screen.width * (virtualHeight / screenHeight) / virtualWidth;
	}
}
