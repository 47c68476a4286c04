/*
 * Drives the unit-list scene as a set of pages, each of which declares through isOnTransitMode
 * which transit modes keep it shown. Start waits until SceneManager.isInitializeCommon is set,
 * builds and registers every page, then after the scene fade-out transitions to the mode chosen by
 * CheckStartTransitMode and sets isReady. The sort and filter overlay is run by the button
 * handlers here. They edit dataPageSort.state, which PageTop fills per mode from userInfo.sfStates
 * in LoadPrevSortState, and which OnPressSortEnter applies to the list, stores back and saves. The
 * sell confirmation pages need Open to store the dialog data before the transit that runs their
 * Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Net;

/// <summary>
/// Holds the inspector-set data blocks and root transforms for every page. The page fields
/// themselves are assigned in Start, each one paired with its root transform.
/// </summary>
public class UnitPageManager : ManagerPageBase
{

	/// <summary>
	/// Page that is on for the same 23 unit modes as PageTop, including the sort overlays and both
	/// sell confirmations. Apart from the shared base behaviour, it only switches its tweens.
	/// </summary>
	[Serializable]
	public class PageModeSelect : PageBase
	{

		public PageModeSelect (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start ()
		{
			base.Start ();
		}

		/// <summary>
		/// Left empty, so leaving this page runs none of the base End behaviour.
		/// </summary>
		public override void End ()
		{
		}

		public override void Update ()
		{
			base.Update ();
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Unit_Top
			|| transitMode == TransitMode.Unit_Sort
			|| transitMode == TransitMode.Unit_TypeSort
			|| transitMode == TransitMode.Unit_TypeFilter
			|| transitMode == TransitMode.Unit_LocationNoSelectOne
			|| transitMode == TransitMode.Unit_LocationSelectOne
			|| transitMode == TransitMode.Unit_LocationSelectOne_Mission_Solo
			|| transitMode == TransitMode.Unit_LocationSelectOne_Mission_Host
			|| transitMode == TransitMode.Unit_LocationSelectOne_Mission_Guest
			|| transitMode == TransitMode.Unit_LocationAddMulti
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Solo
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Host
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Guest
			|| transitMode == TransitMode.Unit_PvPNoSelectOne
			|| transitMode == TransitMode.Unit_PvPSelectOne
			|| transitMode == TransitMode.Unit_PvPAddMulti
			|| transitMode == TransitMode.Unit_MixSelect
			|| transitMode == TransitMode.Unit_MixAddMulti
			|| transitMode == TransitMode.Unit_Album_Top
			|| transitMode == TransitMode.Unit_EvolveSelect
			|| transitMode == TransitMode.Unit_SellAddMulti
			|| transitMode == TransitMode.Unit_SellRareConfirm
			|| transitMode == TransitMode.Unit_SellConfirm
			;
		}

		/// <summary>
		/// Copies the new on/off flag into the page and into every tween, and clears prevTween so
		/// the next tween state is read fresh. A page with no tween list only stores the flag.
		/// </summary>
		protected override void OnChange (bool isOn)
		{
			this.isOn		= isOn;
			prevTween		= false;

			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
		}
	}


/// <summary>
/// The DataPage blocks are filled in the inspector and read by the nested pages through upm.
/// dataPageSort in particular carries the working sort/filter state shared by every handler below.
/// </summary>
public UnitPageManager.DataPageSellConfirm dataPageSellConfirm;
public UnitPageManager.DataPageSellRareConfirm dataPageSellRareConfirm;
public UnitPageManager.DataPageSort dataPageSort;
public UnitPageManager.DataPageTop dataPageTop;
public UnitPageManager.DataPageTypeFilter dataPageTypeFilter;
public UnitPageManager.DataPageTypeSort dataPageTypeSort;
public UnitPageManager.DataPageUnitAddMulti dataPageUnitAddMulti;
public UnitPageManager.DataPageUnitMixAddMulti dataPageUnitMixAddMulti;
public UnitPageManager.DataPageUnitPvPAddMulti dataPageUnitPvPAddMulti;
public UnitPageManager.DataPageUnitSellAddMulti dataPageUnitSellAddMulti;
/// <summary>
/// Root transforms are handed to the page constructors in Start. Each one must be assigned before
/// Start runs.
/// </summary>
public Transform rootPageTop;
public UnitPageManager.PageModeSelect pageModeSelect;
public Transform rootPageModeSelect;
public UnitPageManager.PageTop pageTop;
public UnitPageManager.PageSort pageSort;
public Transform rootPageSort;
public UnitPageManager.PageTypeSort pageTypeSort;
public Transform rootPageTypeSort;
public UnitPageManager.PageTypeFilter pageTypeFilter;
public Transform rootPageTypeFilter;
public UnitPageManager.PageUnitAddMulti pageUnitAddMulti;
public Transform rootPageUnitAddMulti;
public UnitPageManager.PageUnitMixAddMulti pageUnitMixAddMulti;
public Transform rootPageUnitMixAddMulti;
public UnitPageManager.PageUnitSellAddMulti pageUnitSellAddMulti;
public Transform rootPageSellAddMulti;
public UnitPageManager.PageUnitPvPAddMulti pageUnitPvPAddMulti;
public Transform rootPageUnitPvPAddMulti;
public UnitPageManager.PageSellRareConfirm pageSellRareConfirm;
public Transform rootPageSellRareConfirm;
public UnitPageManager.PageSellConfirm pageSellConfirm;
public Transform rootPageSellConfirm;
/// <summary>
/// Polls one frame at a time until common initialization is done. Only then does it touch any page
/// or data block, so nothing here runs on a half-initialized scene.
/// </summary>
public System.Collections.IEnumerator Start ()
{
			while(!SceneManager.isInitializeCommon)
			{
				yield return null;
			}

			// The sort panel object is switched on here in every mode. Which sort page is visible
			// is then decided by the page transit modes, not by this flag.
			dataPageSort.sortPanel.SetActive(true);

			// Registration order is the order of construction. PageTypeSort's constructor
			// immediately resets every sort-type button to panelOff, so dataPageTypeSort.buttons
			// must already be filled in.
			pages.AddPage(pageModeSelect		= new PageModeSelect(this, rootPageModeSelect));
			pages.AddPage(pageTop				= new PageTop(this, rootPageTop));
			pages.AddPage(pageSort				= new PageSort(this, rootPageSort));
			pages.AddPage(pageTypeSort			= new PageTypeSort(this, rootPageTypeSort));
			pages.AddPage(pageTypeFilter		= new PageTypeFilter(this, rootPageTypeFilter));
			pages.AddPage(pageUnitAddMulti		= new PageUnitAddMulti(this, rootPageUnitAddMulti));
			pages.AddPage(pageUnitPvPAddMulti	= new PageUnitPvPAddMulti(this, rootPageUnitPvPAddMulti));
			pages.AddPage(pageUnitMixAddMulti	= new PageUnitMixAddMulti(this, rootPageUnitMixAddMulti));
			pages.AddPage(pageUnitSellAddMulti	= new PageUnitSellAddMulti(this, rootPageSellAddMulti));
			pages.AddPage(pageSellRareConfirm	= new PageSellRareConfirm(this, rootPageSellRareConfirm));
			pages.AddPage(pageSellConfirm		= new PageSellConfirm(this, rootPageSellConfirm));

			// シーンの遷移時の操作ブロック中にフェードアウトして（共通素材操作ブロックは）
			// 終わると同時遷移されるとフレーム落ちの影響でそのままフェードアウトしない場合がある為
			cm.SceneFadeOut(() => {
				TransitPage(
					CheckStartTransitMode(
						TransitMode.Unit_Top,
						ed.transitParam
					)
				);
				// isReady turns true only after the first transit inside the fade callback, never
				// directly in the coroutine.
				isReady = true;
			});
}

/// <summary>
/// When common initialization has already finished, this runs the same fade-out and start transit
/// as Start. Before that point it does nothing, and Start's wait loop handles the first entry.
/// </summary>
private void OnEnable ()
{
			if (SceneManager.isInitializeCommon) {
				cm.SceneFadeOut(() => {
					TransitPage(
						CheckStartTransitMode(
							TransitMode.Unit_Top,
							ed.transitParam
						)
					);
					isReady = true;
				});
			}
}

/// <summary>
/// Registers this manager for SceneUnit after the base Awake has run.
/// </summary>
public override void Awake ()
{
			base.Awake();

			SetParam(SceneList.SceneUnit);
}

protected override void Update ()
{
			base.Update();
}

/// <summary>
/// Toggles the sort overlay. If a sort or filter tab is already showing, the click closes it
/// through pageTop.SortPanelClose, which returns to the last mode that was not a sort overlay.
/// </summary>
public void OnClickSortButton ()
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			// Take is called before any field of state.data is read, in this handler and in the
			// two tab handlers.
			dataPageSort.state.Take();

			if (transitMode == TransitMode.Unit_TypeSort
			||  transitMode == TransitMode.Unit_TypeFilter ) {
				pageTop.SortPanelClose();
				return;
			}

			// sortOrFilter selects the tab to reopen: 0 opens the sort tab with its button orange
			// and the filter button blue-gray, and any other value opens the filter tab with the
			// colours swapped.
			if (dataPageSort.state.data.sortOrFilter == 0) {
				sm.TransitTo(TransitMode.Unit_TypeSort);
				dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);
				dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
			} else {
				sm.TransitTo(TransitMode.Unit_TypeFilter);
				dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
				dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);
			}


			// Both tabs are synced on open, not only the visible one. The highlighted sort type,
			// every attribute and rarity toggle, and the order buttons all match the state before
			// the user changes anything.
			pageTypeSort.GrayoutButtons(dataPageSort.state.data.sortType);
			pageTypeFilter.SetAllEnableAttrButtons(dataPageSort.state.data.filterAttrs);
			pageTypeFilter.SetAllEnableRareButtons(dataPageSort.state.data.filterRares);

			// sortOrder 0 lights the up button yellow; any other value lights the down button.
			if (dataPageSort.state.data.sortOrder == 0) {
				dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.yellow, true);
				dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
			} else {
				dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
				dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.yellow, true);				
			}
}

/// <summary>
/// The sort type is the integer before the first underscore of the pressed object's name, so a
/// button named "12_x" sets sortType to 12. A name whose prefix is not a number makes int.Parse
/// throw.
/// </summary>
public void OnPressSortCategory (GameObject _gameObject)
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			string[] strArray = _gameObject.name.Split(new char[]{'_'});

			// Only the working state changes here. The list itself is re-sorted in
			// OnPressSortEnter.
			dataPageSort.state.data.sortType = int.Parse(strArray[0]);

			pageTypeSort.GrayoutButtons(dataPageSort.state.data.sortType);
}

/// <summary>
/// Sets sortOrder to 0 (up) and lights only the up button. Like the down variant, it does not
/// re-sort the list until Enter.
/// </summary>
public void OnPressSortUpOrder ()
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			dataPageSort.state.data.sortOrder = 0;
			dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.yellow, true);
			dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
}

/// <summary>
/// Sets sortOrder to 1 (down). PageTop and OnPressSortEnter cast this value to
/// InfiniteScrollItemBase.SortOrder.
/// </summary>
public void OnPressSortDownOrder ()
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			dataPageSort.state.data.sortOrder = 1;
			dataPageSort.sortOrderUp.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
			dataPageSort.sortOrderDown.SetButtonType(CommonButtonSetting.ButtonType.yellow, true);		
}

/// <summary>
/// Switches to the sort tab. A press while the sort tab is already open only plays the sound, so
/// the state is not taken again.
/// </summary>
public void OnPressSelectSort ()
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			if (transitMode == TransitMode.Unit_TypeSort) {
				return;
			}

			dataPageSort.state.Take();
			pageTypeSort.GrayoutButtons(dataPageSort.state.data.sortType);
			// Marks the sort tab as the active one. OnPressSortEnter reads this to sort rather
			// than filter, and OnClickSortButton reads it to reopen this tab next time.
			dataPageSort.state.data.sortOrFilter = 0;
			sm.TransitTo(TransitMode.Unit_TypeSort);
			dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);
			dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);		
}

/// <summary>
/// Toggles one attribute filter. The index is only the first character of the object's name, so a
/// button named "3a" toggles index 3, and indices stay within 0 to 9.
/// </summary>
public void OnPressFilterAttributeCategory (GameObject _gameObject)
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			string @char = _gameObject.name.Substring(0,1);
			int index = int.Parse (@char);

			// An index at or past the end of filterAttrs is ignored, so extra buttons have no
			// effect. A non-digit first character still makes int.Parse throw before this check.
			if (index < dataPageSort.state.data.filterAttrs.Length) {
				bool b = !dataPageSort.state.data.filterAttrs[index];
				dataPageSort.state.data.filterAttrs[index] = b;
				pageTypeFilter.SetEnableAttributeButton(index, b);
			}
}

/// <summary>
/// Toggles one rarity filter, with the same first-character index rule and length check as the
/// attribute handler.
/// </summary>
public void OnPressFilterRareCategory (GameObject _gameObject)
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			string @char = _gameObject.name.Substring(0,1);
			int index = int.Parse (@char);

			if (index < dataPageSort.state.data.filterRares.Length) {
				bool b = !dataPageSort.state.data.filterRares[index];
				dataPageSort.state.data.filterRares[index] = b;
				pageTypeFilter.SetEnableRareButton(index, b);
			}
}

/// <summary>
/// Passing true marks every attribute and rarity as selected.
/// </summary>
public void OnPressAllFilter ()
{
			SetAllFilter(true);
}

/// <summary>
/// Passing false clears every attribute and rarity selection.
/// </summary>
public void OnPressAllRelease ()
{
			SetAllFilter(false);
}

/// <summary>
/// Writes the flag into both state arrays and then into the buttons. The data loops run over the
/// array lengths, while SetEnableAllButtons runs over the button list counts.
/// </summary>
public void SetAllFilter (System.Boolean isNofiltter)
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			for (var a = 0; a < dataPageSort.state.data.filterAttrs.Length; a++) {
				dataPageSort.state.data.filterAttrs[a] = isNofiltter;
			}
			for (var r = 0; r < dataPageSort.state.data.filterRares.Length; r++) {
				dataPageSort.state.data.filterRares[r] = isNofiltter;
			}

			pageTypeFilter.SetEnableAllButtons(isNofiltter);
}

/// <summary>
/// Switches to the filter tab. It mirrors OnPressSelectSort, but sets sortOrFilter to 1 and
/// refreshes the filter buttons from the state.
/// </summary>
public void OnPressSelectFilter ()
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			if (transitMode == TransitMode.Unit_TypeFilter) {
				return;
			}

			dataPageSort.state.Take();
			pageTypeFilter.SetAllEnableAttrButtons(dataPageSort.state.data.filterAttrs);
			pageTypeFilter.SetAllEnableRareButtons(dataPageSort.state.data.filterRares);
			dataPageSort.state.data.sortOrFilter = 1;
			sm.TransitTo(TransitMode.Unit_TypeFilter);
			dataPageSort.sortButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
			dataPageSort.filterButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);	
}

/// <summary>
/// Applies only the active tab. Tab 0 re-sorts the list and updates both sort labels, while any
/// other value re-filters the list by attributes and rarities and leaves the sort labels as they
/// were.
/// </summary>
public void OnPressSortEnter ()
{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

			if (dataPageSort.state.data.sortOrFilter == 0)
			{
				// The int fields are cast straight to the enums, so a sortType of 18 becomes
				// SortType value 18.
				dataPageTop.list.ListSort(
					(InfiniteScrollItemBase.SortType)dataPageSort.state.data.sortType,
					(InfiniteScrollItemBase.SortOrder)dataPageSort.state.data.sortOrder
				);

				dataPageTop.sortLabel.text = ed.GetLanguageData(
					InfiniteScrollItemBase.GetLanguageIdFromSortType(
						(InfiniteScrollItemBase.SortType)dataPageSort.state.data.sortType
					)
				);
				dataPageTop.sortButtonSetting.SetLabelText(
					ed.GetLanguageData(
						InfiniteScrollItemBase.GetLanguageIdFromSortOrder(
							(InfiniteScrollItemBase.SortOrder)dataPageSort.state.data.sortOrder
						)
					)
				);
			}
			else
			{
				// A fresh UnitFilter is built from the current arrays on every Enter, so no
				// earlier filter object is reused.
				var filter = new UnitFilter();
				filter.SetAttributes(dataPageSort.state.data.filterAttrs);
				filter.SetRares(dataPageSort.state.data.filterRares);
				dataPageTop.list.ListFilter(filter);
			}

			// After Keep, the state is stored under "Unit_" plus the numeric transitParam.to, for
			// example "Unit_7" when that value is 7. It is saved before LoadScene, so the next
			// PageTop.Start finds it in LoadPrevSortState.
			dataPageSort.state.Keep();

			ed.userInfo.sfStates["Unit_" + ed.transitParam.to] = dataPageSort.state.data;
			ed.userInfo.Save(0);

			sm.LoadScene();
}

/// <summary>
/// Re-runs SetState on the location add-multi panel and then UpdateListState on the shared top
/// list. The three methods below do the same for the PvP, mix and sell panels.
/// </summary>
public void UpdateUnitAddMulti ()
{
			dataPageUnitAddMulti.unitAddMulti.SetState();
			dataPageTop.list.UpdateListState();	
}

public void UpdateUnitPvPAddMulti ()
{
			dataPageUnitPvPAddMulti.unitPvPAddMulti.SetState();
			dataPageTop.list.UpdateListState();	
}

public void UpdateUnitMixAddMulti ()
{
			dataPageUnitMixAddMulti.unitMixMulti.SetState();
			dataPageTop.list.UpdateListState();	
}

public void UpdateUnitSellMulti ()
{
			dataPageUnitSellAddMulti.unitSellMulti.SetState();
			dataPageTop.list.UpdateListState();	
}

private void OnPressChangeSortUnit ()
{
}

/// <summary>
/// Arguments for the sell confirmation dialog. Its defaults are an empty list, empty strings and
/// null callbacks.
/// </summary>
public class DataPageSellConfirm
{
 public List<System.UInt64> charas;
 public System.String title;
 public System.String body;
 public System.Action yesCallback;
 public System.Action noCallback;
 public DataPageSellConfirm ()
{
			charas = new List<ulong> ();
			title = string.Empty;
			body = string.Empty;
			yesCallback = null;
			noCallback = null;
}
}

/// <summary>
/// Confirmation page for a sell. Open must run first, because SellConfirm stays null until then and
/// Start reads it at once.
/// </summary>
[Serializable]
public class PageSellConfirm : PageBase
{

 public UnitPageManager.DataPageSellConfirm SellConfirm {get; set;}
public PageSellConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			// Each dialog button receives a close action. The lambda closes the dialog before
			// calling the stored callback, so a callback that opens another dialog is not closed
			// by this one.
			mpb.cm.pageManager.pageCharaListConfirm.Open(
				SellConfirm.charas,
				SellConfirm.title,
				SellConfirm.body,
				(closeDialog) => {
					closeDialog();
					SellConfirm.yesCallback();
				},
				(closeDialog) => {
					closeDialog();
					SellConfirm.noCallback();
				}
			);
}

/// <summary>
/// The dialog is closed on End as well, so leaving the mode by any other route still removes it.
/// </summary>
public override void End ()
{
			base.End();

			cm.CloseDialog();
}

public override void Update ()
{
			base.Update();
}

/// <summary>
/// Only this page is limited to Unit_SellConfirm. PageTop, PageModeSelect and PageUnitSellAddMulti
/// also stay on in this mode, so the sell list remains behind the dialog.
/// </summary>
public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_SellConfirm
			;
}

/// <summary>
/// A new data object is built on each call, so callbacks from an earlier dialog are never reused.
/// The transit comes last so that Start sees the new data.
/// </summary>
public void Open (List<System.UInt64> _charas, System.String _title, System.String _body, System.Action _yesCallback, System.Action _noCallback)
{
			SellConfirm			= new UnitPageManager.DataPageSellConfirm();
			SellConfirm.charas	= _charas;
			SellConfirm.title	= _title;
			SellConfirm.body	= _body;
			SellConfirm.yesCallback	= _yesCallback;
			SellConfirm.noCallback	= _noCallback;

			mpb.sm.TransitTo(TransitMode.Unit_SellConfirm);
}

protected override void OnChange (System.Boolean isOn)
{
			this.isOn		= isOn;
			prevTween		= false;

			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
}

}

/// <summary>
/// Arguments for the rare sell confirmation. They have the same shape and defaults as
/// DataPageSellConfirm.
/// </summary>
public class DataPageSellRareConfirm
{
 public List<System.UInt64> charas;
 public System.String title;
 public System.String body;
 public System.Action yesCallback;
 public System.Action noCallback;
 public DataPageSellRareConfirm ()
{
			charas = new List<ulong> ();
			title = string.Empty;
			body = string.Empty;
			yesCallback = null;
			noCallback = null;
}
}

/// <summary>
/// Same flow as PageSellConfirm, but Start opens pageMixRareConfirm and the page is on only in
/// Unit_SellRareConfirm.
/// </summary>
[Serializable]
public class PageSellRareConfirm : PageBase
{

 public UnitPageManager.DataPageSellRareConfirm SellRareConfirm {get; set;}
public PageSellRareConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			// Each dialog button closes the dialog first and then calls the yes or no callback
			// given to Open.
			mpb.cm.pageManager.pageMixRareConfirm.Open(
				SellRareConfirm.charas,
				SellRareConfirm.title,
				SellRareConfirm.body,
				(closeDialogYes) => {
					closeDialogYes();
					SellRareConfirm.yesCallback();
				},
				(closeDialogNo) => {
					closeDialogNo();
					SellRareConfirm.noCallback();
				}
			);
}

public override void End ()
{
			base.End();

			cm.CloseDialog();
}

public override void Update ()
{
			base.Update();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_SellRareConfirm
			;
}

public void Open (List<System.UInt64> _charas, System.String _title, System.String _body, System.Action _yesCallback, System.Action _noCallback)
{
			// Replaces any earlier data and then transits, so Start always reads the arguments of
			// the latest call.
			SellRareConfirm			= new UnitPageManager.DataPageSellRareConfirm();
			SellRareConfirm.charas	= _charas;
			SellRareConfirm.title	= _title;
			SellRareConfirm.body	= _body;
			SellRareConfirm.yesCallback	= _yesCallback;
			SellRareConfirm.noCallback	= _noCallback;

			mpb.sm.TransitTo(TransitMode.Unit_SellRareConfirm);
}

protected override void OnChange (System.Boolean isOn)
{
			this.isOn		= isOn;
			prevTween		= false;

			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
}

}

/// <summary>
/// Sort overlay widgets plus the working SFState. The state is created here, so it is never null
/// before LoadPrevSortState replaces its data.
/// </summary>
[Serializable]
public class DataPageSort
{
 public UnityEngine.GameObject sortPanel;
 public CommonButtonSetting sortButton;
 public CommonButtonSetting filterButton;
 public CommonButtonSetting sortOrderUp;
 public CommonButtonSetting sortOrderDown;
 public InfiniteScrollItemBase.SFState state;
public DataPageSort ()
{
			state = new InfiniteScrollItemBase.SFState();
}
}

/// <summary>
/// Sort overlay frame, on for the plain sort mode and both the sort and filter tabs. Start enables
/// the common system collider and End disables it again.
/// </summary>
[Serializable]
public class PageSort : PageBase
{
 private UnitPageManager.DataPageSort dataPageSort {get { return upm.dataPageSort; }}
public PageSort (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
}

public override void End ()
{
			base.End ();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
}

public override void Update ()
{
			base.Update ();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_Sort
			|| transitMode == TransitMode.Unit_TypeSort
			|| transitMode == TransitMode.Unit_TypeFilter
			;
}

protected override void OnChange (System.Boolean isOn)
{
			this.isOn		= isOn;
			prevTween		= false;

			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
}

}

/// <summary>
/// Widgets of the unit list page: the infinite list, the owned and album count labels, and the sort
/// label and button.
/// </summary>
[Serializable]
public class DataPageTop
{
 public InfiniteScrollUnitList list;
 public UILabel albumNum;
 public UILabel haveNameNum;
 public UILabel albumNameNum;
 public UILabel haveNum;
 public UILabel sortLabel;
 public CommonButtonSetting sortButtonSetting;
public DataPageTop ()
{
}
}

/// <summary>
/// The main list page. Start rebuilds the list for the incoming mode, except when that mode is a
/// sort overlay or a sell confirmation.
/// </summary>
[Serializable]
public class PageTop : PageBase
{
 private UnitPageManager.DataPageTop dataPageTop {get { return upm.dataPageTop; }}
 /// <summary>
 /// The clip region as first seen. It is the base for every later resize.
 /// </summary>
 private UnityEngine.Vector4 baseClipSize;
 private System.Boolean initFlag;
 /// <summary>
 /// validTransitMode is the last mode that was not a sort overlay, and SortPanelClose returns to
 /// it. currentTransitMode is the mode last handled, used to decide whether the scroll position
 /// resets.
 /// </summary>
 private TransitMode validTransitMode;
 private TransitMode currentTransitMode;
public PageTop (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
/// <summary>
/// Closes the sort overlay by transiting back to the mode the list was built for.
/// </summary>
public void SortPanelClose ()
{
			mpb.sm.TransitTo(validTransitMode);		
}

public override void Start ()
{
			base.Start ();

			/* ユーザー情報から処理開始 */
			// プレイヤー所持ユーザー
			// ユーザー情報(基幹)
			UserInfo playerUserInfo							= mpb.ed.userInfo;
			// ユーザー固有系
			Dictionary<string, CharaData> charas			= mpb.ed.userCharas;
			// Copies the owned characters out of the dictionary into a list that the list
			// Initialize calls take.
			List<CharaData> list				= new List<CharaData>();
			foreach (var chara in charas.Values)
			{
				list.Add(chara);
			}

			int currentMaxListNum;

			// 表示の為のデータを作成
			TransitMode inMode		= (TransitMode)mpb.ed.transitParam.to;

			// Sort and filter overlays return before any rebuild, so the list built for the
			// previous mode stays as it is under the overlay. Every other mode is recorded in
			// validTransitMode for SortPanelClose.
			switch (inMode)
			{
				case TransitMode.Unit_Sort:
				case TransitMode.Unit_TypeSort:
				case TransitMode.Unit_TypeFilter:
					inMode = validTransitMode;
					return;
				default:
					validTransitMode = inMode;
					break;
			}

			// 所持キャラ数セットアップ
			currentMaxListNum			= (int)playerUserInfo.playerData.u_status.chara_list_max;

			// 表示される全てのリストのデータが持つサイズをセット
			if (!initFlag) {
				initFlag			= true;
				baseClipSize		= dataPageTop.list.scrollPanel.baseClipRegion;
			}

			// ソートを初期化
			UnitFilter filter						= null;

			// Multi-select modes shorten the list. For a base region of (0, 0, 720, 1000), the
			// region becomes (0, 70, 720, 860): the top edge stays at 500 and the bottom edge
			// rises from -500 to -360. All other modes, including the sell confirmations, restore
			// the base size.
			switch (inMode)
			{
				case TransitMode.Unit_LocationAddMulti:
				case TransitMode.Unit_LocationAddMulti_Mission_Solo:
				case TransitMode.Unit_LocationAddMulti_Mission_Host:
				case TransitMode.Unit_LocationAddMulti_Mission_Guest:
				case TransitMode.Unit_MixAddMulti:
				case TransitMode.Unit_SellAddMulti:
				case TransitMode.Unit_PvPAddMulti:
					if (dataPageTop.list.scrollPanel != null) {
						dataPageTop.list.scrollPanel.baseClipRegion	= new Vector4(baseClipSize.x, baseClipSize.y + 70.0f, baseClipSize.z, baseClipSize.w - 140.0f);
					}
					if (dataPageTop.list.table != null) {
						dataPageTop.list.table.windowHeight			= baseClipSize.w - 140.0f;
					}
					break;
				default:
					if (dataPageTop.list.scrollPanel != null) {
						dataPageTop.list.scrollPanel.baseClipRegion	= baseClipSize;
					}
					if (dataPageTop.list.table != null) {
						dataPageTop.list.table.windowHeight			= baseClipSize.w;
					}
					break;
			}

			// Every sort-type button is un-grayed first, so each branch below only has to gray the
			// ones it excludes.
			foreach (var button in upm.dataPageTypeSort.buttons)
			{
				button.GetComponent<CommonButtonSetting>().ChangeGrayOutMode(false);
			}

			switch (inMode)
			{
				// The sell confirmation modes return here. They keep the list and selection built
				// when Unit_SellAddMulti was entered, along with the labels and scroll state.
				case TransitMode.Unit_SellRareConfirm:
				case TransitMode.Unit_SellConfirm:
					return;
				/* キャラ数が多い場合の処理（配置移動/ミックス素材選択/進化素材選択） */
				case TransitMode.Unit_LocationNoSelectOne:
				case TransitMode.Unit_LocationAddMulti:
				case TransitMode.Unit_LocationAddMulti_Mission_Solo:
				case TransitMode.Unit_LocationAddMulti_Mission_Host:
				case TransitMode.Unit_LocationAddMulti_Mission_Guest:
				case TransitMode.Unit_MixSelect:
				case TransitMode.Unit_MixAddMulti:
				case TransitMode.Unit_EvolveSelect:
				case TransitMode.Unit_PvPNoSelectOne:
				case TransitMode.Unit_PvPAddMulti:

					// Each of these modes keeps its own saved sort/filter state under its own mode
					// number. The list is built from every owned character, and sort buttons with
					// the prefixes 17 and 18 are grayed out.
					LoadPrevSortState((int)inMode);

					filter = new UnitFilter();
					filter.SetAttributes(upm.dataPageSort.state.data.filterAttrs);
					filter.SetRares(upm.dataPageSort.state.data.filterRares);
					currentMaxListNum				= list.Count;
					dataPageTop.list .Initialize	(
															mpb,
															currentMaxListNum,
															list,
															(InfiniteScrollItemBase.SortType)upm.dataPageSort.state.data.sortType,
															(InfiniteScrollItemBase.SortOrder)upm.dataPageSort.state.data.sortOrder,
															filter
														);

					foreach (var button in upm.dataPageTypeSort.buttons)
					{
						var item		= button.gameObject;
						string[] str	= item.name.Split(new char[]{'_'});
						int num			= int.Parse(str[0]);

						if (num == 17
						||  num == 18) {
							button.GetComponent<CommonButtonSetting>().ChangeGrayOutMode(true);
						}
					}
					break;
				case TransitMode.Unit_SellAddMulti:

					// Drops any selected character whose favorite_flag is not 0 before the sell
					// list is built. The loop walks backwards so that, if RemoveSelectChara
					// shrinks this list, the indices still to be visited stay valid.
					for (int d = mpb.ed.selectCharaNoList.Count - 1; d > -1; d--) {
						var selectNo			= mpb.ed.selectCharaNoList[d];
						var selectChara			= mpb.ed.GetPlayerCharaData(selectNo);
						if (selectChara.favorite_flag != 0) {
							mpb.ed.RemoveSelectChara(selectNo);
						}
					}
					
					LoadPrevSortState((int)inMode);

					filter = new UnitFilter();
					filter.SetAttributes(upm.dataPageSort.state.data.filterAttrs);
					filter.SetRares(upm.dataPageSort.state.data.filterRares);
					currentMaxListNum				= list.Count;
					dataPageTop.list .Initialize	(
															mpb,
															currentMaxListNum,
															list,
															(InfiniteScrollItemBase.SortType)upm.dataPageSort.state.data.sortType,
															(InfiniteScrollItemBase.SortOrder)upm.dataPageSort.state.data.sortOrder,
															filter
														);

					foreach (var button in upm.dataPageTypeSort.buttons)
					{
						var item		= button.gameObject;
						string[] str	= item.name.Split(new char[]{'_'});
						int num			= int.Parse(str[0]);

						if (num == 17
						||  num == 18) {
							button.GetComponent<CommonButtonSetting>().ChangeGrayOutMode(true);
						}
					}
					break;

				/* キャラ数が少ない場合の処理（簡易調整モード/パーティ指揮官選択） */
				case TransitMode.Unit_LocationSelectOne:
				case TransitMode.Unit_LocationSelectOne_Mission_Solo:
				case TransitMode.Unit_LocationSelectOne_Mission_Host:
				case TransitMode.Unit_LocationSelectOne_Mission_Guest:
				case TransitMode.Unit_PvPSelectOne:
					LoadPrevSortState((int)inMode);

					filter = new UnitFilter();
					filter.SetAttributes(upm.dataPageSort.state.data.filterAttrs);
					filter.SetRares(upm.dataPageSort.state.data.filterRares);
					currentMaxListNum				= list.Count;
					dataPageTop.list .Initialize	(
															mpb,
															currentMaxListNum,
															list,
															(InfiniteScrollItemBase.SortType)upm.dataPageSort.state.data.sortType,
															(InfiniteScrollItemBase.SortOrder)upm.dataPageSort.state.data.sortOrder,
															filter
														);

					foreach (var button in upm.dataPageTypeSort.buttons)
					{
						var item		= button.gameObject;
						string[] str	= item.name.Split(new char[]{'_'});
						int num			= int.Parse(str[0]);

						if (num == 17
						||  num == 18) {
							button.GetComponent<CommonButtonSetting>().ChangeGrayOutMode(true);
						}
					}
					break;

				case TransitMode.Unit_Album_Top:
					LoadPrevSortState((int)inMode);
					filter = new UnitFilter();
					filter.SetAttributes(upm.dataPageSort.state.data.filterAttrs);
					filter.SetRares(upm.dataPageSort.state.data.filterRares);
					// The album lists albumUnits instead of the owned characters. Its count is
					// used as the list size.
					currentMaxListNum = mpb.ed.albumUnits.Count;
					dataPageTop.list.Initialize (
						mpb,
						currentMaxListNum,
						mpb.ed.albumUnits,
						(InfiniteScrollItemBase.SortType)upm.dataPageSort.state.data.sortType,
						(InfiniteScrollItemBase.SortOrder)upm.dataPageSort.state.data.sortOrder,
						filter
					);

					foreach (var button in upm.dataPageTypeSort.buttons)
					{
						var item		= button.gameObject;
						string[] str	= item.name.Split(new char[]{'_'});
						int num			= int.Parse(str[0]);

						// The album grays out a different set of sort prefixes and leaves 18
						// usable. 18 is also the default sortType that LoadPrevSortState gives the
						// album.
						if (num == 1
						||  num == 7
						||  num == 8
						||  num == 9
						||  num == 10
						||  num == 11
						||  num == 15
						) {
							button.GetComponent<CommonButtonSetting>().ChangeGrayOutMode(true);
						}
					}
					mpb.ed.ClearLongPressCharaDataDetail();
					break;
				case TransitMode.Unit_Top:
				case TransitMode.Unit_ModeSelect:
				case TransitMode.Unit_Sort:
				case TransitMode.Unit_TypeSort:
				case TransitMode.Unit_TypeFilter:
				default:
					/* それでない場合（basicがここにくる） */
					LoadPrevSortState((int)TransitMode.Unit_Top);

					filter = new UnitFilter();
					filter.SetAttributes(upm.dataPageSort.state.data.filterAttrs);
					filter.SetRares(upm.dataPageSort.state.data.filterRares);
					currentMaxListNum				= list.Count;
					dataPageTop.list .Initialize	(
															mpb,
															currentMaxListNum,
															list,
															(InfiniteScrollItemBase.SortType)upm.dataPageSort.state.data.sortType,
															(InfiniteScrollItemBase.SortOrder)upm.dataPageSort.state.data.sortOrder,
															filter
														);

					foreach (var button in upm.dataPageTypeSort.buttons)
					{
						var item		= button.gameObject;
						string[] str	= item.name.Split(new char[]{'_'});
						int num			= int.Parse(str[0]);

						if (num == 17
						||  num == 18) {
							button.GetComponent<CommonButtonSetting>().ChangeGrayOutMode(true);
						}
					}
					mpb.ed.ClearLongPressCharaDataDetail();
					break;
			}

			// Checks transitParam.to rather than inMode. The album shows its collected count over
			// albumUnits.Count, while other modes show owned characters over chara_list_max, for
			// example "45/100".
			if (mpb.ed.transitParam.to == (uint)TransitMode.Unit_Album_Top)
			{
				dataPageTop.haveNum.gameObject.SetActive(false);
				dataPageTop.haveNameNum.gameObject.SetActive(false);
				dataPageTop.albumNameNum.gameObject.SetActive(true);
				dataPageTop.albumNum.gameObject.SetActive(true);
				dataPageTop.albumNum.text = string.Concat(mpb.ed.getPlayerAlbumCount, "/", mpb.ed.albumUnits.Count);
			}
			else
			{
				dataPageTop.haveNum.gameObject.SetActive(true);
				dataPageTop.haveNameNum.gameObject.SetActive(true);
				dataPageTop.albumNameNum.gameObject.SetActive(false);
				dataPageTop.albumNum.gameObject.SetActive(false);
				dataPageTop.haveNum.text = string.Concat(mpb.ed.userInfo.playerData.u_chara.Count, "/", mpb.ed.userInfo.playerData.u_status.chara_list_max);
			}
			dataPageTop.sortLabel.text = mpb.ed.GetLanguageData(
				InfiniteScrollItemBase.GetLanguageIdFromSortType(
					(InfiniteScrollItemBase.SortType)upm.dataPageSort.state.data.sortType
				)
			);
			dataPageTop.sortButtonSetting.SetLabelText(
				mpb.ed.GetLanguageData(
					InfiniteScrollItemBase.GetLanguageIdFromSortOrder(
						(InfiniteScrollItemBase.SortOrder)upm.dataPageSort.state.data.sortOrder
					)
				)
			);

			// The scroll jumps back only when the mode differs from the one last handled and this
			// is not a scene back. For example, going from Unit_Top to Unit_Album_Top resets it,
			// while re-entering the same mode or coming back uses ResetSceneBack.
			bool changed = currentTransitMode != inMode;
			currentTransitMode = inMode;
			if (!mpb.sm.isSceneBack && changed) {
				dataPageTop.list.SetActiveScrollBar(true);
				dataPageTop.list.ResetScrollPosition();
			} else {
				dataPageTop.list.ResetSceneBack();
				dataPageTop.list.SetActiveScrollBar(true);
			}
}

