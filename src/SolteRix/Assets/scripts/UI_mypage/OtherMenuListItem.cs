/*
 * Display part of a menu row: menuId indexes GameConfig's name-key and icon lists, and ed resolves
 * the name key into display text.
 */
using UnityEngine;

public class OtherMenuListItem : LanguageUtil
{
	[HideInInspector] public int menuId;

	public UILabel name;
	public UISprite icon;

	public void SetData(int _menuId){
		menuId = _menuId;
		name.text = ed.GetLanguageData (GameConfig.releaseOtherMenuList [_menuId]);
		icon.spriteName = GameConfig.releaseOtherMenuIconList [_menuId];
	}
}
