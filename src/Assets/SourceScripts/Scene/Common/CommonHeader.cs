/*
 * Shows the player's name, coin and jewel counts, the rank as digit sprites and the experience
 * bar. All values are read from ExternalData. UpdateInfo refreshes everything but rebuilds the
 * rank sprites only when the rank has changed. A long press opens one of two user-info popups,
 * chosen by which side of the screen was touched, and release hides the same popup. The header's
 * shop button leaves multiplayer and opens the jewel purchase screen. On some standby and mail
 * screens it asks for confirmation first.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CommonHeader : LongPressBase
{
	public UILabel name;

	public GameObject rankLabelPrefab;

	public UIGrid rankLabelGrid;

	private UISprite lvOnePlace;

	private UISprite lvTenPlace;

	private UISprite lvthoPlace;

	public UILabel coin;

	public UILabel jewel;

	public UISprite exp;

	public CommonExpInfo expInfo;

	public CommonStaminaInfo staminaInfo;

	public BoxCollider headerCollider;

	public GameObject userInfoPopup_0;

	public GameObject userInfoPopup_1;

	public UILabel userInfoTitle0;

	public UILabel userInfoTitle1;

	public UILabel userInfoValue0;

	public UILabel userInfoValue1;

	public BoxCollider jewellCollider;

	public UISprite jewellSprite;

	private int expWidth;

	private int oldPlayerRank;

	/// <summary>
	/// Remembers which popup the long press opened, so OnRelease hides that same one.
	/// </summary>
	protected UserInfoPopupId showPopupId;

	public void Awake()
	{
		showPopupId = UserInfoPopupId.none;
		userInfoPopup_0.SetActive(false);
		userInfoPopup_1.SetActive(false);
		// Stores the full bar width so later widths can be set as a fraction of it.
		expWidth = exp.width;
	}

	/// <summary>
	/// Passing true greys the jewel sprite and turns off its collider, so the jewel button cannot
	/// be pressed.
	/// </summary>
	public void SetJewelColor(bool _enabled)
	{
		jewellSprite.color = (_enabled ? UnityEngine.Color.gray : UnityEngine.Color.white);
		jewellCollider.enabled = !_enabled;
	}

	private void DestroyRankObject()
	{
		if ((bool)lvthoPlace)
		{
			// Each digit sprite is detached from the grid right after being marked for
			// destruction. Destruction is deferred, so without detaching, Reposition would still
			// lay the sprite out.
			UnityEngine.Object.DestroyObject(lvthoPlace.gameObject);
			lvthoPlace.gameObject.transform.parent = null;
			lvthoPlace = null;
		}
		if ((bool)lvTenPlace)
		{
			UnityEngine.Object.DestroyObject(lvTenPlace.gameObject);
			lvTenPlace.gameObject.transform.parent = null;
			lvTenPlace = null;
		}
		if ((bool)lvOnePlace)
		{
			UnityEngine.Object.DestroyObject(lvOnePlace.gameObject);
			lvOnePlace.gameObject.transform.parent = null;
			lvOnePlace = null;
		}
		if ((bool)rankLabelGrid)
		{
			rankLabelGrid.Reposition();
		}
	}

	/// <summary>
	/// Builds a three-slot digit layout and gives each place its own sprite. The layout array is
	/// the length of _maxRank's digits, filled with '0', and the player's digits are right-aligned
	/// into it. Example: rank 7 gives "007" and rank 42 gives "042". The copies write to index 2,
	/// so _maxRank must have at least three digits.
	/// </summary>
	private void SetRankLabel(int _playerRank, int _maxRank)
	{
		DestroyRankObject();
		string text = "header_myrank_number_{0}";
		char[] array = _playerRank.ToString().ToCharArray();
		char[] array2 = _maxRank.ToString().ToCharArray();
		for (int i = 0; i < array2.Length; i++)
		{
			array2[i] = '0';
		}
		if (_playerRank >= 100)
		{
			array2 = array;
		}
		else if (_playerRank >= 10)
		{
			for (int j = 0; j < array.Length; j++)
			{
				array2[j + 1] = array[j];
			}
		}
		else
		{
			for (int k = 0; k < array.Length; k++)
			{
				array2[k + 2] = array[k];
			}
		}
		char c = array2[0];
		char c2 = array2[1];
		char c3 = array2[2];
		// DestroyRankObject has just cleared every place, so each sprite here is freshly created.
		if (!lvthoPlace)
		{
			lvthoPlace = GameObjectExtension.Instantiate<UISprite>(rankLabelPrefab, rankLabelGrid.transform);
		}
		// A place the rank does not reach is destroyed rather than showing '0', so no leading
		// zeros appear. Example: for rank 42 only the tens and ones sprites remain.
		if ((bool)lvthoPlace && _playerRank >= 100)
		{
			lvthoPlace.spriteName = string.Format(text, c);
		}
		else
		{
			UnityEngine.Object.DestroyObject(lvthoPlace.gameObject);
			lvthoPlace.gameObject.transform.parent = null;
			lvthoPlace = null;
		}
		if (!lvTenPlace)
		{
			lvTenPlace = GameObjectExtension.Instantiate<UISprite>(rankLabelPrefab, rankLabelGrid.transform);
		}
		if ((bool)lvTenPlace && _playerRank >= 10)
		{
			lvTenPlace.spriteName = string.Format(text, c2);
		}
		else
		{
			UnityEngine.Object.DestroyObject(lvTenPlace.gameObject);
			lvTenPlace.gameObject.transform.parent = null;
			lvTenPlace = null;
		}
		if (!lvOnePlace)
		{
			lvOnePlace = GameObjectExtension.Instantiate<UISprite>(rankLabelPrefab, rankLabelGrid.transform);
		}
		if ((bool)lvOnePlace && _playerRank >= 1)
		{
			// The sprite name comes from filling the digit character into the format string.
			lvOnePlace.spriteName = string.Format(text, c3);
		}
		else
		{
			UnityEngine.Object.DestroyObject(lvOnePlace.gameObject);
			lvOnePlace.gameObject.transform.parent = null;
			lvOnePlace = null;
		}
		rankLabelGrid.Reposition();
	}

	public void UpdateInfo()
	{
		RankTableData lastRank = ed.GetLastRank();
		name.text = ed.getPlayerName;
		// The "#,0" format adds group separators, so 12345 appears as "12,345" under a culture
		// that uses commas.
		coin.text = $"{ed.getPlayerCoin:#,0}";
		jewel.text = $"{ed.getPlayerJewel:#,0}";
		int num = (int)ed.getPlayerRank;
		// oldPlayerRank starts at 0, so the first call with a non-zero rank builds the digits.
		if (oldPlayerRank != num)
		{
			SetRankLabel(num, lastRank.rank);
			oldPlayerRank = num;
		}
		// GetRankTable(num - 1) gives the current rank's starting exp, and GetRankTable(num) gives
		// the next rank's. At the last rank both bounds are the same entry.
		RankTableData rankTable = ed.GetRankTable(num - 1);
		RankTableData rankTable2 = rankTable;
		if (num < lastRank.rank)
		{
			rankTable2 = ed.GetRankTable(num);
		}
		// num2 is the exp earned inside the current rank, and num3 is the exp the whole rank
		// spans.
		int num2 = (int)(ed.getPlayerExp - rankTable.totalExp);
		int num3 = (int)(rankTable2.totalExp - rankTable.totalExp);
		if ((UnityEngine.Object)exp != (UnityEngine.Object)null)
		{
			// With no exp earned in the rank, the bar is hidden, except at the last rank where it
			// shows at full width.
			if (num2 == 0)
			{
				if (lastRank.rank == num)
				{
					exp.enabled = true;
					exp.width = expWidth;
				}
				else
				{
					exp.enabled = false;
				}
			}
			else
			{
				exp.enabled = true;
				// Example: a full width of 200 with 30 of 120 exp earned gives a width of 50.
				exp.width = (int)((float)expWidth * ((float)num2 / (float)num3));
			}
		}
		if ((UnityEngine.Object)expInfo != (UnityEngine.Object)null)
		{
			expInfo.UpdateExpInfo();
		}
		if ((UnityEngine.Object)staminaInfo != (UnityEngine.Object)null)
		{
			// The stamina bar receives the stamina value from the next rank's entry, or from the
			// current rank's entry at the last rank.
			staminaInfo.UpdateStaminaBar((int)rankTable2.stamina);
		}
	}

	public void SetActiveUserInfoPopup(UserInfoPopupId _id, bool _flg)
	{
		RankTableData rankTable = ed.GetRankTable((int)ed.getPlayerRank);
		uint getPlayerRank = ed.getPlayerRank;
		uint getPlayerExp = ed.getPlayerExp;
		// Exp still needed for the next rank. It stays 0 when the rank has reached the rank of the
		// table's final entry.
		int num = 0;
		if ((int)getPlayerRank < ed.GetRankTable(ed.rankTable.Count).rank)
		{
			num = (int)(rankTable.totalExp - getPlayerExp);
		}
		string lanquageData = ed.GetLanguageData("common_name_69");
		string arg = ed.GetLanguageData("system_299").Replace("{0}", string.Empty);
		string arg2 = ed.GetLanguageData("system_300").Replace("{0}", string.Empty);
		string arg3 = $"{lanquageData}:\n{arg}\n{arg2}";
		switch (_id)
		{
		case UserInfoPopupId.left:
			// The three lines are the rank, the total exp and the exp still needed.
			userInfoValue0.text = $"{getPlayerRank}\n{getPlayerExp}\n{num}";
			userInfoPopup_0.SetActive(_flg);
			break;
		case UserInfoPopupId.right:
			userInfoValue1.text = $"{getPlayerRank}\n{getPlayerExp}\n{num}";
			userInfoPopup_1.SetActive(_flg);
			break;
		default:
			break;
		}
	}

	protected override void OnLongPress()
	{
		// With no InputManager the touch defaults to the right side, which opens the left popup. A
		// touch left of centre (x < 0) opens the right popup.
		Vector2 vector = ((!(InputManager.getInstance != null)) ? Vector2.right : InputManager.getInstance.TouchPos_Center);
		if (vector.x < 0f)
		{
			showPopupId = UserInfoPopupId.right;
		}
		else
		{
			showPopupId = UserInfoPopupId.left;
		}
		SetActiveUserInfoPopup(showPopupId, true);
	}

	public override void OnRelease()
	{
		base.OnRelease();
		SetActiveUserInfoPopup(showPopupId, false);
	}

	/// <summary>
	/// Nothing beyond closing the dialog and playing the sound happens when there is no current
	/// scene.
	/// </summary>
	public void OnClickMoveToShopFromHeader()
	{
		cm.CloseDialog();
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (sm.nowScene != null)
		{
			// The listed transit modes ask before disconnecting multiplayer. Answering no only
			// closes the dialog. Every other mode disconnects and moves to jewel purchase at once.
			switch ((TransitMode)sm.nowScene.to)
			{
			default:
				sm.DisconnectMultiPlay();
				um.ToJewelPurchase();
				break;
			case TransitMode.Location_Top_mission_Host_standby:
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Friend_Top_FriendInviteMailList:
			case TransitMode.MailBox_MailEdit:
				cm.OpenCommonDialog(CommonManager.CommonDialogType.LeaveMultiPlayRoomConfirmation, delegate(Action closeDialogYes)
				{
					closeDialogYes.Invoke();
					sm.DisconnectMultiPlay();
					um.ToJewelPurchase();
					return;
				}, delegate(Action closeDialogNo)
				{
					closeDialogNo.Invoke();
					return;
				});
				break;
			}
		}
	}
}
