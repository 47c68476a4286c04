/*
 * A list row for choosing a server. SetData stores the menu index, shows the title and toggles the
 * frame sprite.
 */
using UnityEngine;

public class SelectServerListItem : LanguageUtil
{
	[HideInInspector]
	public int menuId;

	public UILabel label;

	public UISprite frame;

	public void SetData(int _menuId, string _title, bool _isSetFrame)
	{
		menuId = _menuId;
		label.text = _title;
		SetFrame(_isSetFrame);
	}

	public void SetFrame(bool isSetFrame)
	{
		frame.enabled = isSetFrame;
	}
}
