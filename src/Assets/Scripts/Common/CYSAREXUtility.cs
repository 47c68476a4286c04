/*
 * Shared helpers. ClearDictionary empties a nested dictionary in place, or creates it through ref
 * when null. SetParentIdentity puts a child under a parent with an identity local transform and
 * the parent's layer. DebugUtility passes messages to Unity's error log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYSAREX
{
	/// <summary>
	/// 共通の便利メソッド
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// 入れ子の辞書を中身ごと空にする (無ければ作る)
		/// </summary>
		public static void ClearDictionary<TKey, TSubKey, TValue>(ref Dictionary<TKey, Dictionary<TSubKey, TValue>> dictionary)
		{
			if (dictionary == null)
			{
				dictionary = new Dictionary<TKey, Dictionary<TSubKey, TValue>>();
				return;
			}
			foreach (Dictionary<TSubKey, TValue> sub in dictionary.Values)
			{
				if (sub != null)
				{
					// Inner dictionaries are cleared as well, so other references to them also see
					// them empty.
					sub.Clear();
				}
			}
			dictionary.Clear();
		}

		/// <summary>
		/// 子を親の下に付けて、親の原点に重ねる
		/// </summary>
		public static void SetParentIdentity(GameObject parent, GameObject child)
		{
			if (parent == null || child == null)
			{
				return;
			}
			Transform trans = child.transform;
			// Setting parent keeps the world position, so the local values are reset just after.
			trans.parent = parent.transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			// Only the child object's own layer is changed, not its children's.
			child.layer = parent.layer;
		}
	}

	/// <summary>
	/// デバッグ出力
	/// </summary>
	public static class DebugUtility
	{
		public static void LogError(object message)
		{
			Debug.LogError(message);
		}
	}
}
