/*
 * Backs a gasha button. An Initialize call stores the play count, cost and bonus values and
 * chooses which textures, labels and sprites show. A click handler then looks up this gashaId in
 * ExternalData, stores a SelectGashaData built from the lookup and the stored playCount and
 * useCount, and opens a confirm page through GashaPageManager. The click handlers play the select
 * sound even when no data matches and nothing opens. Drag and press events pass through to the
 * scroll view, except during the tutorial.
 */
using System;
using UnityEngine;

	public class GashaButton : LanguageUtil 
	{
		public Transform countLabel;
		public Transform countSprites;
		public Transform jewelSprits;
		public GameObject firstBonusLabel;
		public GameObject normalLabel;
		public UITexture one;
		public UITexture ten;
		public UILabel useJewel;
		public UILabel bonusLabel;
		public Transform bonusSprites;
		public UISprite buttonBg;
		public UInt32 gashaId;
		public UIScrollView scroller;
		/// <summary>
		/// True for any non-zero playCount, including 1; false until an Initialize call sets a
		/// count.
		/// </summary>
		public Boolean isMultiGasha{ get { return playCount != 0; }}

		private UInt32 playCount;
		private Byte bonusFlag;
		private UInt32 bonusCount;
		private UInt32 useCount;

		public void InitializeFriendGasha(UInt32 _gashaId, UInt32 _playCount, Byte _bonusFlag, UInt32 _bonusCount,UInt32 _useCount)
		{
			gashaId = _gashaId;
			playCount = _playCount;
			bonusFlag = _bonusFlag;
			bonusCount = _bonusCount;
			useCount = _useCount;

			// Counts below 10 show the one texture; 10 and above show the ten texture.
			if(playCount < 10){
				one.enabled = true;
				ten.enabled = false;
			}else {
				one.enabled = false;
				ten.enabled = true;
			}

			// Bonus sprites start hidden and are shown again only in the bonus branch.
			bonusSprites.gameObject.SetActive(false);
			jewelSprits.gameObject.SetActive(true);

			// A bonus needs both a non-zero flag and a count above 0; a set flag with a count of 0
			// shows the normal label.
			if( bonusFlag != 0 && _bonusCount > 0) 
			{
				// ガシャ初回ボーナスあり
				bonusSprites.gameObject.SetActive(true);
				firstBonusLabel.SetActive(true);
				normalLabel.SetActive(false);

				bonusLabel.text = bonusCount.ToString();
			}
			else
			{
				bonusSprites.gameObject.SetActive(false);
				firstBonusLabel.SetActive(false);
				normalLabel.SetActive(true);
			}

			useJewel.text = useCount.ToString();
		}

		public void InitializeRareGasha(UInt32 _gashaId, UInt32 _playCount, Byte _bonusFlag, UInt32 _bonusCount, Byte _first_free_flag, UInt32 _first_free_count, UInt32 _useCount )
		{
			gashaId = _gashaId;
			playCount = _playCount;
			bonusFlag = _bonusFlag;
			bonusCount = _bonusCount;
			useCount = _useCount;

			if(playCount < 10){
				one.enabled = true;
				ten.enabled = false;
			}else {
				one.enabled = false;
				ten.enabled = true;
			}


			// Here the bonus display follows the first-free flag and count; bonusFlag and
			// bonusCount are stored but not shown.
			if( _first_free_flag != 0 && _first_free_count > 0) 
			{
				// ガシャ初回ボーナスあり
				bonusSprites.gameObject.SetActive(true);
				firstBonusLabel.SetActive(true);
				normalLabel.SetActive(false);

				bonusLabel.text = _first_free_count.ToString();
			}
			else
			{
				bonusSprites.gameObject.SetActive(false);
				firstBonusLabel.SetActive(false);
				normalLabel.SetActive(true);
			}
			useJewel.text = useCount.ToString();
			jewelSprits.gameObject.SetActive(true);
		}

		public void OnClickSelectFriendGasha()
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
			// Unknown ids do nothing beyond the sound.
			if(ed.IsFriendGashaData(gashaId))
			{
				Net.GashaFriendData gashaData = ed.GetFriendGashaData(gashaId);
				// Friend gashas carry no confirm message and pass the friend point balance where
				// the rare handlers pass jewels.
				ed.selectGashaData = new SelectGashaData(
					SelectGashaData.GashaType.Friend,
					(UInt32)gashaData.gasha_friend_id,
					playCount,
					string.Empty,
					useCount,
					ed.getFriendPoint);
				sm.GetPageManager<GashaPageManager>().OpenFriendGashaConfirm();
			}
		}

		public void OnClickSelectRareGasha()
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
			if(ed.IsRareGashaData(gashaId))
			{
				Net.GashaRareData gashaData = ed.GetRareGashaData(gashaId);
				ed.selectGashaData = new SelectGashaData(
					SelectGashaData.GashaType.Rare,
					(UInt32)gashaData.gasha_rare_id,
					playCount,
					gashaData.confirm_message,
					useCount,
					ed.getPlayerJewel);
				sm.GetPageManager<GashaPageManager>().OpenRareGashaConfirm();
			}
		}

        public void OnClickSelectEventGasha()
        {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
            if (ed.IsRareGashaData(gashaId))
            {
                Net.GashaRareData gashaData = ed.GetRareGashaData(gashaId);
                // The type is gasha_rare_type cast to GashaType, so its numeric values must match
                // the enum.
                var type = (SelectGashaData.GashaType)gashaData.gasha_rare_type;

                ed.selectGashaData = new SelectGashaData(            
                    type,
                    (UInt32)gashaData.gasha_rare_id,
                    playCount,
                    gashaData.confirm_message,
                    useCount,
                    ed.getPlayerJewel);
                sm.GetPageManager<GashaPageManager>().OpenEventGashaConfirm();
            }
        }

		public void OnClickSelectTutorialGasha()
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
			if(ed.IsRareGashaData(gashaId))
			{
				// Builds the same Rare selection and opens the same confirm page as
				// OnClickSelectRareGasha.
				Net.GashaRareData gashaData = ed.GetRareGashaData(gashaId);
				ed.selectGashaData = new SelectGashaData(
					SelectGashaData.GashaType.Rare,
					(UInt32)gashaData.gasha_rare_id,
					playCount,
					gashaData.confirm_message,
					useCount,
					ed.getPlayerJewel);
				sm.GetPageManager<GashaPageManager>().OpenRareGashaConfirm();
			}
		}

        public void OnClickSelectEventEventOneMultiGasha()
        {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
            if (ed.IsRareGashaData(gashaId))
            {
                Net.GashaRareData gashaData = ed.GetRareGashaData(gashaId);
                // The type is fixed to EventOneMulti whatever gasha_rare_type holds, unlike
                // OnClickSelectEventGasha.
                ed.selectGashaData = new SelectGashaData(
                    SelectGashaData.GashaType.EventOneMulti,
                    (UInt32)gashaData.gasha_rare_id,
                    playCount,
                    gashaData.confirm_message,
                    useCount,
                    ed.getPlayerJewel);
                sm.GetPageManager<GashaPageManager>().OpenEventGashaConfirm();
            }
        }

        public void OnDrag( Vector2 delta )
		{
			// isInstance is checked first so the tutorial flag is read only when an ExternalData
			// instance exists. During the tutorial, drags never reach the scroll view.
			if(SingleObject<ExternalData>.isInstance && SingleObject<ExternalData>.instance.isNowTutorialPlay) 
			{ 
				// チュートリアル中は操作しない
				return;
			}

			if( scroller != null )
			{
				scroller.Drag();
			}
		}

		public void OnPress( Boolean isDown ) 
		{
			// Same tutorial guard as OnDrag, so presses never reach the scroll view during the
			// tutorial.
			if(SingleObject<ExternalData>.isInstance && SingleObject<ExternalData>.instance.isNowTutorialPlay) 
			{ 
				// チュートリアル中は操作しない
				return;
			}

			if( scroller != null )
			{
				scroller.Press(isDown); 
			}
		}
	}
