/*
 * Builds and drives the gacha scene: a scrolling list of gacha entries plus one confirmation page
 * per gacha kind. Start waits for common scene setup, registers the five pages, fills the roll
 * list from the start-up gacha tables in a fixed kind order, and then fades in to the page chosen
 * from the transit parameter. A chosen gacha travels as a SelectGashaData in ed.selectGashaData:
 * the Open*Confirm methods reload this scene in a confirm mode, and that page's Start copies the
 * data into its labels. OnClickGashaStart and OnClickFriendGashaStart then send the request and
 * move to the result scene only on an OK status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net;
using M4u;

/// <summary>
/// Describes the gacha the player picked: its kind, id, number of draws, body text, the cost of the
/// draw (used) and the currency the player holds (total). Confirm pages compare total against used
/// to decide whether the draw can go ahead.
/// </summary>
public class SelectGashaData
{
	public enum GashaType
	{
		Friend,
		Rare,
		Event,
		Tutorial,
		EventOneMulti
	}

	public GashaType gasha_type;
	public uint gasha_id;
	public uint play_count;
	public string body;
	public uint used;
	public uint total;
		
	/// <summary>
	/// Full form, used when the caller already knows the draw count and body text.
	/// </summary>
	public SelectGashaData(GashaType _gasha_type
	                       , uint _gasha_id
	                       , uint _play_count
	                       , string _body
	                       , uint _used
	                       , uint _total)
	{
		gasha_type = _gasha_type;
		gasha_id = _gasha_id;
		play_count = _play_count;
		body = _body;
		used = _used;
		total = _total;
	}
	
	/// <summary>
	/// Short form for a single draw: play_count is set to 1 and body to string.Empty, so a body
	/// label filled from it shows nothing.
	/// </summary>
	public SelectGashaData(GashaType _gasha_type
	                       , uint _gasha_id
	                       , uint _used
	                       , uint _total)
	{
		gasha_type = _gasha_type;
		gasha_id = _gasha_id;
		total = _total;
		used = _used;
		play_count = 1;
		body = string.Empty;
	}

	/// <summary>
	/// Turns a per-draw cost into the cost of the whole batch, so used must hold the single-draw
	/// price before the call. Example: used 200 and _play_count 10 give used 2000. Calling it a
	/// second time multiplies again.
	/// </summary>
	public void SetFriendGashaData(uint _play_count)
	{
		play_count = _play_count;
		used = _play_count * used;
	}
}

public class GashaPageManager : ManagerPageBase 
{
	/// <summary>
	/// Prefabs and references for the roll list; listContents and rollListAdviser are filled in by
	/// Start from the instantiated roll list.
	/// </summary>
	[System.Serializable]
	public class DataGashaData
	{
		public GameObject gashaRollListPrefab;
		public GameObject friendGashaListItemPrefab;
		public GameObject rareGashaListItemPrefab;
		public GameObject eventGashaListItemPrefab;
		public GameObject tutorialGashaListItemPrefab;
		public Transform listContents;
		public GashaRollListAdviser rollListAdviser;
	}

	[System.Serializable]
	public class DataEventGashaConfirmData
	{
		public UILabel titleNum;
		public UILabel body;
		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel error;
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;
		public UILabel NumberOfTimes;
		
		/// <summary>
		/// Fills the event confirm page and shows either the OK or the NG button group. The cost
		/// label and the check both depend on whether a first-free draw is still available for this
		/// gacha id.
		/// </summary>
		public void SetData(SelectGashaData _data)
		{
			ExternalData instance = SingleObject<ExternalData>.instance;
			GashaRareData _gasha_rare_data = instance.GetRareGashaData(_data.gasha_id);
			// A free first draw needs both a non-zero flag and a remaining count above zero; if
			// either is missing the normal cost rules apply.
			bool firstFreFlag = _gasha_rare_data.first_free_flag != 0 && _gasha_rare_data.first_free_count > 0;

			titleNum.text = _data.play_count.ToString();
			NumberOfTimes.text = string.Format(instance.GetLanguageData("system_615"), _data.play_count.ToString());
			body.text = _data.body;
			// While a free draw is available the cost shows "-" in place of a number.
			useJewelNum.text = string.Format("{0} {1}", firstFreFlag ? "-" : _data.used.ToString(), instance.GetLanguageData("comnon_name_469"));
			totalJewelNum.text = string.Format("{0} {1}", _data.total, instance.GetLanguageData("comnon_name_469"));
			error.text = instance.GetLanguageData("system_269");
			
			// The button stays enabled when the draw is free; only a paid draw is checked against
			// the balance.
			bool enebled = true;
			if(!firstFreFlag)
			{
				// The uint subtraction wraps when used exceeds total, and the int cast turns the
				// wrapped value negative. Example: total 100 and used 150 give -50, so the page
				// shows NG. With total 150 and used 100 the result is 50, so it shows OK.
				int ret = (int)(_data.total - _data.used);
				enebled = 0 <= ret;
			}
			gashaOK.SetActive(enebled);
			gashaNG.SetActive(!enebled);
			jewelInfoParent.localPosition = enebled ? new Vector3(0, 21) : new Vector3(0, 21);
		}
	}

	[System.Serializable]
	public class DataPageFriendGashaConfirmData
	{
		public UILabel titleNum;
		public UILabel body;
		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel oneGashaNum;
		public UILabel multiGashaNum;
		public UILabel error;
		public UISprite grayoutButton;
		public UILabel grayoutNum;
		public UILabel grayoutLabel;
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;

		public UILabel NumberOfTimes;

		/// <summary>
		/// Friend-gacha variant: it has no free-draw case, so the balance check always runs.
		/// </summary>
		public void SetData(SelectGashaData _data)
		{
			ExternalData instance = SingleObject<ExternalData>.instance;
			titleNum.text = _data.play_count.ToString();
			NumberOfTimes.text = string.Format(instance.GetLanguageData("system_615"), _data.play_count.ToString());
			// The body text is built from the system_268 template with 1, the cost and the total
			// as its three arguments.
			body.text = string.Format(instance.GetLanguageData("system_268"), 1, _data.used, _data.total);
			useJewelNum.text = string.Format("{0} {1}", _data.used, instance.GetLanguageData("common_name_80"));
			// The held amount shown here is the friend point value read from ExternalData, not
			// _data.total.
			totalJewelNum.text = string.Format("{0} {1}", instance.getFriendPoint, instance.GetLanguageData("common_name_80"));
			error.text = instance.GetLanguageData("system_270");

			// Same wrap-and-cast check as the event page: it is negative, and so NG, whenever used
			// is larger than total.
			int ret = (int)(_data.total - _data.used);
			bool enebled = 0 <= ret;
			gashaOK.SetActive(enebled);
			gashaNG.SetActive(!enebled);
			jewelInfoParent.localPosition = enebled ? new Vector3(0, 21) : new Vector3(0, 21);
		}
	}

	[System.Serializable]
	public class DataPageGashaTop
	{
		public UISprite TopArrowButton;
		public UISprite BottomArrowButton;
		public GameObject AgreementButton;
	}

	[System.Serializable]
	public class DataRareGashaConfirmData
	{
		public UILabel titleNum;
		public UILabel body;
		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel error;
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;

		public UILabel NumberOfTimes;
		
		/// <summary>
		/// Rare-gacha variant with the same free-draw rule as the event page. Its balance test uses
		/// a checked subtraction in place of the int cast.
		/// </summary>
		public void SetData(SelectGashaData _data)
		{
			ExternalData instance = SingleObject<ExternalData>.instance;
			GashaRareData _gasha_rare_data = instance.GetRareGashaData(_data.gasha_id);
			bool firstFreFlag = _gasha_rare_data.first_free_flag != 0 && _gasha_rare_data.first_free_count > 0;
			titleNum.text = _data.play_count.ToString();
			NumberOfTimes.text = string.Format(instance.GetLanguageData("system_615"), _data.play_count.ToString());
			body.text = _data.body;
			useJewelNum.text = string.Format("{0} {1}", firstFreFlag ? "-" : _data.used.ToString(), instance.GetLanguageData("comnon_name_469"));
			totalJewelNum.text = string.Format("{0} {1}", _data.total, instance.GetLanguageData("comnon_name_469"));
			error.text = instance.GetLanguageData("system_269");

			bool enebled = true;
			if(!firstFreFlag)
			{
				try
				{
					// In a checked context the subtraction throws OverflowException whenever used
					// > total, and the catch turns that into the NG state. Example: total 100 and
					// used 150 throws, so the page shows NG; equal values give 0 and stay OK.
					uint checkedRet = checked(_data.total - _data.used);
				}
				catch(System.OverflowException)
				{
					enebled = false;
				}
			}
			gashaOK.SetActive(enebled);
			gashaNG.SetActive(!enebled);
			jewelInfoParent.localPosition = enebled ? new Vector3(0, 21) : new Vector3(0, 21);
		}
	}

	[System.Serializable]
	public class DataTutorialGashaConfirmData
	{
		public UILabel titleNum;
		public UILabel body;
		public UILabel useJewelNum;
		public UILabel totalJewelNum;
		public UILabel error;
		public GameObject gashaOK;
		public GameObject gashaNG;
		public Transform jewelInfoParent;

		public UILabel NumberOfTimes;
		
		/// <summary>
		/// Tutorial-gacha variant; it reads the free-draw flags from the rare gacha table by
		/// gasha_id, as the rare page does.
		/// </summary>
		public void SetData(SelectGashaData _data)
		{
			ExternalData instance = SingleObject<ExternalData>.instance;
			GashaRareData _gasha_rare_data = instance.GetRareGashaData(_data.gasha_id);
			bool firstFreFlag = _gasha_rare_data.first_free_flag != 0 && _gasha_rare_data.first_free_count > 0;
			
			titleNum.text = _data.play_count.ToString();
			NumberOfTimes.text = string.Format(instance.GetLanguageData("system_615"), _data.play_count.ToString());
			body.text = _data.body;
			useJewelNum.text = string.Format("{0} {1}", firstFreFlag ? "-" : _data.used.ToString(), instance.GetLanguageData("comnon_name_469"));
			totalJewelNum.text = string.Format("{0} {1}", _data.total, instance.GetLanguageData("comnon_name_469"));
			error.text = instance.GetLanguageData("system_269");
			
			bool enebled = true;
			if(!firstFreFlag)
			{
				int ret = (int)(_data.total - _data.used);
				enebled = 0 <= ret;
			}

			gashaOK.SetActive(enebled);
			gashaNG.SetActive(!enebled);
			jewelInfoParent.localPosition = enebled ? new Vector3(0, 21) : new Vector3(0, 21);
		}
	}

	public Transform rootPageGashaTop;
	public Transform rootPageFriendGashaConfirm;
	public Transform rootPageRareGashaConfirm;
	public Transform rootPageEventGashaConfirm;
	public Transform rootPageTutorialGashaConfirm;

	/// <summary>
	/// Number of entries actually placed in the roll list; the bottom arrow uses it as its upper
	/// bound.
	/// </summary>
	private int listItemMax;

	public DataGashaData dataGashaData;
	public DataEventGashaConfirmData dataEventGashaConfirmData;
	public DataPageFriendGashaConfirmData dataPageFriendGashaConfirmData;
	public DataPageGashaTop dataPageGashaTop;
	public DataRareGashaConfirmData dataRareGashaConfirmData;
	public DataTutorialGashaConfirmData dataTutorialGashaConfirmData;

	/// <summary>
	/// Friend-gacha list items kept apart from the rest; the list is emptied in OnDestroy.
	/// </summary>
	private List<GashaListItem> listFriendItem = new List<GashaListItem>();

	/// <summary>
	/// Coroutine that builds the gacha page once common scene initialisation has finished.
	/// Connections are opened at the start and closed before the fade, and the page becomes usable
	/// only when the fade callback sets isReady.
	/// </summary>
	private IEnumerator Start()
	{
		//✻接続可の状態にしておく
		cm.ConnectOpen();
		// Waits one frame at a time, because the pages, ed and nm data read below are only used
		// after common initialisation.
		while(SceneManager.isInitializeCommon == false)
		{
			yield return null;
		}

		// Each page reports the transit mode it handles through isOnTransitMode, so each mode is
		// handled by its own page.
		pages.AddPage(new PageGashaTop(this, rootPageGashaTop));
		pages.AddPage(new PageFriendGashaConfirm(this, rootPageFriendGashaConfirm));
		pages.AddPage(new PageRareGashaConfirm(this, rootPageRareGashaConfirm));
		pages.AddPage(new PageEventGashaConfirm(this, rootPageEventGashaConfirm));
		pages.AddPage(new PageTutorialGashaConfirm(this, rootPageTutorialGashaConfirm));

		//初期設定
		GameObject obj = (GameObject)Instantiate(dataGashaData.gashaRollListPrefab);

		Transform trans = obj.transform;
		trans.parent = rootPageGashaTop;
		trans.localScale = Vector3.one;
		trans.localPosition = new Vector3(0, 0);

		//リストアイテム表示に必要なスクリプトの取得とか(場面に応じて差し替える必要があるものをここで)
		dataGashaData.rollListAdviser = obj.GetComponent<GashaRollListAdviser>();
		dataGashaData.listContents = dataGashaData.rollListAdviser.contents;

		//ここでページの情報をアドバイザにセットしとく
		dataGashaData.rollListAdviser.TopArrowButton = dataPageGashaTop.TopArrowButton;
		dataGashaData.rollListAdviser.BottomArrowButton = dataPageGashaTop.BottomArrowButton;
		
		// Wrapping is switched off and the top arrow hidden because the list starts at entry 0,
		// where there is nothing above.
		dataGashaData.rollListAdviser.wrapContent.enabled = false;
		dataPageGashaTop.TopArrowButton.enabled = false;
		
		int no = 0;
		List<GashaListItem> gashaListItem = new List<GashaListItem>();
		// Counts every rare and friend entry, including ones skipped below as closed. Each item
		// receives its slot minus this count as its index. Example: 4 rare and 2 friend entries
		// give 6, so the first placed item gets -6 and the third gets -4.
		int gashaListMax = nm.startUpData.m_gasha_rare.Values.Count + nm.startUpData.m_gasha_friend.Values.Count;

		// List order is fixed by loop order: tutorial (only while the tutorial is open), one-time
		// event, event, rare, then friend. The running slot no carries on across all loops.
		if(ed.isTutorialOpen)
		{
			// チュートリアルガチャ残す
			foreach (GashaRareData gRata in nm.startUpData.m_gasha_rare.Values)
			{
				if(gRata != null && gRata.gasha_rare_type == (int)SelectGashaData.GashaType.Tutorial)
				{
					if(!ed.IsOpenDateTime(gRata.op_date, gRata.ed_date))
					{
						continue;
					}
					
					GameObject listItem = (GameObject)Instantiate(dataGashaData.tutorialGashaListItemPrefab);
					Transform _transform = listItem.transform;
					_transform.parent = dataGashaData.listContents;
					_transform.localScale = Vector3.one;
					// Items stack downward one itemSize apart. Example: with itemSize 200, slot 2
					// sits at y = -400.
					_transform.localPosition = new Vector3(0, no * -dataGashaData.rollListAdviser.itemSize);
					
					GashaListItem item = listItem.GetComponent<GashaListItem>();
					
					// A partition is added to every item except the first, so separators appear
					// only between entries.
					if(no != 0)
					{
						item.CreatePartition();
					}

					item.Initialize(this, gRata, no - gashaListMax);
					gashaListItem.Add(item);
					
					no++;
				}
			}
		}

		// 1回分限ガチャ
		foreach (GashaRareData gRata in nm.startUpData.m_gasha_rare.Values)
		{
			if(gRata != null && gRata.gasha_rare_type == (int)SelectGashaData.GashaType.EventOneMulti)
			{
				if(!ed.IsOpenDateTime(gRata.op_date, gRata.ed_date))
				{
					continue;
				}

				// One-time event gachas are dropped from the list once the player's counter for
				// that id is above zero.
				if(0 < ed.GetRareGashaCounterEach(gRata.gasha_rare_id))
				{
					continue;
				}

				GameObject listItem = (GameObject)Instantiate(dataGashaData.eventGashaListItemPrefab);
				Transform _transform = listItem.transform;
				_transform.parent = dataGashaData.listContents;
				_transform.localScale = Vector3.one;
				_transform.localPosition = new Vector3(0, no * -dataGashaData.rollListAdviser.itemSize);
				
				GashaListItem item = listItem.GetComponent<GashaListItem>();
				
				if(no != 0)
				{
					item.CreatePartition();
				}

				item.Initialize(this, gRata, no - gashaListMax);
				gashaListItem.Add(item);
				
				no++;
			}
		}

		// イベントガチャ
		foreach (GashaRareData gRata in nm.startUpData.m_gasha_rare.Values)
		{
			if(gRata != null && gRata.gasha_rare_type == (int)SelectGashaData.GashaType.Event)
			{
				if(!ed.IsOpenDateTime(gRata.op_date, gRata.ed_date))
				{
					continue;
				}
				
				GameObject listItem = (GameObject)Instantiate(dataGashaData.eventGashaListItemPrefab);
				Transform _transform = listItem.transform;
				_transform.parent = dataGashaData.listContents;
				_transform.localScale = Vector3.one;
				_transform.localPosition = new Vector3(0, no * -dataGashaData.rollListAdviser.itemSize);
				
				GashaListItem item = listItem.GetComponent<GashaListItem>();
				
				if(no != 0)
				{
					item.CreatePartition();
				}

				item.Initialize(this, gRata, no - gashaListMax);
				gashaListItem.Add(item);
				
				no++;
			}
		}
		
		// レアガチャ
		foreach (GashaRareData gRata in nm.startUpData.m_gasha_rare.Values)
		{
			if(gRata != null && gRata.gasha_rare_type == (int)SelectGashaData.GashaType.Rare)
			{
				if(!ed.IsOpenDateTime(gRata.op_date, gRata.ed_date))
				{
					continue;
				}
				
				GameObject listItem = (GameObject)Instantiate(dataGashaData.rareGashaListItemPrefab);
				Transform _transform = listItem.transform;
				_transform.parent = dataGashaData.listContents;
				_transform.localScale = Vector3.one;
				_transform.localPosition = new Vector3(0, no * -dataGashaData.rollListAdviser.itemSize);
				
				GashaListItem item = listItem.GetComponent<GashaListItem>();
				
				if(no != 0)
				{
					item.CreatePartition();
				}

				item.Initialize(this, gRata, no - gashaListMax);
				gashaListItem.Add(item);
				
				no++;
			}
		}
		
		// フレンドガチャ
		foreach (GashaFriendData fData in nm.startUpData.m_gasha_friend.Values)
		{
			if(fData != null)
			{
				if(!ed.IsOpenDateTime(fData.op_date, fData.ed_date))
				{
					continue;
				}
				GameObject listItem = (GameObject)Instantiate(dataGashaData.friendGashaListItemPrefab);
				Transform _transform = listItem.transform;
				_transform.parent = dataGashaData.listContents;
				_transform.localScale = Vector3.one;
				_transform.localPosition = new Vector3(0, no * -dataGashaData.rollListAdviser.itemSize);
				
				GashaListItem item = listItem.GetComponent<GashaListItem>();
				
				if(no != 0)
				{
					item.CreatePartition();
				}

				item.Initialize(this, fData, no - gashaListMax);
				// Friend items also go into listFriendItem, besides the shared list.
				listFriendItem.Add(item);
				gashaListItem.Add(item);
				
				no++;
			}
		}
		
		// Final slot count; when no entry is open it stays 0.
		listItemMax = no;
		
		//最初の位置を現在のページに合わせる
		dataGashaData.rollListAdviser.Initialize(0);
		
		//データがらみで更新が必要な処理群
		dataGashaData.rollListAdviser.SetWrapCount();

		//解除
		cm.ConnectClose();
		
		//ここのコードは最後に残す
		cm.SceneFadeOut(() => {
			// This transition is the last step of Start, so the first page is chosen only after
			// the list is fully built.
			TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
			isReady = true;
		});
	}
	
	/// <summary>
	/// When the object is enabled after common initialisation, it repeats the fade-and-transit step
	/// without rebuilding the list.
	/// </summary>
	void OnEnable()
	{
		if(SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(() => {
				TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneGacha);
	}

	public void OnDestroy()
	{
		listFriendItem.Clear();
	}
	
	//遷移中に毎フレーム走る処理(PageAUpdate, PageBUpdateなど定義してある場合はページに対する特化処理が行われる)
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Plays the select sound and opens the agreement dialog using the system_588 text.
	/// </summary>
	public void OnClickAgreementButton()
	{
		//サウンド再生
		am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		//問い合わせ画面を開く
		cm.AgreementConfirmOpen(ed.GetLanguageData("system_588"));
	}

	public void OnClickGashaButton()
	{

	}
	
	/// <summary>
	/// Each Open*Confirm reloads the gacha scene in a confirm mode. The matching page's Start reads
	/// ed.selectGashaData, so that value must be set before these are called.
	/// </summary>
	public void OpenFriendGashaConfirm()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_FriendGashaConfirm);
	}
	
	public void OpenRareGashaConfirm()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm);
	}
	
	public void OpenEventGashaConfirm()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_EventGashaConfirm);
	}
	
	public void OpenTutorialGashaConfirm()
	{
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_TutorialGashaConfirm);
	}

	// 戻る
	public void OnClickBackFriendGashaConfirm()
	{
		// Back from a confirm page returns to the gacha list through a scene reload in Gasha_Top
		// mode.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
	}

	// 魔石購入へ
	public void OnClickMoveShopRareGashaConfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The shop buttons on the rare, event and tutorial confirm pages all open the shop at its
		// menu top.
		sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
	}

	// 魔石購入へ
	public void OnClickMoveShopEventGashaConfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
	}

	// 魔石購入へ
	public void OnClickMoveShopTutorialGashaConfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
	}

	/// <summary>
	/// Entry point for the paid gacha kinds. Nothing is sent while the character list is full.
	/// </summary>
	public void OnClickGashaStart()
	{
		if(true == sm.CheckCharaListFull())
		{
			return;
		}

		// Friend has no case here and falls into default; friend draws go through
		// OnClickFriendGashaStart.
		switch(ed.selectGashaData.gasha_type)
		{
			case SelectGashaData.GashaType.Rare:
				StartRareGasha();
				break;
			case SelectGashaData.GashaType.Event:
				StartEventGasha();
				break;
			case SelectGashaData.GashaType.Tutorial:
				StartTutorialGasha();
				break;
			case SelectGashaData.GashaType.EventOneMulti:
				StartEventOneMultiGasha();
				break;
			default:break;
		}
	}

	/// <summary>
	/// Sends the draw with id, count and cost from ed.selectGashaData. On an OK status it clears
	/// the first-free count for that id, plays the mode-change sound and opens the gacha result
	/// view. On any other status this callback does nothing, so the player stays on the confirm
	/// page.
	/// </summary>
	public void StartRareGasha()
	{
		nm.RareGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used,
	             delegate(CommonData res) 
	             {
					if(NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
					{
						ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
						sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
					}
	             });
	}

	/// <summary>
	/// Same flow as StartRareGasha, through the event request.
	/// </summary>
	public void StartEventGasha()
	{
		nm.EventGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used,
	             delegate(CommonData res) 
	             {
					if(NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
					{
						ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
						sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
					}
	             });
	}

	/// <summary>
	/// Same flow as StartRareGasha, through the tutorial request.
	/// </summary>
	public void StartTutorialGasha()
	{
		nm.TutorialGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used,
	             delegate(CommonData res) 
	             {
					if(NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
					{
						ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
						sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
					}
	             });
	}

	public void StartEventOneMultiGasha()
	{
		// One-time event gachas use the same event request as ordinary event gachas.
		nm.EventGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used,
	             delegate(CommonData res) 
		         {
					if(NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
					{
						ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);
						SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
						sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
					}
		         });
	}

	/// <summary>
	/// Friend-gacha start: it applies the same character-list check, and on success moves to the
	/// result view. Unlike the other kinds, it does not touch any first-free count.
	/// </summary>
	public void OnClickFriendGashaStart()
	{
		if(true == sm.CheckCharaListFull())
		{
			return;
		}
		
		nm.FriendGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count , ed.selectGashaData.used,
             delegate(CommonData res) 
             {
				if(NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
				{
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
					sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top);
				}
             });
	}

	public void OnClickTopArrowButton()
	{
		//サウンド再生
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Moves the centred entry up by one; at entry 0 the click only plays the sound.
		int next = dataGashaData.rollListAdviser.target;
		next--;
		if (next < 0)
			return;
		dataGashaData.rollListAdviser.SetCenterChild(next);
	}
	
	public void OnClickBottomArrowButton()
	{
		//サウンド再生
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		int next = dataGashaData.rollListAdviser.target;
		next++;
		// Moves the centred entry down by one and stops at the last placed entry (listItemMax -
		// 1).
		if (next >= listItemMax)
			return;
		dataGashaData.rollListAdviser.SetCenterChild(next);
	}

	/// <summary>
	/// List page; its overrides only forward to PageBase, and all of its content is built by the
	/// manager's Start.
	/// </summary>
	public class PageGashaTop : PageBase
	{
        public PageGashaTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
		
		private DataGashaData gashaData
		{
			get{return gpm.dataGashaData;}
		}
		
		private DataPageGashaTop _dataPageGashaTop
		{
			get{return gpm.dataPageGashaTop;}
		}
		
		public override void Start()
		{
			base.Start();
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Gasha_Top);
		}

	}

	public class PageFriendGashaConfirm : PageBase
	{
        public PageFriendGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
		
		private DataPageFriendGashaConfirmData friendGashaConfirmData
		{
			get{return gpm.dataPageFriendGashaConfirmData;}
		}
		
		public override void Start()
		{
			base.Start();
			// Labels are refilled from ed.selectGashaData each time this page starts, so they
			// follow the latest selection.
			friendGashaConfirmData.SetData(mpb.ed.selectGashaData);
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Gasha_FriendGashaConfirm);
		}
	}

	public class PageRareGashaConfirm : PageBase
	{
        public PageRareGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
		
		private DataRareGashaConfirmData rareGashaConfirmData
		{
			get{return gpm.dataRareGashaConfirmData;}
		}
		
		public override void Start()
		{
			base.Start();
			// Same pattern for the rare page: the data set on entry decides whether OK or NG is
			// shown.
			rareGashaConfirmData.SetData(mpb.ed.selectGashaData);
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Gasha_RareGashaConfirm);
		}
	}

	public class PageEventGashaConfirm : PageBase
	{
        public PageEventGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
		
		private DataEventGashaConfirmData eventGashaConfirmData
		{
			get{return gpm.dataEventGashaConfirmData;}
		}
		
		public override void Start()
		{
			base.Start();
			// Event and one-time event selections both fill this page.
			eventGashaConfirmData.SetData(mpb.ed.selectGashaData);
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Gasha_EventGashaConfirm);
		}
	}

	public class PageTutorialGashaConfirm : PageBase
	{
        public PageTutorialGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
		
		private DataTutorialGashaConfirmData tutorialGashaConfirmData
		{
			get{return gpm.dataTutorialGashaConfirmData;}
		}
		
		public override void Start()
		{
			base.Start();
			// Tutorial page filled from the same shared selection.
			tutorialGashaConfirmData.SetData(mpb.ed.selectGashaData);
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Gasha_TutorialGashaConfirm);
		}
	}
}