/// <summary>
/// The list is destroyed only when the tweens have just changed and are now off. An End that leaves
/// this page's tweens on keeps the list alive.
/// </summary>
public override void End ()
{
			base.End();

			if (isTweensOnChanged) {
				if (!isTweensOn()) {	// tweens の out を開始した場合
					dataPageTop.list.SetActiveScrollBar(false);
					dataPageTop.list.Destroy();
				}
			}
}

public override void Update ()
{
			base.Update();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_Top
			|| transitMode == TransitMode.Unit_Sort
			|| transitMode == TransitMode.Unit_TypeSort
			|| transitMode == TransitMode.Unit_TypeFilter
			|| transitMode == TransitMode.Unit_LocationNoSelectOne
			|| transitMode == TransitMode.Unit_LocationSelectOne_Mission_Solo
			|| transitMode == TransitMode.Unit_LocationSelectOne_Mission_Host
			|| transitMode == TransitMode.Unit_LocationSelectOne_Mission_Guest
			|| transitMode == TransitMode.Unit_LocationSelectOne
			|| transitMode == TransitMode.Unit_LocationAddMulti
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Solo
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Host
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Guest
			|| transitMode == TransitMode.Unit_PvPNoSelectOne
			|| transitMode == TransitMode.Unit_PvPSelectOne
			|| transitMode == TransitMode.Unit_PvPAddMulti
			|| transitMode == TransitMode.Unit_MixSelect
			|| transitMode == TransitMode.Unit_MixAddMulti
			|| transitMode == TransitMode.Unit_Album_Top
			|| transitMode == TransitMode.Unit_EvolveSelect
			|| transitMode == TransitMode.Unit_SellAddMulti
			|| transitMode == TransitMode.Unit_SellRareConfirm
			|| transitMode == TransitMode.Unit_SellConfirm
			;
}

