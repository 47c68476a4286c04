/*
 * One row of the infinite-scroll friend list, showing either a friend or a mail. Awake clones
 * friendPrefab under this object and keeps the FriendListItem inside it. The list owner then fills
 * friend or mail and calls SetFriendData or SetMailData to push that data into the view. A click
 * records the selected player, then takes one of three paths depending on the play mode and list
 * type held in ExternalData: it opens a detail page, loads another scene, or, in solo play, stores
 * the friend and goes to the location scene. The nested Friend type carries the sort comparers and
 * filtering used on these lists, and Mail wraps mail data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレンドリストの項目
/// </summary>
public class InfiniteScrollFriendListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140.0f;
	private Transform	m_transform		= null;
	public InfiniteScrollFriendList		scrollList		= null;
	public GameObject	friendPrefab	= null;
	public Friend		friend			= null;
	public Mail			mail			= null;

	/// <summary>
	/// View component found in Awake; SetFriendData and SetMailData write through it, so they
	/// cannot run before Awake.
	/// </summary>
	private FriendListItem item			= null;

	#region UnityFunction

	// 初期化
	public override void Awake()
	{
		base.Awake();
		
		m_transform = this.transform;
		// friendPrefab is read during Awake, so it has to be assigned on the object before it
		// becomes active; the clone is parented here and reset to unit scale and zero offset so it
		// sits exactly on this row.
		GameObject obj = Instantiate(friendPrefab) as GameObject;
		Transform trans = obj.transform;
		trans.parent = m_transform;
		trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;
		// Searches this object and its children, so the FriendListItem may sit anywhere inside the
		// cloned prefab.
		item = GetComponentInChildren<FriendListItem>();
	}

	public void SetFriendData()
	{
		item.SetFriendState( friend.friendData );
	}

	public void SetMailData()
	{
		item.SetMailState( mail.mailData );
	}

	// 更新
	public override void Update()
	{
		base.Update();
	}
	#endregion

	#region Function
	/// <summary>
	/// フレンド選択
	/// </summary>
	public void OnClickSelectFriend()
	{
		// friend is read before any branch, so it must be set even for mailbox rows that otherwise
		// only use mail.
		ed.selectPlayerId		= friend.friendData.player_id;
		ed.userInfo.AddNewFriend( ed.selectPlayerId );

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		ManagerPageBase page = null;
		// Outside solo play the list type picks the target: Accept, List and both Request types
		// open the friend detail page with a matching origin and tip text, MailBox and
		// FriendInviteMailList load other scenes, and any other type keeps only the selection and
		// sound made above.
		if( ed.GetMissionPlayMode() != ExternalData.MissionPlayMode.Solo ){
			page = sm.GetNowSceneCache();
			switch( ed.friendListType ){
			case ExternalData.FriendListType.Accept:
				page.friendPageManager.OpenFriendDetail( friend.friendData, FriendPageManager.PageFriendDetail.From.AcceptList );
				CommonTips.TipsStringType = CommonTips.StringType.FriendAccept;
				break;
			case ExternalData.FriendListType.List:
				page.friendPageManager.OpenFriendDetail( friend.friendData, FriendPageManager.PageFriendDetail.From.FriendList );
				CommonTips.TipsStringType = CommonTips.StringType.FriendList;
				break;
			case ExternalData.FriendListType.Request:
			case ExternalData.FriendListType.ResultFriendRequest:
				page.friendPageManager.OpenFriendDetail( friend.friendData, FriendPageManager.PageFriendDetail.From.RequestList );
				CommonTips.TipsStringType = CommonTips.StringType.FriendRequest;
				break;
			case ExternalData.FriendListType.MailBox:
				// The selected mail is stored before the scene load so the mail detail scene can
				// read it.
				ed.SetSelectMailData( mail.mailData );
				sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailDetail, false, false);
				break;
			case ExternalData.FriendListType.FriendInviteMailList:
				ed.SetSelectCharaData( friend.friendData );
				sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false, false);
				break;
			default:
				break;
			}
		}else{
			// ルーム作成に使用するフレンド情報を格納する
			ed.userInfo.friendData = friend.friendData;
			// ロケーション画面へ遷移
			sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting, false, false);
		}
	}
	#endregion

	#region Class

	/// <summary>
	/// Sortable and filterable entry for one friend; listNo gives the default order and albumId
	/// groups entries in the tie-breaker.
	/// </summary>
	[Serializable]
	public class Friend
	{
		public int listNo;
		public int index;
		public uint albumId;

		public Net.FriendData friendData;

		/// <summary>
		/// Unitから,Friendを作る用
		/// </summary>
		/// <param name="_listNo"></param>
		/// <param name="_index"></param>
		/// <param name="_unit"></param>
		/// <param name="_friendData"></param>
		public Friend(int _listNo, int _index, Unit _unit, Net.FriendData _friendData)
		{
			listNo = _listNo;
			index = _index;

			// Without a unit, albumId takes the list number, e.g. _unit null and _listNo 5 give
			// albumId 5.
			albumId = _unit != null ? _unit.albumId : (uint)_listNo;

			friendData = _friendData;
		}

		/// <summary>
		/// Sorts the given list in place and returns the same instance, and a null list comes back
		/// as null. Every comparer orders ascending, and SortOrder.down reverses the sorted list
		/// afterwards, which also flips the order of tied entries. Unknown sort types fall back to
		/// list-number order.
		/// </summary>
		public static List<Friend> SortList(List<Friend> _friends, SortType _type, SortOrder _order)
		{
			if (_friends == null)
			{
				return _friends;
			}

			switch (_type)
			{
				case SortType.Attribute:	_friends.Sort(CompareByAttr1);		break;
				case SortType.Level:		_friends.Sort(CompareByLevel);		break;
				case SortType.Hp:			_friends.Sort(CompareByHp);			break;
				case SortType.Attack:		_friends.Sort(CompareByAtk);		break;
				case SortType.Reach:		_friends.Sort(CompareByReach);		break;
				case SortType.Rare:			_friends.Sort(CompareByRare);		break;
				case SortType.Cost:			_friends.Sort(CompareByCost);		break;
				case SortType.Luck:			_friends.Sort(CompareByLuck);		break;
				case SortType.Plus:			_friends.Sort(CompareByPlus);		break;
				case SortType.Favorite:		_friends.Sort(CompareByFavorite); 	break;
				case SortType.ListNo:		_friends.Sort(CompareById);			break;
				case SortType.LastPlay:		_friends.Sort(CompareByLastPlay);	break;
				default:					_friends.Sort(CompareById);			break;
			}

			if (_order == SortOrder.down)
			{
				_friends.Reverse();
			}

			return _friends;
		}

		/// <summary>
		/// Tie-breaker shared by every comparer: with equal albumId the higher chara_level comes
		/// first, then the higher ability_count; otherwise the smaller albumId comes first.
		/// Example: same album, levels 30 and 45 give 45 - 30 = 15, so b sorts before a.
		/// </summary>
		static int CompareSortUnitLv(Friend a, Friend b){
			if (a.albumId == b.albumId)
			{
				return (int)((a.friendData.chara_level == b.friendData.chara_level) ? b.friendData.ability_count - a.friendData.ability_count : b.friendData.chara_level - a.friendData.chara_level);
			}else{
				return (int)(a.albumId - b.albumId);
			}
		}

		public static int CompareById(Friend a, Friend b)
		{
			return a.listNo - b.listNo;
		}

		/// <summary>
		/// Looks up each friend's Unit by chara_id through ExternalData and compares the unit's
		/// attribute; the unit-based comparers below follow the same pattern with a different stat.
		/// </summary>
		public static int CompareByAttr1(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			int val = uA.attr - uB.attr;

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByLevel(Friend a, Friend b)
		{
			long val = (long)a.friendData.chara_level - (long)b.friendData.GetCharaData().chara_level;

			return (val == 0) ? CompareSortUnitLv(a, b) : (int)val;
		}

		public static int CompareByHp(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			// HP is evaluated at each friend's own chara_level, so two copies of the same unit
			// compare by their current stats; attack below works the same way.
			int val = (int)uA.GetHp(a.friendData.chara_level) - (int)uB.GetHp(b.friendData.chara_level);

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByAtk(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			int val = uA.GetAtk(a.friendData.chara_level) - uB.GetAtk(b.friendData.chara_level);

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByReach(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			int val = uA.GetRange() - uB.GetRange();

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByRare(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			int val = uA.rare - uB.rare;

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByCost(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			int val = uA.cost - uB.cost;

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByLuck(Friend a, Friend b)
		{
			long val = (long)a.friendData.luck - (long)b.friendData.luck;

			return (val == 0) ? CompareSortUnitLv(a, b) : (int)val;
		}

		public static int CompareByPlus(Friend a, Friend b)
		{
			// Sums the three plus values per friend; e.g. 3+0+2 = 5 against 4 gives 1, so a sorts
			// after b.
			uint plusA = a.friendData.plus_a + a.friendData.plus_d + a.friendData.plus_s;
			uint plusB = b.friendData.plus_a + b.friendData.plus_d + b.friendData.plus_s;

			long val = (long)plusA - (long)plusB;

			return (val == 0) ? CompareSortUnitLv(a, b) : (int)val;
		}

		public static int CompareByFavorite(Friend a, Friend b)
		{
			int val = a.friendData.favorite_flag - b.friendData.favorite_flag;

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByLastPlay(Friend a, Friend b)
		{
			// A tick difference can exceed the int range, so only its sign is returned: a later
			// login sorts after an earlier one.
			long val = a.friendData.last_login_date.Ticks - b.friendData.last_login_date.Ticks;

			return (val == 0) ? CompareSortUnitLv(a, b) : (val > 0 ? 1 : -1);
		}

		// ----------------------------------------------------------------
		// FilterList
		// ----------------------------------------------------------------
		public static int CompareByAttr2(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			// Compares the second attribute; CompareByType and CompareByType2 do the same for type
			// and type2, and SortList reaches none of these three.
			int val = uA.attr2 - uB.attr2;

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByType(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			int val = uA.type - uB.type;

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		public static int CompareByType2(Friend a, Friend b)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;

			Unit uA = ed.GetUnit(a.friendData.chara_id);
			Unit uB = ed.GetUnit(b.friendData.chara_id);
			int val = uA.type2 - uB.type2;

			return (val == 0) ? CompareSortUnitLv(a, b) : val;
		}

		/// <summary>
		/// Returns a new list holding the friends the filter accepts, in their original order; a
		/// null list or null filter returns the input itself, unfiltered.
		/// </summary>
		public static List<Friend> FilterList(List<Friend> _friends, UnitFilter _filter)
		{
			if (_friends == null || _filter == null)
			{
				return _friends;
			}

			List<Friend> ret = new List<Friend>();

			foreach (Friend c in _friends)
			{
				if (_filter.IsMeets(c))
				{
					ret.Add(c);
				}
			}

			return ret;
		}
	}

	/// <summary>
	/// メール用
	/// </summary>
	[Serializable]
	public class Mail
	{
		/// <summary>
		/// listNo and index mirror the fields of Friend; mailData is what SetMailData and the
		/// mailbox click pass on.
		/// </summary>
		public int listNo;
		public int index;
		public Net.MailData mailData;

		public Mail( int _listNo, int _index, Net.MailData _mailData ){
			listNo = _listNo;
			index = _index;
			mailData = _mailData;
		}
	}
	#endregion
}
