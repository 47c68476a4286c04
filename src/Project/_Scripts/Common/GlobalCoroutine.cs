/*
 * Go creates one persistent host object on first use, or again if it was destroyed, and starts
 * every routine on it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// MonoBehaviour を持たない所からコルーチンを動かすための、シーンをまたいで残るオブジェクト.
/// </summary>
public class GlobalCoroutine : MonoBehaviour
{
	private static GlobalCoroutine runner;

	/// <summary>コルーチンを開始します.</summary>
	public static Coroutine Go(IEnumerator _routine)
	{
		if (runner == null) {
			GameObject go = new GameObject("GlobalCoroutine");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<GlobalCoroutine>();
		}
		return runner.StartCoroutine(_routine);
	}
}