protected override void OnChange (System.Boolean isOn)
{
			this.isOn		= isOn;
			prevTween		= false;

			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
}

/// <summary>
/// Loads the saved state for one mode, keyed "Unit_" plus the mode number. A mode with no entry
/// gets the sort tab in up order, with sortType 18 for the album and 0 for every other mode. That
/// default is added and saved at once, so later visits find it.
/// </summary>
public void LoadPrevSortState (System.Int32 _transit)
{
			if (mpb.ed.userInfo.sfStates.ContainsKey("Unit_" + _transit)) {
				upm.dataPageSort.state.data = mpb.ed.userInfo.sfStates["Unit_" + _transit];
				upm.dataPageSort.state.Keep();
			} else {
				var data = new InfiniteScrollItemBase.SFState.Data();
				if (_transit == (int)TransitMode.Unit_Album_Top)
				{
					data.sortOrFilter = 0;
					data.sortType = 18;
					data.sortOrder = 0;
				}
				else
				{
					data.sortOrFilter = 0;
					data.sortType = 0;
					data.sortOrder = 0;
				}
				upm.dataPageSort.state.data = data;
				upm.dataPageSort.state.Keep();
				mpb.ed.userInfo.sfStates.Add("Unit_" + _transit, data);
				mpb.ed.userInfo.Save(0);
			}
}

}

