/*
 * Shows the battle result screen as one hand-driven iterator: Open creates UpdateSync and runs its
 * setup, then Update advances it one step per frame and calls NextScene when it ends, unless a
 * tutorial is playing. The sequence fills in sub-missions, payment reward dialogs, coin and
 * experience gauges, rank-up effects and finally the drop list. The taps OnClickDialog and
 * OnClickStartDropAction talk to the running sequence only through the skip and prevDrop flags. It
 * polls these flags while it waits, and it clears skip between phases so that one tap affects only
 * the current phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//
// リザルトダイアログ
//
public class ResultHostDialog : LanguageUtil
{
// SerializeField
	public CommonMissionSpacialRewardItems	missionSpacialRewardItems	= null;

	public GameObject						ResultSubMission			= null;
	public GameObject						ResultReward				= null;
	public GameObject						ResultRankUpParent			= null;
	public GameObject						ResultDropsParent			= null;



// プライベートフィールド
	bool skip;
	/// <summary>
	/// True while the sequence waits for the drop list to start; OnClickStartDropAction clears it.
	/// </summary>
	bool prevDrop;
	/// <summary>
	/// Non-null only while a result sequence is running; Open refuses to start a second one.
	/// </summary>
	System.Collections.IEnumerator	updateEnumerator;


	// UI Replace
	public UILabel BonusMoneyRatioLabel;
	public UILabel MoneyLabel;
	public UILabel ExpBonusRatioLabel;
	public UILabel GetExpLabel;
	public UILabel NowLevelRedLabel;
	public UILabel NowLevelNeedExperience;
	public UISlider ExpSlider;
	public GameObject ResultRankUp;

	public UILabel BeforeRankLabel;
	public UILabel BeforeStaminaLabel;
	public UILabel BeforeDeckCost;

	public UILabel AfterRankLabel;
	public UILabel AfterStaminaLabel;
	public UILabel AfterDeckCost;

	public UILabel AddRankLabel;
	public UILabel AddStaminaLabel;
	public UILabel AddDeckCost;
	public UILabel StaminaMaxLabel;

	public DropViewController dropViewCtrl;

//
// 処理開始
//
public void PageStart()
{
	// Both OK buttons start hidden; the sequence shows the main one only after the gauges finish.
	sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(false);
	sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.okButton.SetActive(false);

	if(dropViewCtrl.IsUpdateStart())
	{
		dropViewCtrl.Initialize();
	}
}

//
// 処理終了
//
public void PageEnd()
{
}

	public void Open()
	{
		// Calling Open again while the sequence runs is ignored, so the animation never restarts
		// halfway.
		if(updateEnumerator != null)
		{
			return;
		}
		updateEnumerator = UpdateSync();
		// The first MoveNext runs all setup up to the first yield at once, so the labels are
		// filled before the next Update.
		updateEnumerator.MoveNext();
	}

	System.Collections.IEnumerator UpdateSync()
	{
		var resultData = ed.missionResultData;

		var missionInfo = ed.GetMissionInfo((uint)ed.userInfo.selectMissionData.mission_id);
		missionSpacialRewardItems.Initialize((uint)ed.userInfo.selectMissionData.mission_id, missionInfo);

		var ux = ResultRankUp.GetComponent<MixUXcontroller>();
		if (!ux) ux = ResultRankUp.AddComponent<MixUXcontroller>();

		// エフェクトズレ対策
		var rankUpTrans = ResultRankUp.transform;
		// Zeroes the world position and then the local x and z, while the local y from the parent
		// transform is kept.
		rankUpTrans.position = Vector3.zero;
		var local = rankUpTrans.localPosition;
		local.x = 0.0f;
		local.z = 0.0f;
		rankUpTrans.localPosition = local;

		ux.StartUp();

		ResultSubMission.SetActive(true);
		ResultReward.SetActive(true);
		ResultRankUpParent.SetActive(false);
		ResultRankUp.SetActive(true);
		ResultDropsParent.SetActive(false);

		var oldSub = resultData.subMissionFlagBefore;
		var nowSub = resultData.subMissionFlagAfter;
		int oldRank = resultData.rankBefore;
		int nowRank = resultData.rankAfter;
		float coin = resultData.getCoin;
		int exp = (int)resultData.getExp;
		float oldExp = resultData.nowExpSum;
		float nowExp = (oldExp + exp);
		var rank = ed.GetRankTable(oldRank);
		// The entry looked up with the table's count serves as the cap; rank-up and gauge filling
		// stop once rank reaches it.
		var maxRank = ed.GetRankTable(ed.rankTable.Count);
		// Reciprocal of the exp needed for this rank, used to map exp to slider 0..1; it falls
		// back to 0 when rank.exp is 0, so there is no division by zero.
		float expInv = 0 < rank.exp ? (1.0f / (float)rank.exp) : (0.0f);
		// Exp already earned inside the current rank. For example, totalExp 300 and exp 100 mean
		// the rank starts at 200, so oldExp 250 gives 50, a need of 50 and a slider at 0.5.
		int expStartLen = (int)oldExp - (int)(rank.totalExp - rank.exp);

		AddRankLabel.text = AddDeckCost.text = AddStaminaLabel.text = "";
		MoneyLabel.text = "0";
		GetExpLabel.text = "0";


		BeforeRankLabel.text = AfterRankLabel.text = rank.rank.ToString();
		BeforeStaminaLabel.text = AfterStaminaLabel.text = rank.stamina.ToString();
		BeforeDeckCost.text = AfterDeckCost.text = rank.cost.ToString();

		NowLevelRedLabel.text = rank.rank.ToString();
		NowLevelNeedExperience.text = (rank.rank < maxRank.rank ? (rank.exp - expStartLen).ToString() : "0");
		ExpSlider.value = (rank.rank < maxRank.rank ? (expStartLen * expInv) : (1.0f));
		StaminaMaxLabel.enabled = false;


		// The format keys are read before languageID is cleared, with a fallback key when none is
		// set.
		var moneyLangID = string.IsNullOrEmpty(BonusMoneyRatioLabel.languageID) ? ("system_535") : BonusMoneyRatioLabel.languageID;
		var expLangID = string.IsNullOrEmpty(ExpBonusRatioLabel.languageID) ? ("system_535") : ExpBonusRatioLabel.languageID;
		BonusMoneyRatioLabel.overflowMethod = ExpBonusRatioLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		BonusMoneyRatioLabel.languageID = ExpBonusRatioLabel.languageID = string.Empty;
		// A bonus ratio is shown only when it is above 1.0; otherwise the label is left empty.
		BonusMoneyRatioLabel.text = 1.0f < resultData.coinBonusRatio ? (string.Format(ed.GetLanguageData(moneyLangID), resultData.coinBonusRatio)) : (string.Empty);
		ExpBonusRatioLabel.text = 1.0f < resultData.expBonusRatio ? (string.Format(ed.GetLanguageData(expLangID), resultData.expBonusRatio)) : (string.Empty);

		// サブミッション
		int subMissionLen = missionInfo.subMission.Count;
		var subUX = new MixUXcontroller[subMissionLen];
		for(int i = 0; i < subMissionLen; i++)
		{
			var sprite = missionSpacialRewardItems.GetSubMissionSprite(i);
			var effect = sprite.GetComponent<MixUXcontroller>();
			if (effect == null) effect = sprite.cachedGameObject.AddComponent<MixUXcontroller>();
			subUX[i] = effect;
			effect.StartUp();

			// Sub-missions already cleared before this battle are shown at once in their final
			// state, without waiting.
			if(oldSub[i])
			{
				missionSpacialRewardItems.SetSubMissionEnable(i, true);
				missionSpacialRewardItems.SetSubMissionIconEnable(i, true);
				missionSpacialRewardItems.SetSubMissionSpriteName(i, true);
				effect.PlayMissionUX(i, true, null);
			}
			else
			{
				missionSpacialRewardItems.SetSubMissionEnable(i, false);
				missionSpacialRewardItems.SetSubMissionIconEnable(i, false);
				missionSpacialRewardItems.SetSubMissionSpriteName(i, false);
			}
		}

		dropViewCtrl.SetDropPivot(DropViewController.DropPivot.Top);
		dropViewCtrl.SetListLock(true);
		yield return null;

		for(int i = 0; i < subMissionLen; i++)
		{
			bool oldM = oldSub[i];
			bool nowM = nowSub[i];

			// Only sub-missions that changed from not cleared to cleared get the animated reveal
			// in this second pass.
			if(oldM || !nowM)
			{
				continue;
			}

			bool wait = true;
			missionSpacialRewardItems.SetSubMissionEnable(i, true);
			missionSpacialRewardItems.SetSubMissionIconEnable(i, true);
			missionSpacialRewardItems.SetSubMissionSpriteName(i, true);
			subUX[i].PlayMissionUX(i, false, ()=>{ wait = false; });
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SUB_MISSION_ClEAR, SingleObject<ExternalData>.instance.getSEVolume);
			// Waits for the effect callback, but a tap ends the wait at once; skip is reset after
			// the loop.
			while (wait && !skip)
			{
				yield return null;
			}
		}
		skip = false;
		yield return null;


		if(resultData.mission_sub_event_info != null && resultData.mission_sub_event_info.Count != 0)
		{
			bool wait = true;
			ed.paymentItemType = ExternalData.PaymentItemType.SubMissionClear;
			// The callback both ends the wait and moves back to the main reward page.
			sm.GetNowSceneCache().battleResultPageManager.OpenPaymentRewardDialog(resultData.mission_sub_event_info, ()=>{ wait = false;sm.TransitTo (TransitMode.BattleResult_MainReward);});
			while(wait)
			{
				yield return null;
			}
		}
		yield return null;

		// ジュエル（初回クリア時のみ）
		if(0 < resultData.getJewel)
		{
			bool wait = true;
			ed.paymentItemType = ExternalData.PaymentItemType.MissionFirstClear;
			sm.GetNowSceneCache().battleResultPageManager.OpenPaymentDialog(GameConfig.PresentItemType.Jewel, (uint)resultData.getJewel, ()=>{ wait = false;sm.TransitTo (TransitMode.BattleResult_MainReward);});
			while(wait)
			{
				yield return null;
			}
		}
		skip = false;
		yield return null;


		// 金
		if(0.0f < coin)
		{
			float time = 0.0f;
			// Counts up over 0.5 s: 2*time*coin reaches coin when time is 0.5. For example, coin
			// 1000 at time 0.25 shows 500. Because time is clamped, the last frame shows exactly
			// (int)coin.
			while(time < 0.5f)
			{
				time = Mathf.Min(0.5f, time + Time.deltaTime);
				MoneyLabel.text = ((int)(2.0f * time * coin)).ToString();
				yield return null;
			}
		}
		skip = false;
		yield return null;

		// Exp
		int resultExp = 0;

		// RankUp
		while(oldRank < nowRank && rank.rank < maxRank.rank)
		{
			// Exp still needed to finish the current rank; s + len always adds up to a full
			// slider.
			int upExp = (int)(rank.exp - expStartLen);
			float s = (expStartLen * expInv);
			float len = (upExp * expInv);

			float time = 1.0f;
			while(0.0f < time)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
				// A tap sets time to 0, so the bar jumps straight to full on this frame.
				time = skip ? (0.0f) : (Mathf.Max(0.0f, time - Time.deltaTime));

				float t = 1.0f - time;
				int tExp = Mathf.FloorToInt(t * upExp);
				NowLevelNeedExperience.text = (rank.exp - tExp - expStartLen).ToString();
				ExpSlider.value = s + t * len;
				GetExpLabel.text = (resultExp + tExp).ToString();
				yield return null;
			}

			// Kept before any skip jump, so the Before and "+" labels compare against the rank
			// shown when the step began.
			var preRank = rank;
			if(skip)
			{
				// On skip, jumps to one below the final rank so the increment below lands on
				// nowRank. resultExp becomes the gained exp minus what spills into the final rank.
				oldRank = nowRank-1;
				rank = ed.GetRankTable(oldRank);
				resultExp = exp - (int)(nowExp - rank.totalExp);
			}

			// The pre-increment form passes the already advanced rank to the lookup.
			var nempRank = ed.GetRankTable(oldRank += 1);
			
			ResultRankUpParent.SetActive(true);
			NowLevelRedLabel.text = AfterRankLabel.text = nempRank.rank.ToString();
			AfterStaminaLabel.text = nempRank.stamina.ToString();
			AfterDeckCost.text = nempRank.cost.ToString();
			AddRankLabel.text = "+" + (nempRank.rank -preRank.rank).ToString();
			AddStaminaLabel.text = "+" + (nempRank.stamina -preRank.stamina).ToString();
			AddDeckCost.text = "+" + (nempRank.cost -preRank.cost).ToString();
			
			BeforeRankLabel.text = preRank.rank.ToString();
			BeforeStaminaLabel.text = preRank.stamina.ToString();
			BeforeDeckCost.text = preRank.cost.ToString();

			StaminaMaxLabel.enabled = true;
			bool efWait = true;

			// エフェクト
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_RANK_UP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			ux.cachedGameObject.SetActive(true);
			ux.PlayRankUpUX(()=>{ efWait = false; });

			// The effect must report that it has finished before the loop goes on; a tap does not
			// cut it short.
			while(efWait)
			{
				yield return null;
			}
			ux.cachedGameObject.SetActive(false);

			if(skip)
			{
				NowLevelRedLabel.text = AfterRankLabel.text = nempRank.rank.ToString();
				AfterStaminaLabel.text = nempRank.stamina.ToString();
				AfterDeckCost.text = nempRank.cost.ToString();
				AddRankLabel.text = "+" + (nempRank.rank -preRank.rank).ToString();
				AddStaminaLabel.text = "+" + (nempRank.stamina -preRank.stamina).ToString();
				AddDeckCost.text = "+" + (nempRank.cost -preRank.cost).ToString();
			}

			// When skipping, resultExp has already been set by the jump above, so upExp is not
			// added twice.
			if (!skip) resultExp += upExp;

			// After the step, the rank's totalExp becomes the base for the leftover exp, and the
			// new rank starts from an empty bar.
			oldExp = rank.totalExp;
			expInv = 0 < nempRank.exp ? (1.0f / (float)nempRank.exp) : (0.0f);
			expStartLen = 0;
			rank = nempRank;
		}
		yield return null;


		// 余ったExpを加算
		if(nowExp != oldExp)
		{
			// Leftover exp after the last rank-up, or the whole gain when no rank was crossed.
			int upExp = (int)(nowExp - oldExp);
			float s = (expStartLen * expInv);
			float len = (upExp * expInv);

			float time = 1.0f;
			while(0.0f < time)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
				time = skip ? (0.0f) : (Mathf.Max(0.0f, time - Time.deltaTime));

				float t = 1.0f - time;
				int tExp = Mathf.FloorToInt(t * upExp);
				// At the cap rank the need shows "0" and the slider stays full.
				NowLevelNeedExperience.text = (rank.rank < maxRank.rank ? (rank.exp - tExp - expStartLen).ToString() : "0");
				ExpSlider.value = (rank.rank < maxRank.rank ? (s + t * len) : (1.0f));
				GetExpLabel.text = (resultExp + tExp).ToString();
				yield return null;
			}
		}
		yield return null;

		sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(true);

		//　チュートリアル中は 【OK】ボタンをタッチしたのを待つ
		if(!ed.isNowTutorialPlay)
		{
			//　ダイアログをタップ
			skip = false;
			// Outside tutorials the sequence holds here until the dialog is tapped.
			while(!skip)
			{
				yield return null;
			}
		}
		yield return null;

		if(!ed.isTutorialOpen)
		{
			prevDrop = true;
			// Released only by OnClickStartDropAction, and only after a tap has set skip.
			while(prevDrop)
			{
				yield return null;
			}
		}

		sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(false);

		// DropList
		if(0 < ed.dropResultDataList.Count)
		{
			bool wait = true;

			// Hides the reward panels so only the drop list is visible while it runs.
			ResultSubMission.SetActive(false);
			ResultReward.SetActive(false);
			ResultRankUpParent.SetActive(false);
			ResultDropsParent.SetActive(true);

			dropViewCtrl.Initialize();
			dropViewCtrl.SetExitCallback(()=>{ wait = false;});

			while(wait)
			{
				yield return null;
			}
			dropViewCtrl.Close();
			yield return null;
		}

		if(SingleObject<TutorialManager>.instance.isTutorialPlay)
		{
			SingleObject<TutorialManager>.instance.PlayNextEvent();
		}
		yield return null;
	}
	
	void Update()
	{
		// Advances the sequence one step per frame; when MoveNext returns false the iterator is
		// dropped so Open can start again.
		if(updateEnumerator != null)
		{
			if(!updateEnumerator.MoveNext())
			{
				updateEnumerator = null;
				if(!ed.isNowTutorialPlay)
				{
					NextScene();
				}
			}
		}
	}

	// シーン移行
	void NextScene()
	{
		// チュートリアルで次画面に移行する
		if(ed.isNowTutorialPlay)
		{
			// ホーム画面に移る
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false);
		}
		else if(ed.getFirstMeetingPlayerList.Count > 0)
		{
		}

		else
		{
			// Reached when there is no tutorial and the first-meeting list is empty; a non-empty
			// list takes the empty branch above.
			sm.GetNowSceneCache().battleResultPageManager.SetMoveNextScecen();
		}
	}

	public void OnClickDialog()
	{
		// Polled by the sequence's wait loops to shorten animations or to go on past a tap wait.
		skip = true;
	}
	public void OnClickStartDropAction()
	{
		// Dropリスト開始
		if(skip && prevDrop)
		{
			// Ignored unless a dialog tap is pending and the sequence is waiting at the drop-list
			// step.
			prevDrop = false;
		}
	}
}
