/*
 * Display part of a help row: it stores the id and shows the given title.
 */
using UnityEngine;

public class OtherHelpListItem : LanguageUtil
{
	[HideInInspector] public int menuId;

	public UILabel label;

	public void SetData(int _menuId, string _title){
		menuId = _menuId;
		label.text = _title;
	}
}