[Serializable]
public class DataPageTypeFilter
{
 public List<UISprite> attrButtons;
 public List<UISprite> rareButtons;
public DataPageTypeFilter ()
{
}
}

/// <summary>
/// Filter tab page, on only in Unit_TypeFilter. It toggles the common system collider like
/// PageSort.
/// </summary>
public class PageTypeFilter : PageBase
{
 private UnitPageManager.DataPageTypeFilter pageTypeFilter {get { return upm.dataPageTypeFilter; }}
public PageTypeFilter (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
}

public override void End ()
{
			base.End();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
}

public override void Update ()
{
			base.Update();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_TypeFilter
			;
}

protected override void OnChange (System.Boolean isOn)
{
			this.isOn		= isOn;
			prevTween		= false;

			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
}

/// <summary>
/// The loop runs over the array length, so attrButtons must hold at least that many entries.
/// </summary>
public void SetAllEnableAttrButtons (System.Boolean[] _attrAvailability)
{
			for (int a = 0; a < _attrAvailability.Length; a++) {
				SetEnableAttributeButton(a, _attrAvailability[a]);
			}
}

/// <summary>
/// Same length rule as the attribute version. Selected rarities use panelOn and the rest use
/// panelOff.
/// </summary>
public void SetAllEnableRareButtons (System.Boolean[] _rareAvailability)
{
			for (int a = 0; a < _rareAvailability.Length; a++) {
				if (_rareAvailability[a]) {
					pageTypeFilter.rareButtons[a].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOn, true);
				} else {
					pageTypeFilter.rareButtons[a].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff, false);
				}
			}
}

