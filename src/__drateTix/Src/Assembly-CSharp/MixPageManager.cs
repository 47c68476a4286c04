/*
 * Runs the unit mix scene. One top page shows the base unit and the materials, and two
 * confirmation pages show lists of characters in shared dialogs. Pressing start walks a chain of
 * checks: level cap, favourite materials, plus cap, luck cap, then rare materials. Each check
 * either goes on or opens a dialog whose no answer returns to Mix_Top. Passing every check sends
 * the growth request and, on an accepted status, loads the unit detail scene. The mixStart flag
 * blocks material reselection once a request is sent, and OnEnable clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class MixPageManager : ManagerPageBase
{
	/// <summary>
	/// Holds the arguments given to PageMixFavoriteConfirm.Open until the page's Start reads them.
	/// </summary>
	public class DataPageMixFavoriteConfirm
	{
		public Action callback;

		public List<ulong> charas = new List<ulong>();

		public string title = string.Empty;

		public string body = string.Empty;
	}

	[Serializable]
	public class PageMixFavoriteConfirm : PageBase
	{
		public DataPageMixFavoriteConfirm MixFavoriteConfirm { get; set; }

		public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// Start dereferences MixFavoriteConfirm, so Open must have run before the transition
			// starts this page. The caller's callback runs before the dialog's close action.
			mpb.cm.pageManager.pageMixFavoriteConfirm.Open(MixFavoriteConfirm.charas, MixFavoriteConfirm.title, MixFavoriteConfirm.body, delegate(System.Action closeDialog)
			{
				MixFavoriteConfirm.callback();
				closeDialog();
			});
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
			return TransitMode.Mix_FavoriteConfirm == transitMode;
		}

		public void Open(List<ulong> _charas, string _title, string _body, Action _callback)
		{
			MixFavoriteConfirm = new DataPageMixFavoriteConfirm();
			MixFavoriteConfirm.charas = _charas;
			MixFavoriteConfirm.title = _title;
			MixFavoriteConfirm.body = _body;
			MixFavoriteConfirm.callback = _callback;
			// Open stores the data first, then transitions to Mix_FavoriteConfirm, which leads to
			// Start reading that data.
			mpb.sm.TransitTo(TransitMode.Mix_FavoriteConfirm, false, false);
		}

		/// <summary>
		/// Records the new on state, resets prevTween and pushes the state to every tween, if any
		/// exist.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	public class DataPageMixRareConfirm
	{
		public Action yesCallback;

		public Action noCallback;

		public List<ulong> charas = new List<ulong>();

		public string title = string.Empty;

		public string body = string.Empty;
	}

	[Serializable]
	public class PageMixRareConfirm : PageBase
	{
		public DataPageMixRareConfirm MixRareConfirm { get; set; }

		public PageMixRareConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The yes and no buttons each run the caller's matching action before closing the
			// dialog.
			mpb.cm.pageManager.pageMixRareConfirm.Open(MixRareConfirm.charas, MixRareConfirm.title, MixRareConfirm.body, delegate(System.Action closeDialogYes)
			{
				MixRareConfirm.yesCallback();
				closeDialogYes();
			}, delegate(System.Action closeDialogNo)
			{
				MixRareConfirm.noCallback();
				closeDialogNo();
			});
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
			return TransitMode.Mix_RareConfirm == transitMode;
		}

		public void Open(List<ulong> _charas, string _title, string _body, Action _yesCallback, Action _noCallback)
		{
			MixRareConfirm = new DataPageMixRareConfirm();
			MixRareConfirm.charas = _charas;
			MixRareConfirm.title = _title;
			MixRareConfirm.body = _body;
			MixRareConfirm.yesCallback = _yesCallback;
			MixRareConfirm.noCallback = _noCallback;
			mpb.sm.TransitTo(TransitMode.Mix_RareConfirm, false, false);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	[Serializable]
	public class DataPageMixTop
	{
		public MixBaseUnitDetail mixUnitDetail;

		public MixMaterialBoard mixMaterialBoard;

		public CommonButtonSetting CbsMixStartButton;

		public UILabel ButtonLabel;
	}

	[Serializable]
	public class PageMixTop : PageBase
	{
		public DataPageMixTop _dataPageMixTop => mxpm.dataPageMixTop;

		public PageMixTop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			UpdateParam();
		}

		/// <summary>
		/// Clears earlier mix results and refreshes both panels from the current selection. The
		/// start button is greyed out when no material is chosen or the player's coins are below
		/// the mix cost.
		/// </summary>
		public void UpdateParam()
		{
			mpb.ed.ResetMixResultData();
			_dataPageMixTop.mixUnitDetail.Initialize(mpb.ed.selectCharaData);
			_dataPageMixTop.mixMaterialBoard.Initialize(mpb.ed.selectCharaNoList);
			if (mpb.ed.selectCharaNoList.Count == 0 || mpb.ed.getPlayerCoin < mpb.ed.getMixCost)
			{
				_dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(true);
			}
			else
			{
				_dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(false);
			}
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Returns true for Mix_Top and for both confirmation modes, so the top page counts as
			// on while either dialog is shown.
			if (transitMode != TransitMode.Mix_Top && transitMode != TransitMode.Mix_RareConfirm)
			{
				return TransitMode.Mix_FavoriteConfirm == transitMode;
			}
			return true;
		}
	}

	public Transform rootPageMixTop;

	public Transform rootPagePageMixRareConfirm;

	public Transform rootPagePageMixFavoriteConfirm;

	public PageMixTop pageMixTop;

	public PageMixRareConfirm pageMixRareConfirm;

	public PageMixFavoriteConfirm pageMixFavoriteConfirm;

	/// <summary>
	/// Set by MixStart and cleared by OnEnable. While it is true, OnClickSelectMaterialCharas does
	/// nothing.
	/// </summary>
	private bool mixStart;

	public DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm;

	public DataPageMixRareConfirm dataPageMixRareConfirm;

	public DataPageMixTop dataPageMixTop;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneMix);
	}

	/// <summary>
	/// Waits frame by frame for common initialisation, registers the three pages, and then, after
	/// the scene fade, goes to Mix_Top or to whatever mode CheckStartTransitMode picks from
	/// transitParam.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		pages.AddPage(pageMixTop = new PageMixTop(this, rootPageMixTop));
		pages.AddPage(pageMixRareConfirm = new PageMixRareConfirm(this, rootPagePageMixRareConfirm));
		pages.AddPage(pageMixFavoriteConfirm = new PageMixFavoriteConfirm(this, rootPagePageMixFavoriteConfirm));
		cm.SceneFadeOut(delegate
		{
			TransitPage(CheckStartTransitMode(TransitMode.Mix_Top, ed.transitParam));
			isReady = true;
		});
	}

	private void OnEnable()
	{
		mixStart = false;
		// Before common initialisation the Start coroutine does this work instead, so the
		// transition is not run twice.
		if (SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(delegate
			{
				TransitPage(CheckStartTransitMode(TransitMode.Mix_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	public void OnClickChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect);
	}

	public void OnClickMaterialAllClearButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// After clearing the selection, UpdateParam redraws both panels and greys out the start
		// button.
		ed.ClearAllSelectCharaData();
		pageMixTop.UpdateParam();
	}

	public void OnClickSelectMaterialCharas()
	{
		if (!mixStart)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixAddMulti);
		}
	}

	/// <summary>
	/// If any selected material is a favourite, it opens a dialog whose only action closes it and
	/// returns to Mix_Top. It then returns false, which stops the start chain there.
	/// </summary>
	private bool CheckFavoriteChara()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		List<ulong> selectFavoriteCharas = ed.GetSelectFavoriteCharas();
		if (selectFavoriteCharas.Count > 0)
		{
			pageMixFavoriteConfirm.Open(selectFavoriteCharas, ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_560"), delegate
			{
				cm.pageManager.pageMixFavoriteConfirm.Close();
				sm.TransitTo(TransitMode.Mix_Top);
			});
			return false;
		}
		return true;
	}

	/// <summary>
	/// With no rare characters, it calls _successed at once. Otherwise the dialog calls _successed
	/// on yes, and clears check and calls _failed on no. The returned value is whatever check holds
	/// when the method returns.
	/// </summary>
	private bool CheckSelectRareChara(List<ulong> _charas, Action _successed, Action _failed)
	{
		bool check = true;
		if (_charas.Count < 1)
		{
			_successed();
		}
		else
		{
			string title = ed.GetLanguageData("common_name_248");
			// The 3 placed into the text is the same threshold passed to GetSelectRareCharas in
			// the start chain.
			string body = string.Format(ed.GetLanguageData("system_2"), 3u);
			pageMixRareConfirm.Open(_charas, title, body, delegate
			{
				_successed();
			}, delegate
			{
				check = false;
				_failed();
			});
		}
		return check;
	}

	/// <summary>
	/// With no base unit selected, it returns false and runs neither callback. Otherwise it
	/// continues directly, or asks first when the base unit is already at its level cap.
	/// </summary>
	private bool CheckCharaLevelMax(Action _successed, Action _failed)
	{
		if (ed.selectCharaData == null)
		{
			return false;
		}
		bool check = true;
		bool flag = ed.IsLevelMax(ed.selectCharaData.chara_no);
		if (!flag)
		{
			_successed();
		}
		else
		{
			cm.OpenCommonDialog(CommonManager.CommonDialogType.LvMaxCharaMixConfirmation, delegate(System.Action yesDialog)
			{
				yesDialog();
				_successed();
			}, delegate(System.Action noDialog)
			{
				check = false;
				noDialog();
				_failed();
			});
		}
		return check;
	}

	private bool CheckCharaPlusMax(Action _successed, Action _failed)
	{
		if (ed.selectCharaData == null)
		{
			return false;
		}
		bool check = true;
		// The third result is discarded. Only the HP and minimum-power results are used.
		ed.IsOverPlusValue(ed.selectCharaData.chara_no, out var isOverHp, out var isOverPowerMin, out var _);
		// A flag counts only when the value is over and its plus stat is at its maximum. The four
		// combinations choose no dialog, the HP dialog, the power dialog or the combined dialog.
		isOverHp &= ed.IsPlusSMax(ed.selectCharaData.chara_no);
		isOverPowerMin &= ed.IsPlusAMax(ed.selectCharaData.chara_no);
		if (!isOverHp && !isOverPowerMin)
		{
			_successed();
		}
		else if (isOverHp && !isOverPowerMin)
		{
			cm.OpenCustumDialog(CommonManager.CommonDialogType.HpMaxCharaMixConfirmation, delegate(System.Action yesDialog)
			{
				yesDialog();
				_successed();
			}, delegate(System.Action noDialog)
			{
				check = false;
				noDialog();
				_failed();
			});
		}
		else if (!isOverHp && isOverPowerMin)
		{
			cm.OpenCustumDialog(CommonManager.CommonDialogType.PowerMaxCharaMixConfirmation, delegate(System.Action yesDialog)
			{
				yesDialog();
				_successed();
			}, delegate(System.Action noDialog)
			{
				check = false;
				noDialog();
				_failed();
			});
		}
		else
		{
			cm.OpenCustumDialog(CommonManager.CommonDialogType.PlusMaxCharaMixConfirmation, delegate(System.Action yesDialog)
			{
				yesDialog();
				_successed();
			}, delegate(System.Action noDialog)
			{
				check = false;
				noDialog();
				_failed();
			});
		}
		return check;
	}

	private bool CheckCharaLuckMax(Action _successed, Action _failed)
	{
		if (ed.selectCharaData == null)
		{
			return false;
		}
		bool check = true;
		bool flag = ed.IsLuckMax(ed.selectCharaData.chara_no);
		// The dialog appears only when luck is at its maximum and also over.
		flag &= ed.IsOverLuck(ed.selectCharaData.chara_no);
		if (!flag)
		{
			_successed();
		}
		else
		{
			cm.OpenCommonDialog(CommonManager.CommonDialogType.LuckMaxCharaMixConfirmation, delegate(System.Action yesDialog)
			{
				yesDialog();
				_successed();
			}, delegate(System.Action noDialog)
			{
				check = false;
				noDialog();
				_failed();
			});
		}
		return check;
	}

	/// <summary>
	/// The checks run in nested order: level cap, favourites, plus cap, luck cap, rare materials,
	/// then MixStart. Every no path closes the rare confirmation page and returns to Mix_Top. The
	/// boolean results are ignored, so progress comes only from the callbacks.
	/// </summary>
	public void OnClickMixStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (CheckCharaLevelMax(delegate
		{
			if (CheckFavoriteChara())
			{
				if (CheckCharaPlusMax(delegate
				{
					if (CheckCharaLuckMax(delegate
					{
						// The argument 3 is the rarity threshold, matching the number shown in the
						// rare confirmation text.
						List<ulong> list = ed.GetSelectRareCharas(3u);
						bool check = CheckSelectRareChara(list, delegate
						{
							MixStart(list);
						}, delegate
						{
							cm.pageManager.pageMixRareConfirm.Close();
							sm.TransitTo(TransitMode.Mix_Top);
						});
					}, delegate
					{
						cm.pageManager.pageMixRareConfirm.Close();
						sm.TransitTo(TransitMode.Mix_Top);
					}))
					{
					}
				}, delegate
				{
					cm.pageManager.pageMixRareConfirm.Close();
					sm.TransitTo(TransitMode.Mix_Top);
				}))
				{
				}
			}
		}, delegate
		{
			cm.pageManager.pageMixRareConfirm.Close();
			sm.TransitTo(TransitMode.Mix_Top);
		}))
		{
		}
	}

	public void MixStart(List<ulong> charas)
	{
		mixStart = true;
		List<uint> list = new List<uint>();
		// Sends the id of every non-null growth campaign entry along with the base unit, the
		// materials and the cost.
		foreach (GrowthCampData value in nm.startUpData.m_camp_growth.Values)
		{
			if (value != null)
			{
				list.Add(value.camp_growth_id);
			}
		}
		nm.CharaGrowth(ed.selectCharaData.chara_no, ed.selectCharaNoList.ToArray(), ed.getMixCost, list.ToArray(), delegate(CommonData res)
		{
			// Only a response that IsConflictResponseOk accepts moves on to the result view. Any
			// other status leaves the scene as it is, with mixStart still true.
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Mix_UXView);
			}
		});
	}

	/// <summary>
	/// The OK and Cancel buttons only play the select sound.
	/// </summary>
	public void OnClickMixOkButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
	}

	public void OnClickMixCancelButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
	}
}
