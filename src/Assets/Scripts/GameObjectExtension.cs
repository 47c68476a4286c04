/*
 * Extension helpers for Unity objects and vectors: create a prefab under a parent using the
 * parent's layer, match a transform to another, destroy or relayer a hierarchy, and build vectors
 * with one component flipped or replaced. The vector helpers return new values and leave their
 * input unchanged.
 */
using UnityEngine;

/// <summary>
/// GameObject / Transform / Vector の拡張.
/// </summary>
public static class GameObjectExtension
{
	/// <summary>プレハブを _parent の子に作り、ローカルの位置・回転・拡大を初期値にして、T のコンポーネントを返します.</summary>
	public static T Instantiate<T>(this GameObject _prefab, Transform _parent) where T : Component
	{
		GameObject obj = Object.Instantiate(_prefab);
		if (obj == null) {
			return null;
		}
		GameBattle.GameUtility.SetTransIdentity(obj.transform, _parent);
		if (_parent != null) {
			// Only the new root takes the parent's layer; its children keep their prefab layers,
			// unlike SetLayerRecursively.
			obj.layer = _parent.gameObject.layer;
		}
		return obj.GetComponent<T>();
	}

	/// <summary>親は変えずに _target と同じ位置・回転・大きさにします (GameBattle.GameUtility.SetTransFakeIdentity の拡張メソッド版).</summary>
	public static void SetTransFakeIdentity(this Transform _trans, Transform _target)
	{
		GameBattle.GameUtility.SetTransFakeIdentity(_trans, _target);
	}

	/// <summary>子を全て破棄します.</summary>
	public static void DestroyChildren(this Transform _trans)
	{
		// Counts down from the last child; Object.Destroy takes effect at the end of the frame, so
		// childCount does not change inside the loop.
		for (int i = _trans.childCount - 1; i >= 0; i--) {
			Object.Destroy(_trans.GetChild(i).gameObject);
		}
	}

	/// <summary>自分と子孫全てのレイヤーを変えます.</summary>
	public static void SetLayerRecursively(this GameObject _obj, int _layer)
	{
		_obj.layer = _layer;
		foreach (Transform child in _obj.transform) {
			child.gameObject.SetLayerRecursively(_layer);
		}
	}

	/// <summary>上下を反転した座標 (画面の左下原点と UI の左上原点の変換).</summary>
	public static Vector2 FlipY(this Vector2 _v)
	{
		return new Vector2(_v.x, -_v.y);
	}

	/// <summary>上下を反転した座標.</summary>
	public static Vector3 FlipY(this Vector3 _v)
	{
		return new Vector3(_v.x, -_v.y, _v.z);
	}

	/// <summary>x だけを変えた座標.</summary>
	public static Vector3 SetX(this Vector3 _v, float _x)
	{
		return new Vector3(_x, _v.y, _v.z);
	}

	/// <summary>y だけを変えた座標.</summary>
	public static Vector3 SetY(this Vector3 _v, float _y)
	{
		return new Vector3(_v.x, _y, _v.z);
	}
}