/// <summary>
/// A null list entry is skipped. A non-null button must have a child named "Light", which is shown
/// with a white tint when selected and hidden with a gray tint when not.
/// </summary>
public void SetEnableAttributeButton (System.Int32 _index, System.Boolean _flag)
{
			if (pageTypeFilter.attrButtons[_index] == null) {
				return;
			}

			GameObject obj = pageTypeFilter.attrButtons[_index].transform.Find("Light").gameObject;
			if (_flag) {
				pageTypeFilter.attrButtons[_index].color = Color.white;
				obj.SetActive(true);
			} else {
				pageTypeFilter.attrButtons[_index].color = Color.gray;
				obj.SetActive(false);
			}
}

/// <summary>
/// A null rarity button is skipped. Otherwise panelOn marks it as selected and panelOff as not
/// selected.
/// </summary>
public void SetEnableRareButton (System.Int32 _index, System.Boolean _flag)
{
			if (pageTypeFilter.rareButtons[_index] == null) {
				return;
			}
			if (_flag) {
				pageTypeFilter.rareButtons[_index].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOn, true);
			} else {
				pageTypeFilter.rareButtons[_index].GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff, false);
			}		
}

/// <summary>
/// Iterates over the button lists, not the state arrays, so every configured button is updated even
/// if the arrays are shorter.
/// </summary>
public void SetEnableAllButtons (System.Boolean _flag)
{
		for (int a = 0; a < pageTypeFilter.attrButtons.Count; a++) {
			SetEnableAttributeButton(a, _flag);
		}

		for (int r = 0; r < pageTypeFilter.rareButtons.Count; r++) {
			SetEnableRareButton(r, _flag);
		}
}

}

