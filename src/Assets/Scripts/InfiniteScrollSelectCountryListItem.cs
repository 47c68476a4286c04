/*
 * Holds one plate in the country list. Awake instantiates menuPrefab as a child and keeps its
 * SelectCountryListItem, and SetData and the frame calls go through that item. A click writes the
 * plate's country and currency codes into ed.userInfo and moves the selection frame to this plate.
 */
using System;
using UnityEngine;

//
// 国選択無限スクロールリストプレート.cs
//
public class InfiniteScrollSelectCountryListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN				= 100.0f;

	Transform m_transform;
	bool	isFrame;

	public	InfiniteScrollSelectCountryList		scrollList;					///<自画面スクリプト
	public	GameObject					menuPrefab;
	public	Menu						menu;						///<現在表示しているプレートのメニュー内容
	
	///プロパティ
	public	SelectCountryListItem	item;

	[Serializable]
	public class Menu
	{
		public int listNo;
		public int menuId;
		public CountryListAsset.CountryAssetData countryData;
		public bool isSetFrame;

		public Menu(int _listNo, int _menuId, CountryListAsset.CountryAssetData _countryData , bool _isSetFrame)
		{
			listNo = _listNo;
			menuId = _menuId;

			countryData = _countryData;
			
			isSetFrame = _isSetFrame;
		}
	}


	public override void Awake()
	{
		base.Awake();
		m_transform = transform;
		// The child is placed at unit scale and the origin so it sits on the plate; item must be
		// set here before SetData is called.
		GameObject go = ((GameObject)UnityEngine.Object.Instantiate(menuPrefab));
		Transform t = go.transform;
		t.parent = m_transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		item = go.GetComponent<SelectCountryListItem>();
	}

	public void Start()
	{
		// The frame starts lit only on the plate whose code matches ed.userInfo.country_code.
		bool _isFrame = item.countryCode == ed.userInfo.country_code;
		item.SetFrame(_isFrame);
	}

	public void SetData(int _menuId, string _countryCode, string _currencyCode, string _countryName, bool _isSetFrame)
	{
		item.SetData(_menuId, _countryCode, _currencyCode, _countryName, _isSetFrame);
	}

	public override void Update()
	{
		base.Update();
		if(!isFrame)
		{
			return;
		}

		// Turns the frame off once the stored country code no longer matches this plate.
		if(ed.userInfo.country_code != item.countryCode)
		{
			isFrame = !isFrame;
			item.SetFrame(isFrame);
		}
	}

//
//	国選択リストクリック処理
//
	public void OnClickSelectCountryList()
	{
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		ed.userInfo.country_code = item.countryCode;
		ed.userInfo.currency_code = item.currencyCode;

		// Clearing every plate first keeps exactly one frame lit.
		scrollList.CountryListSelectFrame();
		item.SetFrame(true);
	}


}
