/*
 * Shows the gacha result screen by hosting one result page that drives a DropViewController. Start
 * polls until SceneManager reports common initialization, then enables the footer collider,
 * registers the page and, inside the fade-out callback, transits to it and sets isReady. OnEnable
 * repeats the fade-and-transit step whenever the object is enabled after that initialization. The
 * page sets the drop view to exit after the first card when only one result exists. Its exit
 * callback rebuilds ed.selectGashaData for the gacha type just played and loads the gacha scene in
 * the matching confirm mode.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ガチャ結果ページ
/// </summary>
public class GashaResultPageManager : ManagerPageBase
{
	/// <summary>
	/// ガチャ結果ページのルートオブジェクト
	/// </summary>
	public Transform rootPageGashaResult;
	public DropViewController dropView;
	public DataPageGashaResult dataPageGashaResult;



	/// <summary>
	/// Runs as a coroutine and yields one frame at a time until the common initialization flag is
	/// set; everything after the loop relies on cm and ed being usable.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
			yield return null;

		cm.pageManager.dataPageCommon.FooterColliderEnable(true);

		{
			// The page is added before the fade callback below, so it is registered by the time
			// TransitPage runs.
			pages.AddPage(new PageGashaResult(this,
				this.rootPageGashaResult ,
				this.dropView
				));
		}

		cm.SceneFadeOut(() =>
		{
			// GashaResult_Result is the fallback mode passed to CheckStartTransitMode along with
			// ed.transitParam; isReady is set only after the transit has run.
			this.TransitPage(CheckStartTransitMode(TransitMode.GashaResult_Result, ed.transitParam));

			this.isReady = true;
		});
	}

	private void OnEnable()
	{
		// Skipped on the first enable before initialization, because Start performs the same fade
		// and transit once the flag is set.
		if (SceneManager.isInitializeCommon)
		{
			cm.SceneFadeOut(() =>
			{
				this.TransitPage(CheckStartTransitMode(TransitMode.GashaResult_Result, ed.transitParam));

				this.isReady = true;
			});
		}
	}

	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneGachaResult);
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// ガチャ結果ページデータクラス
	/// </summary>
	[System.Serializable]
	public class DataPageGashaResult
	{
		public GameObject GashaTapLabel;
	}

	/// <summary>
	/// ガチャ結果ページクラス
	/// </summary>
	public class PageGashaResult : PageBase
	{
		DropViewController dvc;

		public PageGashaResult(ManagerPageBase mpb, Transform root,  DropViewController dvc) : base(mpb, root)
		{
			this.dvc = dvc;
			// With firstExit set, a single-result gacha calls the exit callback directly from
			// DropView's FirstNext state instead of returning to the drop list.
			dvc.SetFirstExit(true);
			dvc.tapLabelObject = _pageGashaResult.GashaTapLabel;
			dvc.tapLabelObject.SetActive(false);
			// Rare and Event look up rare gacha data and carry its id and confirm message with the
			// jewel balance; Friend uses friend gacha data, an empty message and the friend point
			// balance. All three keep play_count and used. Any other type returns to Gasha_Top.
			// Close runs after each case.
			dvc.SetExitCallback(()=>
			{
				switch(mpb.ed.selectGashaData.gasha_type) {
				case SelectGashaData.GashaType.Rare: {
					Net.GashaRareData data = mpb.ed.GetRareGashaData(mpb.ed.selectGashaData.gasha_id);

					mpb.ed.selectGashaData = new SelectGashaData(
						SelectGashaData.GashaType.Rare,
						(uint)data.gasha_rare_id,
						mpb.ed.selectGashaData.play_count,
						data.confirm_message,
						mpb.ed.selectGashaData.used,
						mpb.ed.getPlayerJewel
						);

					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm);
				} break;

				case SelectGashaData.GashaType.Friend: {
					Net.GashaFriendData data = mpb.ed.GetFriendGashaData(mpb.ed.selectGashaData.gasha_id);

					mpb.ed.selectGashaData = new SelectGashaData(
						SelectGashaData.GashaType.Friend,
						(uint)data.gasha_friend_id,
						mpb.ed.selectGashaData.play_count,
						string.Empty,
						mpb.ed.selectGashaData.used,
						mpb.ed.getFriendPoint
						);

					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_FriendGashaConfirm);
				} break;

				// Event reads the rare gacha table as well and differs from Rare only in its type
				// and its confirm transit mode.
				case SelectGashaData.GashaType.Event: {
					Net.GashaRareData data = mpb.ed.GetRareGashaData(mpb.ed.selectGashaData.gasha_id);

					mpb.ed.selectGashaData = new SelectGashaData(
						SelectGashaData.GashaType.Event,
						(uint)data.gasha_rare_id,
						mpb.ed.selectGashaData.play_count,
						data.confirm_message,
						mpb.ed.selectGashaData.used,
						mpb.ed.getPlayerJewel
						);

					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_EventGashaConfirm);
				} break;

				default:
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
					break;
				}
				dvc.Close();
			});
		}

		private DataPageGashaResult _pageGashaResult
		{
			get
			{
				return this.grpm.dataPageGashaResult;
			}
		}

		/// <summary>
		/// 開始処理
		/// </summary>
		public override void Start()
		{
			base.Start();

			SingleObject<AudioManager>.instance.BGMPlay("bgm_1_menu_home", SingleObject<ExternalData>.instance.getBgmVolume, true);

			// Initialize starts the drop view's loading and phase machine; playback then advances
			// in DropViewController.Update.
			this.dvc.Initialize();

			cm.pageManager.dataPageCommon.FooterColliderEnable(true);
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (this.isOnChanged)
			{
				if (this.isOn)
				{
					
				}
			}

			if (this.isTweensOnChanged)
			{
				if (!this.isTweensOn())
				{

				}
			}

		}

		/// <summary>
		/// モード遷移チェック
		/// </summary>
		/// <param name="transitMode">遷移モード</param>
		/// <returns>対象モードならtrue</returns>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.GashaResult_Result;
		}
	}
}
