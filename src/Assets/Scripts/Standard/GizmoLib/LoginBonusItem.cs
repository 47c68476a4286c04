using System.Collections;
using System.Collections.Generic;
using Net;
using UnityEngine;

/// <summary>
/// ログインボーナスの1日分 (日数・もらえるアイテム・スタンプ)
/// </summary>
public class LoginBonusItem : MonoBehaviour
{
	public UILabel dayLabel;
	public UILabel itemName;
	public UILabel itemNum;
	public UISprite stamp;
	/// <summary>
	/// 今日のスタンプを押した時に出すエフェクト
	/// </summary>
	public GameObject stampEffectPrefab;

	/// <summary>
	/// スタンプ演出の時間
	/// </summary>
	public float stampTime = 0.3f;

	/// <summary>
	/// 演出で作ったオブジェクト (ページを閉じる時に消す)
	/// </summary>
	public List<GameObject> animationObjects = new List<GameObject>();

	/// <summary>
	/// 今日の分か (スタンプ演出をする)
	/// </summary>
	public bool isToday { get; private set; }

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <param name="_isToday">今日の分</param>
	/// <param name="_stamp">受け取り済み</param>
	/// <param name="_loginCount">日数</param>
	/// <param name="_itemPackage">もらえるアイテム (ItemPackageData の配列の JSON)</param>
	public void Initialize(bool _isToday, bool _stamp, ushort _loginCount, string _itemPackage)
	{
		isToday = _isToday;
		SetText(dayLabel, _loginCount.ToString());

		BoxData box = GetFirstItem(_itemPackage);
		if (box == null)
		{
			SetText(itemName, string.Empty);
			SetText(itemNum, string.Empty);
		}
		else if (box.type == (uint)GameConfig.PresentItemType.Charactor)
		{
			SetText(itemName, ed.GetUnitNameLanguageData(box.chara_id));
			SetText(itemNum, "Lv." + box.chara_level);
		}
		else
		{
			SetText(itemName, ed.GetItemLanguage(box.type));
			SetText(itemNum, "x" + box.num);
		}

		// 今日の分はスタンプ演出で押す
		if (stamp)
		{
			stamp.enabled = _stamp && !_isToday;
		}
	}

	/// <summary>
	/// 今日のスタンプを押す演出
	/// </summary>
	public IEnumerator StampAnimation()
	{
		if (!stamp)
		{
			yield break;
		}
		stamp.enabled = true;
		Transform trans = stamp.cachedTransform;
		float t = 0f;
		while (t < stampTime)
		{
			float rate = stampTime <= 0f ? 1f : t / stampTime;
			// Scale goes from 2 down to 1 while alpha goes from 0 to 1. For example, with
			// stampTime 0.3 at t 0.15, rate is 0.5, so scale is 1.5 and alpha 0.5.
			trans.localScale = Vector3.one * Mathf.Lerp(2f, 1f, rate);
			stamp.alpha = rate;
			t += Time.deltaTime;
			yield return null;
		}
		// The last frame can stop short of rate 1, so the end state is set here.
		trans.localScale = Vector3.one;
		stamp.alpha = 1f;
		if (stampEffectPrefab)
		{
			// The effect is made under the stamp's parent, at the stamp's position, and kept in
			// animationObjects so the page can remove it on close.
			GameObject effect = Instantiate(stampEffectPrefab, trans.parent);
			effect.transform.localPosition = trans.localPosition;
			animationObjects.Add(effect);
		}
	}

	/// <summary>
	/// Only the first BoxData of the first package that yields one is shown. Null or empty text, a
	/// failed parse, or packages with no boxes give null, and that blanks both labels.
	/// </summary>
	static BoxData GetFirstItem(string _itemPackage)
	{
		if (string.IsNullOrEmpty(_itemPackage))
		{
			return null;
		}
		ItemPackageData[] packages = StringUtil.Deserialize<ItemPackageData[]>(_itemPackage, true);
		if (packages == null)
		{
			return null;
		}
		foreach (ItemPackageData package in packages)
		{
			foreach (BoxData box in BoxData.GetConvertItemPackageDataToBoxData(package))
			{
				return box;
			}
		}
		return null;
	}

	static void SetText(UILabel label, string text)
	{
		if (label)
		{
			label.text = text;
		}
	}
}
