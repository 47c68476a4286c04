/*
 * Shows a character's attribute sprite. A change runs IconChange to pick the next attribute, then
 * IconUpdate over t, then IconEnd to commit it. Halfway through, the sprite swaps while the x
 * scale passes through zero, which looks like a flip.
 */
using UnityEngine;

/// <summary>
/// バトルのキャラ枠の属性アイコン
/// バディ交代では裏返るように次の属性へ切り替わる
/// </summary>
public class BattleAttributeIcon : MonoBehaviour
{
	[SerializeField] UISprite icon;

	int attr;
	int nextAttr;

	private Transform _cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	/// <summary>
	/// 属性を表示する (0 は非表示)
	/// </summary>
	public void Init(int attr)
	{
		// Both are set equal, so IconUpdate without IconChange shows no change.
		this.attr = nextAttr = attr;
		SetIcon(attr);
		cachedTransform.localScale = Vector3.one;
	}

	/// <summary>
	/// 次に切り替える属性
	/// </summary>
	public void IconChange(int attr)
	{
		nextAttr = attr;
	}

	/// <summary>
	/// 切り替えの途中 (t: 0～1、半分で裏返る)
	/// </summary>
	public void IconUpdate(float t)
	{
		t = Mathf.Clamp01(t);
		SetIcon(t < 0.5f ? attr : nextAttr);
		// The x scale goes 1 at t = 0, 0.5 at 0.25, 0 at 0.5 and back to 1 at 1.
		cachedTransform.localScale = new Vector3(Mathf.Abs(1f - t * 2f), 1f, 1f);
	}

	public void IconEnd()
	{
		Init(nextAttr);
	}

	void SetIcon(int attr)
	{
		if (!icon)
		{
			return;
		}
		// Attribute 0, or one missing from the name list, hides the sprite.
		bool view = GameConfig.mainAttrIconLargeNameList.ContainsKey(attr) && attr != 0;
		icon.enabled = view;
		if (view)
		{
			icon.spriteName = GameConfig.mainAttrIconLargeNameList[attr];
		}
	}
}
