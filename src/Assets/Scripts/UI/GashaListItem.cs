/*
 * Fills one gacha list entry from either rare or friend gacha data. It sets the end-date labels
 * and builds a scrolling roll list that holds a banner and one detail panel per listed character.
 * It then adds the draw buttons and sets the panel depth. Each Initialize overload stores only its
 * own data field, so a click handler that reads rData or fData works only after the matching
 * overload has run. The arrow handlers page through the roll list that Initialize created.
 */
using UnityEngine;
using Net;

public class GashaListItem : LanguageUtil
{
	public UILabel timeLabel;
	public UILabel timeFixLabel;
	public UILabel tickerLabel;
	public UILabel titleLabel;

	public Transform bannerParent;
	public Transform gashaBUttonParent;

	public GameObject RareGashaButtonPrefab;
	public GameObject BannerRareGashaBasePrefab;
	public GameObject GashaCharaDetailPrefab;
	public GameObject GashaDetailRollListPrefab;
	public GameObject PageSymbol;

	public GameObject leftArrow;
	public GameObject rightArrow;

	/// <summary>
	/// Created by Initialize; the arrow handlers read its target and max, so they need Initialize
	/// to have run first.
	/// </summary>
	private GashaDetailRollListAdviser rollListAdviser;

	public UISprite upblock;
	public UISprite downblock;
	public Transform GashaWindowParent;
	public GameObject PartitionObject;
	public UIPanel backgroundPanel;

    private Net.GashaRareData rData;
    private Net.GashaFriendData fData;