/// <summary>
/// Sort-type buttons. Each object's name must begin with an integer, ended by an underscore or by
/// the end of the name, because both PageTypeSort and PageTop parse that prefix.
/// </summary>
[Serializable]
public class DataPageTypeSort
{
 public List<UISprite> buttons;
public DataPageTypeSort ()
{
}
}

/// <summary>
/// Sort tab page, on only in Unit_TypeSort. Its constructor turns every sort button to panelOff
/// when the page is registered.
/// </summary>
public class PageTypeSort : PageBase
{
 private UnitPageManager.DataPageTypeSort pageTypeSort {get { return upm.dataPageTypeSort; }}
public PageTypeSort (ManagerPageBase mpb, Transform root) : base (mpb, root)
{

		foreach (UISprite button in pageTypeSort.buttons)
		{
			button.GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff, false);
		}
}
public override void Start ()
{
			base.Start ();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
}

public override void End ()
{
			base.End();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
}

public override void Update ()
{
			base.Update();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_TypeSort
			;
}

protected override void OnChange (System.Boolean isOn)
{
			this.isOn		= isOn;
			prevTween		= false;

			if (tweens != null) {
				foreach (Tween tween in tweens) {
					tween.isOn = this.isOn;
				}
			}
}

/// <summary>
/// Exactly the buttons whose name prefix equals the id are set to panelOn. For id 3, "3_x" is on
/// and every other button is off; an id with no match leaves all of them off.
/// </summary>
public void GrayoutButtons (System.Int32 _id)
{
			foreach (var button in pageTypeSort.buttons) {
				string[] strs = button.gameObject.name.Split(new char[]{'_'});

				if (int.Parse(strs[0]) != _id) {
					button.GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOff, false);
				} else {
					button.GetComponent<CommonButtonSetting>().SetButtonType(CommonButtonSetting.ButtonType.panelOn, true);
				}
			}
}

}

