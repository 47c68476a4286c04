/*
 * Declares only the Rarity enum; Count, last, equals the four entries before it.
 */
using UnityEngine;

public class DropGem : MonoBehaviour {

	/// <summary>
	/// クエスト成功時に出すアニメーション用
	/// </summary>
	public enum Rarity
	{
		None,
		Normal,
		Rare,
		Event,

		Count,
	}
}
