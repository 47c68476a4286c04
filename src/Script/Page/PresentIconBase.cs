/*
 * Drives one reward icon. EditItemData and EditJewelPurchaseItem pick the sprite and count text,
 * then SetFrame styles the frame from ed.presentIconType. SetActive tints icon, label and frame
 * white or grey and stores the state, so later SetFrame calls keep the tint. A black-frame setting
 * keeps the frame black in every case.
 */
using UnityEngine;

/// <summary>
/// プレゼント (キャラ以外の報酬) のアイコン. 種類ごとのアイコン画像と個数を出す.
/// 枠は ExternalData.presentIconType (通常/黒枠/枠なし) に従う.
/// </summary>
public class PresentIconBase : LanguageUtil
{
	public UISprite iconSprite;
	public UISprite frameSprite;
	public UILabel numLabel;

	// 石購入アイコンの画像名 (商品の並び順で番号がつく).
	private const string JEWEL_PURCHASE_ICON_FORMAT = "item_jewel_icon_{0:D2}";
	// 使えない時の色.
	private static readonly Color grayOutColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	private bool _isActive = true;

	private GameObject _cachedGameObject = null;
	public GameObject cachedGameObject
	{
		get
		{
			// Unity's bool test re-fetches gameObject when the cache is null or destroyed.
			if (!_cachedGameObject) {_cachedGameObject = gameObject;}
			return _cachedGameObject;
		}
	}

	/// <summary>アイテムの種類と個数を表示します (個数 0 は個数なし).</summary>
	public void EditItemData(GameConfig.PresentItemType _type, uint _num = 0)
	{
		string iconName;
		if (!GameConfig.presentItemIconNameList.TryGetValue(_type, out iconName)) {
			// An unknown type gives an empty name, which SetIcon turns into a hidden sprite.
			iconName = string.Empty;
		}
		SetIcon(iconName);
		if (numLabel != null) {
			// A count of 3 shows as ×3; a count of 0 clears the text.
			numLabel.text = (_num > 0) ? "×" + _num.ToString() : string.Empty;
		}
		SetFrame();
	}

	/// <summary>石購入の商品アイコンを表示します.</summary>
	public void EditJewelPurchaseItem(uint _iconType)
	{
		// Zero-padded to two digits: icon type 7 gives item_jewel_icon_07, and 12 gives
		// item_jewel_icon_12.
		SetIcon(string.Format(JEWEL_PURCHASE_ICON_FORMAT, _iconType));
		if (numLabel != null) {
			numLabel.text = string.Empty;
		}
		SetFrame();
	}

	/// <summary>使える(true)/使えない(false, グレー)の見た目にします.</summary>
	public void SetActive(bool _active)
	{
		_isActive = _active;
		Color color = _active ? Color.white : grayOutColor;
		if (iconSprite != null) {
			iconSprite.color = color;
		}
		if (frameSprite != null) {
			frameSprite.color = (ed.presentIconType == ExternalData.PresentIconType.Black_Frame) ? Color.black : color;
		}
		if (numLabel != null) {
			numLabel.color = color;
		}
	}

	private void SetIcon(string _spriteName)
	{
		if (iconSprite == null) {
			return;
		}
		iconSprite.spriteName = _spriteName;
		iconSprite.enabled = !string.IsNullOrEmpty(_spriteName);
	}

	private void SetFrame()
	{
		if (frameSprite == null) {
			return;
		}
		ExternalData.PresentIconType frameType = ed.presentIconType;
		frameSprite.enabled = (frameType != ExternalData.PresentIconType.NoFrame);
		// Uses the stored _isActive, so an icon greyed by SetActive stays grey after its contents
		// are edited again.
		frameSprite.color = (frameType == ExternalData.PresentIconType.Black_Frame) ? Color.black : (_isActive ? Color.white : grayOutColor);
	}
}