[Serializable]
public class DataPageUnitAddMulti
{
 public UnitAddMulti unitAddMulti;
public DataPageUnitAddMulti ()
{
}
}

/// <summary>
/// Location add-multi panel, on for the plain mode and its three mission variants. Start re-runs
/// the panel's SetState each time it is entered.
/// </summary>
[Serializable]
public class PageUnitAddMulti : PageBase
{
 private UnitPageManager.DataPageUnitAddMulti pageUnitAddMulti {get { return upm.dataPageUnitAddMulti; }}
 private UnitPageManager.DataPageTop dataPageTop {get { return upm.dataPageTop; }}
public PageUnitAddMulti (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			pageUnitAddMulti.unitAddMulti.SetState();
}

public override void End ()
{
			base.End ();
}

public override void Update ()
{
			base.Update ();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_LocationAddMulti
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Solo
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Host
			|| transitMode == TransitMode.Unit_LocationAddMulti_Mission_Guest
			;
}

}

[Serializable]
public class DataPageUnitMixAddMulti
{
 public UnitMixMulti unitMixMulti;
public DataPageUnitMixAddMulti ()
{
}
}

/// <summary>
/// Mix add-multi panel. Start refreshes the unit list through mpb.um before SetState, and End is
/// left empty.
/// </summary>
[Serializable]
public class PageUnitMixAddMulti : PageBase
{
 private UnitPageManager.DataPageUnitMixAddMulti pageUnitMixAddMulti {get { return upm.dataPageUnitMixAddMulti; }}
 private UnitPageManager.DataPageTop dataPageTop {get { return upm.dataPageTop; }}
public PageUnitMixAddMulti (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			mpb.um.RefreshUnitList(SceneList.SceneUnit);

			pageUnitMixAddMulti.unitMixMulti.SetState();
}

public override void End ()
{
}

public override void Update ()
{
			base.Update ();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_MixAddMulti
			;
}

}

