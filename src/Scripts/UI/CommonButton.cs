/*
 * Button prefab body that records its base sprite's size, then attaches a CommonButtonSetting of
 * type orange with both overrides forced and styles it at once through Setup. OnClick runs the
 * assigned callback, if any.
 */
using UnityEngine;

public class CommonButton : MonoBehaviour 
{
	public UISprite baseBg;
	public UISprite pattern;
	public UISprite shadow;
	public UISprite frame;
	public UISprite lightFrame;
	public UILabel label;
	public System.Action callback;

	public int originalWidth{get;private set;}
	public int originalHeight{get;private set;}

	public CommonButtonSetting setting;

	public void Init()
	{
		// 現在のサイズを保存しておく
		originalWidth = baseBg.width;
		originalHeight = baseBg.height;

		// CommonButtonSettingにInitを任す
		setting = baseBg.gameObject.AddComponent<CommonButtonSetting>();
		// With this reference already set, Setup reuses this prefab's layers instead of
		// instantiating another CommonButton.
		setting.buttonPrefabBody = this;
		setting.buttonType = CommonButtonSetting.ButtonType.orange;
		setting.forceOverride = true;
		setting.forceOverrideLabel = true;
		setting.Setup ();
	}

	public void OnClick()
	{
		if(callback != null)
		{
			callback();
		}
	}
}
