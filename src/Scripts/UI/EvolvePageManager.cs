/*
 * Drives the evolve scene's page flow through a top page and a confirmation page. The top page
 * fills the base, result and material panels from the selected character, and the confirmation
 * page wraps the shared rare-material dialog. Start waits for common initialization, registers
 * both pages, then fades and transits to the start page; OnEnable repeats the fade and transit
 * when initialization is already done. Pressing evolve either sends the request at once or routes
 * through the confirmation page, whose callbacks decide whether it is sent.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net;

public partial class EvolvePageManager : ManagerPageBase
{
	public Transform rootPageEvolveTop;
	public Transform rootPageEvolveRareConfirm;

	/// <summary>
	/// Holds what one confirmation needs. Open builds a fresh instance each time, so values from an
	/// earlier dialog are not carried over.
	/// </summary>
	public class DataPageEvolveRareConfirm
	{
		public System.Collections.Generic.List<ulong> charas = new System.Collections.Generic.List<ulong>();	// 確認ダイアログに表示するキャラ
		public string title = string.Empty;						// 確認ダイアログのタイトル
		public string body = string.Empty;						// 確認ダイアログの本文
		public Action yesCallback = null;							// はいが押されたらここを呼んでください
		public Action noCallback = null;								// いいえが押されたらここを呼んでください
	}
	
	[System.Serializable]
	public class PageEvolveRareConfirm : PageBase
	{
		public PageEvolveRareConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}
		
		public DataPageEvolveRareConfirm EvolveRareConfirm { get; set; }

		/// <summary>
		/// Depends on Open having set EvolveRareConfirm first. Each dialog button runs the stored
		/// callback before closing the dialog.
		/// </summary>
		public override void Start()
		{
			base.Start();
			// 確認ダイアログを開く
			mpb.cm.pageManager.pageMixRareConfirm.Open(
				EvolveRareConfirm.charas,
				EvolveRareConfirm.title,
				EvolveRareConfirm.body,
				closeDialogYes => 
				{
					EvolveRareConfirm.yesCallback();
					closeDialogYes();
				},
				closeDialogNo => 
				{
					EvolveRareConfirm.noCallback();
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

		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return ( TransitMode.Evolve_RareConfirm == transitMode );
		}
		
		/// <summary>
		/// Stores the dialog data, then requests the transit to the mode that isOnTransitMode
		/// matches.
		/// </summary>
		public void Open(List<ulong> _charas, string _title, string _body, Action _yesCallback, Action _noCallback) 
		{
			EvolveRareConfirm = new DataPageEvolveRareConfirm();
			EvolveRareConfirm.charas = _charas;
			EvolveRareConfirm.title = _title;
			EvolveRareConfirm.body = _body;
			EvolveRareConfirm.yesCallback = _yesCallback;
			EvolveRareConfirm.noCallback = _noCallback;
			mpb.sm.TransitTo(TransitMode.Evolve_RareConfirm, false, false);
		}
		/// <summary>
		/// Pushes the new on state to every tween of the page and resets prevTween.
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
}

public partial class EvolvePageManager : ManagerPageBase
{
	private PageEvolveRareConfirm pageEvolveRareConfirm;

	public DataPageEvolveRareConfirm dataPageEvolveRareConfirm;
}

public partial class EvolvePageManager : ManagerPageBase
{
	[System.Serializable]
	public class DataPageEvolveTop
	{
		public BaseUnitDetail evolveBaseUnitDetail;

		public EvolveUnitDetail evolveAfterUnitDetail;

		public EvolveMaterialBoard evolveMaterialBoard;

		public CommonButtonSetting CbsEvolveStartButton;

		public UILabel evolveStartButtonLabel;
	}
	
	[System.Serializable]
	public class PageEvolveTop : PageBase
	{
		public PageEvolveTop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}
		
		public DataPageEvolveTop _dataPageEvolveTop { get { return epm.dataPageEvolveTop; } }
		
		
		/// <summary>
		/// Each start of the top page reinitializes all three panels from ed.selectCharaData, so
		/// they follow whichever character is currently selected.
		/// </summary>
		public override void Start()
		{
			base.Start();
			_dataPageEvolveTop.evolveBaseUnitDetail.Initialize(mpb.ed.selectCharaData);
			_dataPageEvolveTop.evolveAfterUnitDetail.Initialize(mpb.ed.selectCharaData);
			_dataPageEvolveTop.evolveMaterialBoard.Initialize(mpb.ed.selectCharaData);
		}
		
		public override void Update()
		{
			base.Update();
		}
		
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return ( TransitMode.Evolve_Top == transitMode );
		}
	}
}

public partial class EvolvePageManager : ManagerPageBase
{
	public DataPageEvolveTop dataPageEvolveTop;
}


public partial class EvolvePageManager : ManagerPageBase
{
	/// <summary>
	/// Polls once per frame until SceneManager.isInitializeCommon is true. isReady is set only
	/// inside the fade callback, after the transit.
	/// </summary>
	IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		
		pages.AddPage(new PageEvolveTop(this, rootPageEvolveTop));
		
		pages.AddPage((pageEvolveRareConfirm = new PageEvolveRareConfirm(this, rootPageEvolveRareConfirm)));
		
		cm.SceneFadeOut(
				()=>
				{
					TransitPage(CheckStartTransitMode(TransitMode.Evolve_Top, ed.transitParam));
					isReady = true;
				}
		);
	}
	
	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneEvolve);
	}

	void OnEnable()
	{
		if (SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(
				()=>
				{
					TransitPage(CheckStartTransitMode(TransitMode.Evolve_Top, ed.transitParam));
					isReady = true;
				}
			);
		}
	}
	
	public void OnClickEvolveButton()
	{
		var charaData = ed.selectCharaData;
		// A missing selection or an id below 1 opens a confirm dialog that reloads from the boot
		// scene instead of evolving.
		if (charaData == null || charaData.chara_id < 1)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, closeDialogOK=>{closeDialogOK();sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);});
			return;
		}
		// レア素材等の確認ダイアログを表示する必要がある場合は呼ぶ
		List<ulong> charas = ed.GetEvolveRareMaterialCharas(charaData.chara_id, 3);
		if (charas.Count < 1)
		{
			// 確認ダイアログいらないので、普通に潰す
			EvolveStart(charaData.chara_id);
		}
		else
		{
			string title = string.Empty;
			string body = string.Empty;	
			title = ed.GetLanguageData("common_name_248"); // 確認
			body = string.Format(ed.GetLanguageData("system_482"), 3u);// 星が3以上の素材カードが含まれています。本当によろしいですか？
			
			//	確認ダイアログを表示して、その後OKだったら合成に進んでほしいよ
			pageEvolveRareConfirm.Open(
				charas,
				title,
				body,
			()=>
			{
				EvolveStart(charaData.chara_id);
			},
			()=>
			{
				// Declining closes the shared dialog and returns to the top page without sending
				// anything.
				cm.pageManager.pageMixRareConfirm.Close();
				sm.TransitTo(TransitMode.Evolve_Top);
			}
			);
			return;
		}
	}
	
	// 進化開始
	public void EvolveStart(uint charaId)
	{
		// Sends the selected character's number, the material list for charaId and the current
		// evolve cost. Only a status that IsConflictResponseOk accepts loads the unit detail
		// scene; otherwise nothing more happens here.
		nm.CharaAwake( 
			ed.selectCharaData.chara_no,
			ed.GetEvolveMaterialCharas(charaId).ToArray(),
			ed.getEvolveCost,
			(res) =>
			{
				if ( NetworkManager.IsConflictResponseOk( (StatusCode)res.status_code ) )
				{
					sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Evolve_UXView);
				}
			} );
	}
	
	public void OnClickEvolveConfirmOk()
	{
	}
	public void OnClickEvolveCancel()
	{
	}
}