	public void Initialize(GashaPageManager _gm, Net.GashaRareData _data, int no)
	{
		// Slot index in the roll list: the banner takes slot 0, so the first character panel lands
		// at x = 750, the next at 1500, and so on.
		int i = 0; //charactersbanner index


        rData = _data;
		
		// For a standing event the fixed label is hidden and no date is shown; otherwise the end
		// date is shown as year/month/day hour:minute with a leading space.
		bool e = TimeUtil.IsStandingEvent(rData.ed_date );
		timeFixLabel.enabled = !e;
		timeLabel.text = !e ? rData.ed_date.ToString(" yyyy/MM/dd HH:mm") : string.Empty;
		tickerLabel.text = rData.ticker;
		GameObject go = null;
		Transform t = null;

		go = (GameObject)Object.Instantiate(GashaDetailRollListPrefab);
		t = go.transform;
		t.parent = bannerParent;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;

		rollListAdviser = go.GetComponent<GashaDetailRollListAdviser>();
		rollListAdviser.pageSymbol = PageSymbol;

		rollListAdviser.scroller = GetComponentInParent<UIScrollView>();

		BannerRareGashaBase bgasha = ResourceManager.CreateObject<BannerRareGashaBase>(BannerRareGashaBasePrefab, rollListAdviser.contents);

		bgasha.Initialize(_data.gasha_rare_id);

		i++;
		//キャラバナー初期化
		string[] banners = rData.banner_chara_ids.Split( ',' );
		
		foreach (string s in banners)
		{
			uint result;
			// An ID that does not parse becomes 0 and is still looked up, so it adds a panel only
			// if 0 is a key of ed.units; the friend overload skips such IDs instead.
			if( !uint.TryParse(s, out result) )
				result = 0;
			
			// Example: "12,34" with both IDs known gives panels at x = 750 and 1500; an unknown ID
			// adds no panel and does not advance i, so it leaves no gap.
			if (ed.units.ContainsKey(result))
			{
				go = (GameObject)Object.Instantiate(GashaCharaDetailPrefab);
				t = go.transform;
				t.parent = rollListAdviser.contents;
				t.localScale = Vector3.one;
				
				//ずらしていく
				t.localPosition = new Vector3( 750.0f * i, 0,0);
				GashaCharaDetail gcd = go.GetComponent<GashaCharaDetail>();
				ResourceManager rm = SingleObject<ResourceManager>.instance;
				gcd.Initialize(ed.GetUnit(result), rm.GetCardTrimming(result, TrimmingCardType.Gasha));
				i++;
			}
		}

		titleLabel.text = _data.name;
		GashaButton g_button = null;
		//イベントワンマルチの場合　一回ガシャボタンを出す
		SelectGashaData.GashaType check = (SelectGashaData.GashaType)rData.gasha_rare_type;
		// An EventOneMulti gacha gets a single-draw button priced by once_consume_num;
		// continuity_flag above zero adds a button for continuity_count draws priced by
		// continuity_consume_num. Either, both or neither may be created.
		if( check == SelectGashaData.GashaType.EventOneMulti )
		{
			
			g_button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, gashaBUttonParent	);
			g_button.InitializeRareGasha(_data.gasha_rare_id, 1, _data.bonus_flag, _data.bonus_count, _data.first_free_flag, _data.first_free_count, _data.once_consume_num);
		}
		//連続ガシャボタン	
		if( rData.continuity_flag > 0 )
		{

			g_button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, gashaBUttonParent	);
			g_button.InitializeRareGasha(_data.gasha_rare_id, _data.continuity_count, _data.bonus_flag, _data.bonus_count, _data.first_free_flag, _data.first_free_count, _data.continuity_consume_num);
		}
		// g_button holds only the last button created, so when both exist only the multi-draw one
		// receives the scroll view.
		if( g_button != null )
			g_button.scroller = GetComponentInParent<UIScrollView>();
		
		rollListAdviser.leftArrow = leftArrow;
		rollListAdviser.rightArrow = rightArrow;
		// Runs after every panel has been added to the adviser's contents and the arrows assigned;
		// the adviser starts at index 0 and then has its wrap count set.
		rollListAdviser.Initialize(0);
		rollListAdviser.SetWrapCount();
		// Example: no = 3 sets the background panel depth to 9.
		DepthOffSet( no);
	}
	public void Initialize( GashaPageManager _gm,Net.GashaFriendData _data, int no)
	{
		int i = 0; //charactersbanner index
		
		
		fData = _data;
		
		bool e = TimeUtil.IsStandingEvent(fData.ed_date );
		timeFixLabel.enabled = !e;
		timeLabel.text = !e ? fData.ed_date.ToString(" yyyy/MM/dd HH:mm") : string.Empty;
		tickerLabel.text = fData.ticker;
		GameObject go = null;
		Transform t = null;
		
		go = (GameObject)Object.Instantiate(GashaDetailRollListPrefab);
		t = go.transform;
		t.parent = bannerParent;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
		rollListAdviser = go.GetComponent<GashaDetailRollListAdviser>();
		rollListAdviser.pageSymbol = PageSymbol;
		rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
		
		BannerFriendGashaBase bgasha = ResourceManager.CreateObject<BannerFriendGashaBase>(BannerRareGashaBasePrefab, rollListAdviser.contents);
		
		bgasha.Initialize(_data.gasha_friend_id);
		
		i++;
		//キャラバナー初期化
		string[] banners = fData.banner_chara_ids.Split( ',' );
		
		foreach (string s in banners)
		{
			uint result = 0;
			if( uint.TryParse(s, out result) )
			{
				if (ed.units.ContainsKey(result))
				{
					go = (GameObject)Object.Instantiate(GashaCharaDetailPrefab);
					t = go.transform;
					t.parent = rollListAdviser.contents;
					t.localScale = Vector3.one;
					
					//ずらしていく
					t.localPosition = new Vector3( 750.0f * i, 0,0);
					GashaCharaDetail gcd = go.GetComponent<GashaCharaDetail>();
					ResourceManager rm = SingleObject<ResourceManager>.instance;
					gcd.Initialize(ed.GetUnit(result), rm.GetCardTrimming(result, TrimmingCardType.Gasha));
					i++;
				}
			}
		}
		
		titleLabel.text = _data.name;
		GashaButton g_button = null;
		//友情の場合
		
		g_button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, gashaBUttonParent	);
		// Friend gachas always get two buttons, for 1 and 10 draws, priced from the per-draw
		// friend point cost; a cost of 200 gives 200 and 2000.
		g_button.InitializeFriendGasha(_data.gasha_friend_id, 1, 0, 0, (uint)ed.playerParamInfo.friendPointPerGacha);
		g_button.scroller = GetComponentInParent<UIScrollView>();
		g_button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, gashaBUttonParent	);
		g_button.InitializeFriendGasha(_data.gasha_friend_id, 10, 0, 0, (uint)(10 * ed.playerParamInfo.friendPointPerGacha));
		g_button.scroller = GetComponentInParent<UIScrollView>();
		
		rollListAdviser.leftArrow = leftArrow;
		rollListAdviser.rightArrow = rightArrow;
		rollListAdviser.Initialize(0);
		rollListAdviser.SetWrapCount();
		DepthOffSet( no);
	}


	private void DepthOffSet(int offset)
	{
		backgroundPanel.depth = offset+6;
	}

	public void CreatePartition()
	{
		UISprite s = ResourceManager.CreateObject<UISprite>(PartitionObject, GashaWindowParent, new Vector3(-400,  665), Vector3.one);
		s.depth = 120;
	}


	//友情ガシャ
	public void OnClickFriendGasha()
	{
		// Reads fData, so it works only after the friend Initialize overload. The selection
		// records the friend gacha ID, its single-draw cost and the player's current friend points
		// before um.OnClickFriendGasha is called.
		ed.selectGashaData = new SelectGashaData(SelectGashaData.GashaType.Friend, (uint)fData.gasha_friend_id, (uint)fData.once_consume_num, (uint)ed.getFriendPoint);
		um.OnClickFriendGasha();
	}


	//ガシャ詳細
	public void OnClickFriendGashaDetail()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		cm.OpenFriendGashaDetailWebview(fData.gasha_friend_id );
	}


	//レアガシャ
	public void OnClickRareGashaDetail()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		// Reads rData, so it works only after the rare Initialize overload.
		cm.OpenRareGashaDetailWebview(rData.gasha_rare_id );
	}

	//横移動
	public void OnClickLeftArrow()
	{
		int now = rollListAdviser.target;
		now--;
		// Stops at the first item instead of wrapping.
		if( now <0 )
			return;
		
		rollListAdviser.SetCenterChild(now);
	}
	
	public void OnClickRightArrow()
	{
		int now = rollListAdviser.target;
		now++;
		// max is an exclusive bound, so index max - 1 is the last item that can be centred.
		if( now >= rollListAdviser.max )
			return;
		
		rollListAdviser.SetCenterChild(now);
	}
}
