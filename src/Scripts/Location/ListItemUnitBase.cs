/*
 * Drives one slot of a formation list: CreateUnitIcon builds the unit icon and its texture child
 * on the first call and afterwards only updates the slot number, while ResetState blanks the
 * parameter labels so the slot can be filled again.
 */
using UnityEngine;

/// <summary>
/// 編成画面 (ロケーション・アリーナ) のリストの1枠. ユニットアイコンとパラメータ (HP・攻撃・射程・コスト・武勲) を出す.
/// </summary>
public class ListItemUnitBase : LanguageUtil
{
	/// <summary>配置場所の番号 (奇数は前衛、5 はフレンド枠).</summary>
	public int locaionId;

	public GameObject unitIconAnchor;
	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;

	/// <summary>パラメータ表示の親.</summary>
	public GameObject ParamterParent;
	/// <summary>スキル説明などパラメータ以外の表示の親.</summary>
	public GameObject OtherParent;
	public UISprite DetailBg;

	public UILabel HpValue;
	public UILabel AttackValue;
	public UILabel ReachValue;
	public UILabel CostValue;
	public UILabel LuckValue;

	/// <summary>
	/// Built lazily by CreateUnitIcon and kept for the life of the slot, so repeated calls reuse
	/// the same icon.
	/// </summary>
	protected UnitIconBase unitIconBase;
	protected int index = 0;

	/// <summary>ユニットアイコンを (なければ) 作り、番号を入れます.</summary>
	public void CreateUnitIcon(int _index)
	{
		index = _index;
		if (unitIconBase == null) {
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitIconAnchor.transform);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		}
		unitIconBase.index = _index;
	}

	/// <summary>パラメータの表示を空にします.</summary>
	public virtual void ResetState()
	{
		SetLabel(HpValue);
		SetLabel(AttackValue);
		SetLabel(ReachValue);
		SetLabel(CostValue);
		SetLabel(LuckValue);
	}

	private static void SetLabel(UILabel _label)
	{
		// Missing labels are skipped, so a slot layout without some of the parameters still
		// resets.
		if (_label != null) {
			_label.text = string.Empty;
		}
	}
}
