/*
 * Runs the present box scene: a list of received presents, a confirm dialog for one present, a
 * confirm dialog for receiving all, and an error dialog. Each screen is a nested PageBase subclass
 * that reports, through isOnTransitMode, which TransitMode it belongs to. The Start coroutine
 * registers these pages once common init is done. Moves between pages go through sm.TransitTo. The
 * top page fetches the box list from the server, shows the count against a limit of 80, and fills
 * the scrolling list sorted by in_date, or sends the user home when it is empty. Every dialog's OK
 * button returns to the top page, which fetches the list again.
 */
using Net;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PresentBoxPageManager : ManagerPageBase
{
	[Serializable]
	public class DataPagePresentBoxAllConfirm : CommonDialogSetting
	{
		public UILabel detailValue;

		public BoxCollider boxCollider;

		public UIPanel scrollPanel;
	}

	[Serializable]
	public class DataPagePresentBoxConfirm : CommonDialogSetting
	{
		/// <summary>
		/// Titles of this length or longer are cut: a 20-character title becomes its first 14
		/// characters plus "...".
		/// </summary>
		public static int DIALOG_TITLE_LENGTH_MAX = 15;

		public GameObject UnitIconAnchor;

		public GameObject PresentItemIconAnchor;

		public GameObject unitIconPrefab;

		public GameObject unitIconTexturePrefab;

		private UnitIconBase unitIconBase;

		public GameObject presentItemIconPrefab;

		private PresentIconBase presentItemIconBase;

		public UILabel detailLabel;

		/// <summary>
		/// Builds both icon kinds once under their anchors; SetState only toggles which anchor is
		/// visible. It must run before SetState, which uses both icon fields.
		/// </summary>
		public void InitIcon()
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, UnitIconAnchor.transform);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
			presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, PresentItemIconAnchor.transform);
		}

		public void SetState(BoxData _itemData)
		{
			// Null data leaves the dialog unchanged. Null title or detail is replaced with an
			// empty string on the BoxData object itself, so the Length check and string joins
			// below work.
			if (_itemData == null)
			{
				return;
			}
			if (_itemData.message_title == null)
			{
				_itemData.message_title = string.Empty;
			}
			if (_itemData.message_detail == null)
			{
				_itemData.message_detail = string.Empty;
			}
			UnitIconAnchor.SetActive(false);
			PresentItemIconAnchor.SetActive(false);
			string empty = string.Empty;
			string text = string.Empty;
			// Type 1 is a unit: it uses the unit icon and the unit's nameJP. Any other type is
			// cast to PresentItemType and named through GetItemLanguage.
			if (_itemData.type == 1)
			{
				UnitIconAnchor.SetActive(true);
				Unit unit = ed.GetUnit(_itemData.chara_id);
				unitIconBase.EditUnitData(true, true, false, _itemData, false, true);
				text = unit.nameJP;
			}
			else
			{
				PresentItemIconAnchor.SetActive(true);
				presentItemIconBase.EditItemData((GameConfig.PresentItemType)_itemData.type);
				text = ed.GetItemLanguage(_itemData.type);
			}
			// Body is the name, a localized separator, the count, a blank line, then the detail;
			// for example name N with num 3 gives N + separator + "3\n\n" + detail.
			text = text + ed.GetLanguageData("common_name_463") + _itemData.num;
			string str = text;
			text = str + "\n\n" + _itemData.message_detail;
			if (_itemData.message_title.Length >= DIALOG_TITLE_LENGTH_MAX)
			{
				empty = _itemData.message_title.Substring(0, DIALOG_TITLE_LENGTH_MAX - 1) + "...";
			}
			else
			{
				empty = _itemData.message_title;
			}
			// Calls the inherited three-string SetState with title, body and button text.
			SetState(empty, text, ed.GetLanguageData("common_name_257"));
		}
	}

	[Serializable]
	public class DataPagePresentBoxError : CommonDialogSetting
	{
	}

	private class PagePresentBoxAllConfirm : PageBase
	{
		private PresentBoxPageManager.DataPagePresentBoxAllConfirm pagePresentBoxAllConfirm => pbpm.dataPagePresentBoxAllConfirm;

		public PagePresentBoxAllConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The window is built and titled only on the first visit; later visits only refresh
			// the message and collider below.
			if (pagePresentBoxAllConfirm.window == null)
			{
				pagePresentBoxAllConfirm.CreateWindow(pbpm.rootPagePresentBoxAllConfirm, pbpm.OnClickPresentBoxAllConfirmOk);
				pagePresentBoxAllConfirm.SetState(mpb.ed.GetLanguageData("ui_present_0006"), string.Empty, mpb.ed.GetLanguageData("common_name_257"));
				pagePresentBoxAllConfirm.UpdateUI();
			}
			// The message comes from allPresentBoxListData, which OnClickAllGetButton fills before
			// it transits here.
			pbpm.dataPagePresentBoxAllConfirm.detailValue.text = mpb.ed.allPresentBoxListData.message;
			pbpm.dataPagePresentBoxAllConfirm.detailValue.transform.localPosition = new Vector3(0f, 320f);
			pbpm.dataPagePresentBoxAllConfirm.detailValue.autoResizeBoxCollider = true;
			// The collider lets the text be dragged; it is enabled only when the label is at least
			// as tall as the panel clip height. A 300 label in a 400 clip gets no collider.
			if (pbpm.dataPagePresentBoxAllConfirm.detailValue.height < pbpm.dataPagePresentBoxAllConfirm.scrollPanel.baseClipRegion.w)
			{
				pbpm.dataPagePresentBoxAllConfirm.boxCollider.enabled = false;
			}
			else
			{
				pbpm.dataPagePresentBoxAllConfirm.boxCollider.enabled = true;
			}
			// The common system collider stays on while this dialog is shown and is switched off
			// again in End.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_AllConfirm == transitMode;
		}
	}

	/// <summary>
	/// Shares PresentBox_Top with PagePresentBoxTop, so both count as on in the top mode; this page
	/// adds nothing beyond PageBase.
	/// </summary>
	private class PagePresentBoxCommon : PageBase
	{
		public PagePresentBoxCommon(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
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
			return TransitMode.PresentBox_Top == transitMode;
		}
	}

	private class PagePresentBoxConfirm : PageBase
	{
		private PresentBoxPageManager.DataPagePresentBoxConfirm pagePresentBoxConfirm => pbpm.dataPagePresentBoxConfirm;

		public PagePresentBoxConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// Window and icons are created once; detailLabel is handed to CreateWindow along with
			// the OK callback.
			if (pagePresentBoxConfirm.window == null)
			{
				pagePresentBoxConfirm.CreateWindow(pbpm.rootPagePresentBoxConfirm, pbpm.OnClickPresentBoxConfirmOk, null, pagePresentBoxConfirm.detailLabel);
				pagePresentBoxConfirm.InitIcon();
			}
			// The content is read again from ed.getPresentBoxData on every Start, so each visit
			// shows the currently selected present.
			pagePresentBoxConfirm.SetState(pbpm.ed.getPresentBoxData);
			pagePresentBoxConfirm.UpdateUI();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void Update()
		{
			base.Update();
			// On the frame this page turns on, Open issues the transit to PresentBox_Confirm
			// through the scene manager.
			if (isOnChanged && isOn)
			{
				pbpm.pagePresentBoxConfirm.Open();
			}
			// The system collider is released once the page's tweens have stopped, not in an End
			// override.
			if (isTweensOnChanged && !isTweensOn())
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_Confirm == transitMode;
		}

		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.PresentBox_Confirm);
		}
	}

	private class PagePresentBoxError : PageBase
	{
		private PresentBoxPageManager.DataPagePresentBoxError pagePresentBoxError => pbpm.dataPagePresentBoxError;

		public PagePresentBoxError(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			if (pagePresentBoxError.window == null)
			{
				// The error dialog's texts are fixed, so they are set only when the window is
				// first built.
				pagePresentBoxError.CreateWindow(pbpm.rootPagePresentBoxError, pbpm.OnClickPresentBoxErrorOk);
				pagePresentBoxError.SetState(mpb.ed.GetLanguageData("ui_present_0009"), mpb.ed.GetLanguageData("system_272"), mpb.ed.GetLanguageData("common_name_257"));
				pagePresentBoxError.UpdateUI();
			}
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_Error == transitMode;
		}
	}

	private class PagePresentBoxTop : PageBase
	{
		public PagePresentBoxTop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The old rows are cleared before the request, so stale items do not show while
			// waiting for the response.
			pbpm.presentBoxList.ResetListItems();
			mpb.nm.BoxList(delegate(CommonData res)
			{
				// Runs only on a success status. The limit is fixed at 80, and the count turns red
				// once it reaches it: 79 stays white, 80 turns red.
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					int num = (int)mpb.ed.getPresentBoxCount;
					int num2 = 80;
					bool flag = num >= num2;
					pbpm.prensentCount.text = num.ToString();
					pbpm.prensentCount.color = ((!flag) ? Color.white : Color.red);
					pbpm.prensentCountMax.text = num2.ToString();
					// With no presents, a dialog is shown; closing it loads the home scene instead
					// of showing an empty list.
					if (mpb.ed.getPresentBoxCount < 1)
					{
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.PresentNoList, delegate(Action closeDialog)
						{
							closeDialog();
							mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
						});
					}
					else
					{
						// Fills the list from the user's box dictionary, oldest in_date first, and
						// puts the scroll position back at the start.
						pbpm.presentBoxList.Initialize(mpb, pbpm.GetSortedPresentBoxData(mpb.ed.userInfo.boxListData.u_box));
						pbpm.presentBoxList.SetActiveScrollBar(true);
						pbpm.presentBoxList.ResetScrollPosition();
					}
				}
			});
		}

		public override void End()
		{
			base.End();
			pbpm.presentBoxList.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_Top == transitMode;
		}
	}

	public DataPagePresentBoxAllConfirm dataPagePresentBoxAllConfirm;

	public DataPagePresentBoxConfirm dataPagePresentBoxConfirm;

	public DataPagePresentBoxError dataPagePresentBoxError;

	public Transform rootPagePresentBoxCommon;

	public Transform rootPagePresentBoxTop;

	public Transform rootPagePresentBoxConfirm;

	public Transform rootPagePresentBoxAllConfirm;

	public Transform rootPagePresentBoxError;

	/// <summary>
	/// Kept so that the confirm page's Update can call Open on it.
	/// </summary>
	private PagePresentBoxConfirm pagePresentBoxConfirm;

	public InfiniteScrollPresentBoxList presentBoxList;

	public UILabel prensentCount;

	public UILabel prensentCountMax;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.ScenePresentBox);
	}

	/// <summary>
	/// Waits until SceneManager reports common init is done, then registers the pages. After the
	/// scene fade it transits to the start mode chosen by CheckStartTransitMode from PresentBox_Top
	/// and ed.transitParam, and sets isReady.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		pages.AddPage(new PagePresentBoxCommon(this, rootPagePresentBoxCommon));
		pages.AddPage(new PagePresentBoxTop(this, rootPagePresentBoxTop));
		pages.AddPage(pagePresentBoxConfirm = new PagePresentBoxConfirm(this, rootPagePresentBoxConfirm));
		pages.AddPage(new PagePresentBoxAllConfirm(this, rootPagePresentBoxAllConfirm));
		pages.AddPage(new PagePresentBoxError(this, rootPagePresentBoxError));
		cm.SceneFadeOut(delegate
		{
			TransitPage(CheckStartTransitMode(TransitMode.PresentBox_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// When the object is enabled again after common init, this repeats only the fade and the start
	/// transit; the pages from Start are already registered.
	/// </summary>
	private void OnEnable()
	{
		if (SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(delegate
			{
				TransitPage(CheckStartTransitMode(TransitMode.PresentBox_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	/// <summary>
	/// Reads presentList.Values directly, so a non-null dictionary is needed. Values are copied
	/// into a new list and sorted ascending by in_date.
	/// </summary>
	public List<BoxData> GetSortedPresentBoxData(Dictionary<string, BoxData> presentList = null)
	{
		List<BoxData> list = new List<BoxData>();
		foreach (BoxData value in presentList.Values)
		{
			list.Add(value);
		}
		list.Sort((BoxData x, BoxData y) => x.in_date.CompareTo(y.in_date));
		return list;
	}

	public void OnClickAllGetButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Takes a snapshot of every receivable present. An empty list skips the network and opens
		// the confirm page at once; otherwise BoxGet runs and the page opens only on a success
		// status.
		ed.allPresentBoxListData = ed.getAllPresentBoxList;
		if (ed.allPresentBoxListData.getList.Count == 0)
		{
			sm.TransitTo(TransitMode.PresentBox_AllConfirm);
		}
		else
		{
			nm.BoxGet(ed.allPresentBoxListData.getList, delegate(CommonData res)
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					sm.TransitTo(TransitMode.PresentBox_AllConfirm);
				}
			});
		}
	}

	/// <summary>
	/// Each OK handler plays the select sound and returns to the top page, whose Start fetches the
	/// box list again.
	/// </summary>
	public void OnClickPresentBoxConfirmOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.PresentBox_Top);
	}

	public void OnClickPresentBoxAllConfirmOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.PresentBox_Top);
	}

	public void OnClickPresentBoxErrorOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.PresentBox_Top);
	}
}
