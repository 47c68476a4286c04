/*
 * Displays one row of the present list: title, elapsed-time text and an icon. Awake builds a unit
 * icon and an item icon once under their anchors. SetState hides both, then shows the one that
 * matches the present's type.
 */
using Net;
using UnityEngine;

public class PresentItem : LanguageUtil
{
	public UILabel presentName;

	public UILabel presentDateTimeValue;

	public UILabel presentDateTimeUnitValue;

	public GameObject UnitIconAnchor;

	public GameObject PresentItemIconAnchor;

	public GameObject unitIconPrefab;

	public GameObject unitIconTexturePrefab;

	private UnitIconBase unitIconBase;

	public GameObject presentItemIconPrefab;

	private PresentIconBase presentItemIconBase;

	public void Awake()
	{
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, UnitIconAnchor.transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, PresentItemIconAnchor.transform);
	}

	public void SetState(BoxData _boxData)
	{
		DisableItemIcon();
		presentName.text = _boxData.message_title;
		string lastTimeText = ed.GetLastTimeText(_boxData.in_date);
		// The time text is left blank whenever the text from GetLastTimeText contains "-".
		presentDateTimeValue.text = ((lastTimeText.IndexOf("-") >= 0) ? string.Empty : lastTimeText);
		// Type 1 shows the unit icon. Other types show the item icon with the item count; the
		// confirm dialog's icon call passes no count.
		if (_boxData.type == 1)
		{
			UnitIconAnchor.SetActive(true);
			unitIconBase.EditUnitData(true, true, false, _boxData, false, false);
		}
		else
		{
			PresentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData((GameConfig.PresentItemType)_boxData.type, _boxData.num);
		}
	}

	private void DisableItemIcon()
	{
		UnitIconAnchor.SetActive(false);
		PresentItemIconAnchor.SetActive(false);
	}
}
