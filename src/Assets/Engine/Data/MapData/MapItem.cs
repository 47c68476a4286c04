/*
 * Unity component for one pickup on the map, holding its sprite, category, item kind, positions,
 * state, frame counters and value. sortDeltaY adds riseY to baseLine, so with the default baseLine
 * of -20 and a rise of 8 it gives -12.
 */
using UnityEngine;

public class MapItem : MonoBehaviour
{
	public UISprite itemSprite;

	public float riseY;
	public MainType mainType;
	public Type type;
	public Vector2 mapPosition;
	public Vector2 mapStartPosition;
	public Stat stat;
	public int statFrame;
	public int effectFrame;
	public int vibrationFrame; // 取得時の振動のフレーム数

	public Item item;
	public int itemValue;
	public float baseLine = -20;
	public float radius = 20f;

	public enum MainType
	{
		Coin, // マップアイテムの中でもコインは特殊なアイテム
		HealHp,
		HealChakra,
	}

	public enum Type
	{
		Normal,
		Rare, // 中レア
		SRare, // 大レア
		Count,
	}

	public enum Stat
	{
		Idle,
		Appear,
		Open,
		Disappear,
	}

	public enum Item
	{
		Coin,
		SelfHealRate,
		AllHealRate,
		SelfHealAdd,
		AllHealAdd,
		Count,
	}

	public float sortDeltaY
	{
		get
		{
			return baseLine + riseY;
		}
	}
}
