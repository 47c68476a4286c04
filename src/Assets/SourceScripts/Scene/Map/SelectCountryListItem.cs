/*
 * A list row for choosing a country. SetData stores the row's menu index and its country and
 * currency codes, shows the name and sets the frame. SetFrame toggles only the frame sprite.
 */
using UnityEngine;

public class SelectCountryListItem : LanguageUtil
{
	[HideInInspector]
	public int menuId;

	public UISprite frame;

	public string countryCode;

	public string currencyCode;

	public UILabel countryName;

	public void SetData(int _menuId, string _countryCode, string _currencyCode, string _countryName, bool _isSetFrame)
	{
		menuId = _menuId;
		countryCode = _countryCode;
		currencyCode = _currencyCode;
		countryName.text = _countryName;
		SetFrame(_isSetFrame);
	}

	public void SetFrame(bool isSetFrame)
	{
		frame.enabled = isSetFrame;
	}
}