[Serializable]
public class DataPageUnitPvPAddMulti
{
 public UnitPvPAddMulti unitPvPAddMulti;
public DataPageUnitPvPAddMulti ()
{
}
}

/// <summary>
/// PvP add-multi panel, on only in Unit_PvPAddMulti. Start re-runs SetState.
/// </summary>
[Serializable]
public class PageUnitPvPAddMulti : PageBase
{
 private UnitPageManager.DataPageUnitPvPAddMulti pageUnitPvPAddMulti {get { return upm.dataPageUnitPvPAddMulti; }}
 private UnitPageManager.DataPageTop dataPageTop {get { return upm.dataPageTop; }}
public PageUnitPvPAddMulti (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			pageUnitPvPAddMulti.unitPvPAddMulti.SetState();
}

public override void End ()
{
			base.End ();
}

public override void Update ()
{
			base.Update ();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_PvPAddMulti
			;
}

}

[Serializable]
public class DataPageUnitSellAddMulti
{
 public UnitSellMulti unitSellMulti;
public DataPageUnitSellAddMulti ()
{
}
}

/// <summary>
/// Sell add-multi panel. It stays on through both sell confirmations, so the selection panel
/// remains under the dialog.
/// </summary>
[Serializable]
public class PageUnitSellAddMulti : PageBase
{
 private UnitPageManager.DataPageUnitSellAddMulti pageUnitSellAddMulti {get { return upm.dataPageUnitSellAddMulti; }}
 private UnitPageManager.DataPageTop dataPageTop {get { return upm.dataPageTop; }}
public PageUnitSellAddMulti (ManagerPageBase mpb, Transform root) : base (mpb, root)
{
}
public override void Start ()
{
			base.Start ();

			pageUnitSellAddMulti.unitSellMulti.SetState();
}

public override void End ()
{
			base.End ();
}

public override void Update ()
{
			base.Update ();
}

public override System.Boolean isOnTransitMode (TransitMode transitMode)
{
			return transitMode == TransitMode.Unit_SellAddMulti
			|| transitMode == TransitMode.Unit_SellRareConfirm
			|| transitMode == TransitMode.Unit_SellConfirm
			;
}

}
}
