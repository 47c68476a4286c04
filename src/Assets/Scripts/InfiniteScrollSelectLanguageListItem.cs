/*
 * Holds one plate in the language list. Awake instantiates menuPrefab as a child and keeps its
 * SelectLanguageListItem, and SetData and the frame calls go through that item. The nested Menu
 * turns a dictionary entry into a language enum and a display name. A click clears every frame in
 * the list, records the choice on scrollList.selectLanguage and lights this plate's frame.
 */
using System;
using UnityEngine;


//
// 言語選択無限スクロールリストのアイテム.cs
//
public class InfiniteScrollSelectLanguageListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN				= 100.0f;

	Transform m_transform;

	public	InfiniteScrollSelectLanguageList	scrollList;					///<自画面スクリプト
	public	GameObject					menuPrefab;
	public	Menu						menu;						///<現在表示しているプレートのメニュー内容
	
	///プロパティ
	public	SelectLanguageListItem	item;


	[Serializable]
	public class Menu
	{
		public int listNo;
		public int menuId;
		public UILabel.Language language;
		public string name;
		public bool isSetFrame;

		public Menu(int _listNo, int _menuId, LanguageListAsset.LanguageAssetData _languageData, bool _isSetFrame)
		{
			listNo = _listNo;
			menuId = _menuId;
			// Enum.Parse throws an ArgumentException if code isn't a UILabel.Language name, so
			// every entry's code must match one.
			language = (UILabel.Language)System.Enum.Parse(typeof(UILabel.Language), _languageData.code);
			name = _languageData.english;
			// The English name is the fallback; a stored entry for this language replaces it.
			if(SingleObject<ExternalData>.instance.IsExsistLanguageData(_languageData.language))
			{
				name = SingleObject<ExternalData>.instance.GetLanguageData(_languageData.language);
			}
			isSetFrame = _isSetFrame;
		}
	}


	public override void Awake()
	{
		base.Awake();
		m_transform = transform;
		// The child is placed at unit scale and the origin; item must exist before SetData is
		// called.
		GameObject go = ((GameObject)UnityEngine.Object.Instantiate(menuPrefab));
		Transform t = go.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		item = go.GetComponent<SelectLanguageListItem>();
	}

	public void Start()
	{
		// Both sides are compared as ints; on a match the plate also writes its language into
		// ed.userInfo.language.
		bool _isFrame = (int)item.language == (int)ed.language;
		if(_isFrame)
		{
			// 翻訳データ等に使う
			ed.userInfo.language = (int)item.language;
		}
		item.SetFrame(_isFrame);
	}

	public void SetData(int _menuId, UILabel.Language _language, string _name, bool _isSetFrame)
	{
		item.SetData(_menuId, _language, _name, _isSetFrame);
	}

	public override void Update()
	{
		base.Update();
	}

//
//	言語選択リストクリック処理
//
	public void OnClickSelectLanguageList()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		scrollList.SetListSelectFrame();
		// The choice goes only to the list's selectLanguage, not into ed.userInfo.
		scrollList.selectLanguage = (int)item.language;
		item.SetFrame(true);
	}
}
