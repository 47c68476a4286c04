/*
 * Drives one character icon used in lists, pickers and team slots. Every EditUnitData overload
 * builds or converts a CharaData and hands it to the full overload, which reads the current
 * transit mode to decide selectability, grey tint, badges, sort-label text and input behaviour,
 * then applies them through the small Set* helpers. SetEject, DeleteIcon, QuestionIcon and
 * AddMultiIcon reset the same widgets into empty-slot looks. In most modes OnPressEvent arms a
 * timer that Update turns into LongPress, which opens the unit detail scene. In position-change
 * modes it instead registers the icon for dragging, and OnTriggerEnter and OnRelease use the
 * selection list kept by ed to swap team slots.
 */
using UnityEngine;
using System;
using Net;

public class UnitIconBase : LongPressBase
{
	/// <summary>
	/// The CharaData most recently passed to the full EditUnitData overload; CheckNewIcon reads it,
	/// and LongPress hands it to the detail view when the icon is marked as a friend.
	/// </summary>
	public CharaData charaData;
	/// <summary>
	/// Mirrors the delete label; only SetDelete writes it.
	/// </summary>
	public bool isDelete;
	/// <summary>
	/// Reset to false on every full EditUnitData call and set only in the location and sub-mission
	/// modes when the caller passes _isChangePosition false; it blocks drag registration and the
	/// owned-character path in LongPress.
	/// </summary>
	public bool isFriend;
	/// <summary>
	/// Slot index stored by SetEject and SetEjectAlbum; DisableIcon sets it to -1.
	/// </summary>
	public int index = 0;
	/// <summary>
	/// chara_id of the shown unit, or 0 after any eject; SetUV uses it to pick the texture and
	/// hides the texture when it is 0.
	/// </summary>
	public uint id = 0;
	/// <summary>
	/// Overwritten only when the incoming chara_no is nonzero, so a CharaData with chara_no 0
	/// leaves the previous value in place; the eject paths set it to 0. Long press and drag both
	/// require it to be above 0.
	/// </summary>
	public ulong charaNo = 0;
	/// <summary>
	/// Written only in the Unit_EvolveSelect branch of EditUnitData.
	/// </summary>
	public uint evoId = 0;
    public uint evo2Id = 0;
    public uint degId = 0;
    public UISprite iconBgSprite;
	public UISprite iconFrameSprite;
	public UILabel usingLabel;
	public UITexture newIcon;
	public UnitSelector unitSelector;
	public UISprite favoriteIcon;
	public UISprite questionIcon;
	public UISprite iconTypeSprite1;
    public UISprite iconTypeSprite2;
    public UISprite iconRareSprite;
    public UITexture iconRareLegendSprite;
    public UISprite DecorationLegend;
    public BoxCollider boxCollider;
	public GameObject nothingUnitObject;
	public UISprite blackBg;
	public UILabel deleteLabel;
	public UILabel costOverLabel;
	public UISprite statusBgSprite;
	public UILabel sortlabel;
	public UISprite favoriteFriendIcon;

	public GameObject AbilityUpObj;
	public UISprite AbilityUpArraw;

	public GameObject LuckUpObj;
	public UISprite LuckUpArraw;

	/// <summary>
	/// SetUV returns early when this is unassigned, but SetActive and SetDisableColor write its
	/// colour directly.
	/// </summary>
	public UITexture iconTexture { get; set; }
	/// <summary>
	/// Filled in Start from the nearest parent EndlessScroller when not already set; OnDrag and
	/// OnPress forward to it only when it is non-null.
	/// </summary>
	protected EndlessScroller	scroller	= null;

	private Transform _cachedTransform = null;
	public Transform cachedTransform
	{
		get
		{
			// Unity's object-to-bool test is false for both null and destroyed objects, so the
			// transform is fetched again only in those cases.
			if (!_cachedTransform) {_cachedTransform = transform;}
			return _cachedTransform;
		}
	}

	private GameObject _cachedGameObject = null;
	public GameObject cachedGameObject
	{
		get
		{
			// Same lazy lookup as cachedTransform, for the GameObject.
			if (!_cachedGameObject) {_cachedGameObject = gameObject;}
			return _cachedGameObject;
		}
	}

	/// <summary>
	/// Gates OnClickSelectChara. The full EditUnitData sets it back to true on every call before
	/// the mode rules clear it.
	/// </summary>
	public bool	isSelectable = true;
	/// <summary>
	/// In OnRelease, a swap is abandoned when any icon in the drag selection has this false.
	/// </summary>
	public bool	isChangePosition = true;

	/// <summary>
	/// Time of the press that armed the long-press timer, in realtimeSinceStartup seconds; 0 when
	/// disarmed.
	/// </summary>
	private float	unitLastTap		= 0.0f;
	/// <summary>
	/// True while a press is waiting to become a long press; cleared by Update when it fires and by
	/// OnDrag and OnRelease.
	/// </summary>
	private bool	unitTapFlg		= false;

	/// <summary>
	/// Recomputed by every full EditUnitData call. OnRelease runs its drag-swap logic only while
	/// this is false.
	/// </summary>
	public bool isLongPress = true;

	/// <summary>
	/// Retargets every child UIButtonMessage at this GameObject, so button messages from child
	/// widgets reach methods on this component.
	/// </summary>
	void Start()
	{

		foreach( UIButtonMessage buttonMessage in GetComponentsInChildren<UIButtonMessage>())
			buttonMessage.target = gameObject;

		if( scroller == null ) scroller = (EndlessScroller) GetComponentInParent<EndlessScroller>();
	}

	/// <summary>
	/// Long press is allowed only for a real character, meaning chara_id is nonzero; the argument
	/// must not be null.
	/// </summary>
	bool IsValidLongPress(CharaData _charaData)
	{
		return _charaData.chara_id != 0;
	}

	/// <summary>
	/// Shows a character with no collider, no long press and no dragging, and returns its Unit
	/// because _isGetUnitData is passed true.
	/// </summary>
	public Unit SetUnitDetail(CharaData _charaData)
	{
		return EditUnitData(false, false, false, _charaData, false, true);
	}

	/// <summary>
	/// Builds a CharaData from loose fields and delegates; any field the caller leaves out stays 0,
	/// so a call with only chara_no and chara_id shows level 0 with no plus values.
	/// </summary>
	public Unit EditUnitData(bool _isCollider, bool _isLongPress, bool _changePosition, ulong _chara_no, uint _chara_id, uint _chara_exp = 0, uint _chara_level = 0, uint _skill_level = 0, uint _ability_count = 0, uint _luck = 0, uint _plus_s = 0, uint _plus_a = 0, uint _plus_d = 0, uint _growth_count = 0, byte _favorite_flag = 0, bool _isSelecter = false, bool _isGetUnitData = false,InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None)
	{
		CharaData charaData = new CharaData();
		charaData.chara_no = _chara_no;
		charaData.chara_id = _chara_id;
		charaData.chara_exp = _chara_exp;
		charaData.chara_level = _chara_level;
		charaData.skill_level = _skill_level;
		charaData.ability_count = _ability_count;
		charaData.luck = _luck;
		charaData.plus_s = _plus_s;
		charaData.plus_a = _plus_a;
		charaData.plus_d = _plus_d;
		charaData.growth_count = _growth_count;
		charaData.favorite_flag = _favorite_flag;

		return EditUnitData(_isCollider, _isLongPress, _changePosition, charaData, _isSelecter, _isGetUnitData,_sortType);
	}

	/// <summary>
	/// Looks up the Unit by id, passes _isSelecter true, and returns null because _isGetUnitData
	/// keeps its default of false.
	/// </summary>
	public Unit EditUnitData(uint _unitId)
	{
		CharaData charaData = new CharaData(ed.GetUnit(_unitId));

		return EditUnitData(false, false, false, charaData, true);
	}

	/// <summary>
	/// Converts a Unit and shows it with the Level sort label; returns null.
	/// </summary>
	public Unit EditUnitData(Unit _unit)
	{
		CharaData charaData = new CharaData(_unit);

		return EditUnitData(false, false, false, charaData,false,false,InfiniteScrollItemBase.SortType.Level);
	}

	/// <summary>
	/// Same as the Unit overload but takes an existing CharaData directly.
	/// </summary>
	public Unit EditUnitData(CharaData _charaData)
	{
		return EditUnitData(false, false, false, _charaData,false,false,InfiniteScrollItemBase.SortType.Level);
	}

	/// <summary>
	/// Converts PvP member data into a CharaData and delegates with the same flags.
	/// </summary>
	public Unit EditUnitData(bool _isCollider, bool _isLongPress, bool _isChangePosition, PvPMemberCharaData charaData, bool _isSelecter,bool _isGetUnitData = false,InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.Level)
	{
		CharaData _charaData = new CharaData(charaData);
		return EditUnitData(_isCollider, _isLongPress, _isChangePosition, _charaData, _isSelecter, _isGetUnitData, _sortType);
	}

	/// <summary>
	/// Converts box data into a CharaData and delegates; the default sort type None gives an empty
	/// sort label.
	/// </summary>
	public Unit EditUnitData(bool _isCollider, bool _isLongPress, bool _isChangePosition, BoxData _boxData, bool _isSelecter, bool _isGetUnitData = false, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None)
	{
		CharaData charaData = new CharaData(_boxData);
		return EditUnitData(_isCollider, _isLongPress, _isChangePosition, charaData, _isSelecter, _isGetUnitData, _sortType);
	}
	/// <summary>
	/// Converts package data into a CharaData and delegates with the same flags.
	/// </summary>
	public Unit EditUnitData(bool _isCollider, bool _isLongPress, bool _isChangePosition, ItemPackageData _packageData, bool _isSelecter, bool _isGetUnitData = false, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None)
	{
		CharaData charaData = new CharaData(_packageData);
		return EditUnitData(_isCollider, _isLongPress, _isChangePosition, charaData, _isSelecter, _isGetUnitData, _sortType);
	}
	/// <summary>
	/// Shortcut that always returns the Unit and uses the Level sort label.
	/// </summary>
	public Unit EditUnitData(bool _isCollider, bool _isLongPress, bool _isChangePosition, CharaData _charaData)
	{
		return EditUnitData(_isCollider, _isLongPress, _isChangePosition, _charaData, false, true, InfiniteScrollItemBase.SortType.Level);
	}
	/// <summary>
	/// Maps display flags onto the full overload: isSortButtonEnabled drives both the collider and
	/// long press, friends cannot change position, and the sort label is shown only when
	/// isDispLevel is true, since None yields an empty string.
	/// </summary>
	public Unit EditUnitData(CharaData charaData, bool isSortButtonEnabled, bool isDispLevel, bool isDispFriendBg, bool isFriend, bool isDispDropIcon, InfiniteScrollItemBase.SortType sortType)
	{
		return EditUnitData(isSortButtonEnabled, isSortButtonEnabled, !isFriend, charaData, false, true, isDispLevel ? sortType : InfiniteScrollItemBase.SortType.None);
	}
	/// <summary>
	/// Full overload. Resolves the Unit, lets the transit mode set local display flags, records id
	/// and charaNo, and then applies every widget state in one pass. It returns the Unit only when
	/// _isGetUnitData is true and the icon is not ejected. _friendData is read only in the
	/// friend-list modes.
	/// </summary>
	public Unit EditUnitData(bool _isCollider, bool _isLongPress, bool _isChangePosition, CharaData _charaData, bool _isSelecter, bool _isGetUnitData = false, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None, FriendData _friendData = null,Unit _unit = null)
	{
		// Stored first so CheckNewIcon and LongPress see the character now being shown.
		charaData = _charaData;

		// Most branches and all of the widget setters below dereference this Unit.
		Unit _unit_ = ed.GetUnit(_charaData.chara_id);

		// The character already chosen in ed.selectCharaData; the Mix modes compare candidates
		// against it for the ability-up and luck-up badges.
		Unit NowCharaUnit = ed.GetUnit(ed.selectCharaData.chara_id);

		// Every per-icon flag is reset here, so an icon that is shown again keeps no state from
		// the character it showed before.
		isLongPress = _isLongPress;
		isChangePosition = _isChangePosition;
		isSelectable = true;
		isFriend = false;
        bool isCollider = _isCollider;
        bool isFavoriteFriend = false;
		bool isUsing = false;
		bool isDisable = false;
		bool isFavorite = false;
		bool isNew = false;
		bool isAllMax = false;
		bool isCostOver = false;
		bool isAbilityUp = false;
		bool isLuckUp = false;
		bool isSort = false;
		bool isEject = false;
		bool isSelecter = false;
		string setText = string.Empty;
		string sortText = string.Empty;

		// Each case turns the mode into local flags. Modes not listed fall to default, which turns
		// off the collider, long press, dragging and the sort label.
		switch((TransitMode)(int)ed.transitParam.to)
		{
		// Unit list: label only, favourite badge, and no long press or dragging.
		case TransitMode.Unit_Top:
			isSort = true;
			isLongPress = false;
			isChangePosition = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			if(_charaData.favorite_flag == 1)
				isFavorite = true;
			break;
		case TransitMode.Unit_Album_Top:
			{
				// None, SubAttribute and Rare have no album label, so they are shown as CharNo,
				// which renders "No." plus the album id.
				InfiniteScrollItemBase.SortType _nowType = _sortType;
				if(_nowType == InfiniteScrollItemBase.SortType.None ||
				   _nowType == InfiniteScrollItemBase.SortType.SubAttribute ||
				   _nowType == InfiniteScrollItemBase.SortType.Rare
				   )
					_nowType = InfiniteScrollItemBase.SortType.CharNo;

				isSort = true;
				isLongPress = false;
				isChangePosition = false;
				// A unit that is not in the album ejects the icon, and EditUnitData then returns
				// null. An album unit the player has not obtained is only tinted grey.
				isEject = !ed.IsAlbumChara(_unit_.id);
				isDisable = !ed.IsGetAlbumChara(_unit_.id);
				sortText = GetSortLabelNameFromType(_nowType,_charaData,_unit_);
				isNew = ed.userInfo.IsNewAlbum(id);
			}
			break;

		// Multi-sell picker, evaluated only for selector icons. Favourites and members of any team
		// are locked. An already-picked icon shows its 1-based pick order, so index 0 shows "1".
		// Otherwise the icon is locked once 20 are picked. Picked icons are tested before the cap,
		// so they stay tappable at the cap.
		case TransitMode.Unit_SellAddMulti:
			isSort = true;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			if(_isSelecter)
			{
				isUsing = ed.IsExsistAllTeamMember(_charaData.chara_no);
				if(_charaData.favorite_flag > 0 || isUsing)
				{
					isDisable = true;
					isSelectable = false;

					if(_charaData.favorite_flag == 1)
					{
						isFavorite = true;
					}

					if(isUsing)
						isDisable = true;
				}
				else if(ed.IsExistSelectChara(_charaData.chara_no))
				{
					isSelecter = true;
					setText = (ed.GetSelectCharaIndex(_charaData.chara_no)+1).ToString();
				}
				else if(ed.GetActiveCharaCount >= 20)
				{
					isSelectable = false;
					isDisable = true;
				}
			}
			break;
		// Sell confirmation: same rules as the sell picker but with the collider off. Favourites
		// and team members are only tinted here, and isSelectable is cleared only by the 20-pick
		// cap.
		case TransitMode.Unit_SellRareConfirm:
		case TransitMode.Unit_SellConfirm:
			isCollider = false;
			isSort = true;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			if(_isSelecter)
			{
				isUsing = ed.IsExsistAllTeamMember(_charaData.chara_no);
				if(_charaData.favorite_flag > 0 || isUsing)
				{

					isDisable = true;

					if(_charaData.favorite_flag == 1)
					{
						isFavorite = true;
					}

					if(isUsing)
						isDisable = true;
				}
				else if(ed.IsExistSelectChara(_charaData.chara_no))
				{
					isSelecter = true;
					setText = (ed.GetSelectCharaIndex(_charaData.chara_no)+1).ToString();
				}
				else if(ed.GetActiveCharaCount >= 20)
				{
					isDisable = true;
					isSelectable = false;
				}
			}
			break;
		// Fusion top. chara_no 0 (ulong.MinValue) marks an empty slot, which gets no collider and
		// no long press. Favourites are tinted grey.
		case TransitMode.Mix_Top:
			isSort = true;
			sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level,_charaData,_unit_);
			if(_charaData.chara_no != ulong.MinValue)
			{

				isCollider = true;
				isLongPress = IsValidLongPress(_charaData);
				isChangePosition = false;

			}
			else
			{
				isCollider = false;
				isLongPress = false;
				isChangePosition = false;
			}
			
			if(_charaData.favorite_flag == 1)
			{
				isFavorite = true;
				isDisable = true;
			}
			else
			{
				isFavorite = false;	
				isDisable = false;
			}

			// Ability-up badge: shown when the base character has fewer abilities than its Unit's
			// abilityCount and its evolution ability tree contains this candidate's unit id.
			if(ed.selectCharaData.ability_count < NowCharaUnit.abilityCount)
			{
				var charaAbilitys = ed.rm.evoAbilityTree.Find(ed.selectCharaData.chara_id);
				if(charaAbilitys.Contains(_unit_.id))
				{
					isAbilityUp = true;
				}
			}
			// Luck-up badge: shown when the base character's luck is not at its limit and the
			// candidate shares both sameId and langId2 with the base unit.
			if(!ed.IsLuckMax(ed.selectCharaData.chara_no)
			   && (_unit_.sameId == NowCharaUnit.sameId && _unit_.langId2 == NowCharaUnit.langId2)
			   )
			{
				isLuckUp = true;
			}
			break;
		// Favourite-fusion confirmation: the same collider and favourite rules as the fusion top,
		// without a sort label or badges.
		case TransitMode.Mix_FavoriteConfirm:
			isSort = false;
			if(_charaData.chara_no != ulong.MinValue)
			{
				isCollider = true;
				isLongPress = IsValidLongPress(_charaData);
				isChangePosition = false;
			}
			else
			{
				isCollider = false;
				isLongPress = false;
				isChangePosition = false;
			}
			
			if(_charaData.favorite_flag == 1)
			{
				isFavorite = true;
				isDisable = true;
			}
			else
			{
				isFavorite = false;	
				isDisable = false;
			}
			break;
		// Fusion base picker: fully upgraded units and material units are locked. Team membership
		// adds the using label but does not lock the icon.
		case TransitMode.Unit_MixSelect:
			isSort = true;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			if(_unit_.isAllMaxStatus(_charaData))
			{
				isSelectable = false;
				isDisable = true;
			}
			if(_unit_.IsMaterialUnit())
			{
				isSelectable = false;
				isDisable = true;
			}
			if(_charaData.favorite_flag == 1)
			{
				isFavorite = true;
			}
			isUsing = ed.IsExsistAllTeamMember(_charaData.chara_no);
			break;
		case TransitMode.Evolve_Top:
			isLongPress = false;
			isChangePosition = false;
			break;
		// Evolution picker: evoId is kept on the icon, and units with no evolution (evoId below 1)
		// or material units are locked.
		case TransitMode.Unit_EvolveSelect:
			isSort = true;
			sortText = GetSortLabelNameFromType(_sortType,_charaData, _unit_);
			evoId = _unit_.evoId;
			if (_unit_.evoId < 1 || _unit_.IsMaterialUnit())
			{
				isDisable = true;
				isSelectable = false;
			}
			if(_charaData.favorite_flag == 1)
			{
				isFavorite = true;
			}
			isUsing = ed.IsExsistAllTeamMember(_charaData.chara_no);
			break;
		// Fusion material picker, evaluated only for selector icons. Favourites, team members and
		// the base character itself are locked.
		case TransitMode.Unit_MixAddMulti:
			isSort = true;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);

			if(_isSelecter)
			{
				isUsing = ed.IsExsistAllTeamMember(_charaData.chara_no);
				if(_charaData.favorite_flag > 0 ||
				isUsing ||
				ed.selectCharaData.chara_no == _charaData.chara_no
				)
				{
					isDisable = true;
					isSelectable = false;

					if(_charaData.favorite_flag == 1)
					{
						isFavorite = true;
					}

				}

				// Ability and luck badges are never shown on the base character's own icon.
				if(ed.selectCharaData.chara_no != _charaData.chara_no)
				{

					if(ed.selectCharaData.ability_count < NowCharaUnit.abilityCount)
					{
						var charaAbilitys = ed.rm.evoAbilityTree.Find(ed.selectCharaData.chara_id);
						if(charaAbilitys.Contains(_unit_.id))
						{
							isAbilityUp = true;
						}
					}
					if(!ed.IsLuckMax(ed.selectCharaData.chara_no)
					   && (_unit_.sameId == NowCharaUnit.sameId && _unit_.langId2 == NowCharaUnit.langId2)
					   )
					{
						isLuckUp = true;
					}
				}

				// A picked favourite gets isSelectable back so it can be tapped again, though it
				// keeps its grey tint. Unpicked icons lock at 10 picks.
				if(ed.IsExistSelectChara(_charaData.chara_no))
				{
					isSelecter = true;
					setText = (ed.GetSelectCharaIndex(_charaData.chara_no)+1).ToString();
					if(_charaData.favorite_flag==1)
						isSelectable = true;
				}
				else if(ed.GetActiveCharaCount >= 10)
				{
					isDisable = true;
					isSelectable = false;
				}


				
			}
			break;
		// Single-slot team picker: material units and current-team members are locked. Otherwise
		// the icon is locked with the cost-over label when ed.IsLocationChangeCostOver rejects the
		// unit's cost.
		case TransitMode.Unit_LocationSelectOne:
		case TransitMode.Unit_LocationSelectOne_Mission_Solo:
		case TransitMode.Unit_LocationSelectOne_Mission_Host:
		case TransitMode.Unit_LocationSelectOne_Mission_Guest:
			isSort = true;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);

			if(_charaData.favorite_flag == 1)
				isFavorite = true;
			if (_unit_.IsMaterialUnit())
			{
				isDisable = true;
				isSelectable = false;
			}
			else
			{
				isUsing = ed.IsExsistCurrentTeamMember(_charaData.chara_no);
				if (isUsing)
				{
					isDisable = true;
					isSelectable = false;
				}
				else if (ed.IsLocationChangeCostOver(_unit_.cost))
				{
					isDisable = true;
					isCostOver = true;
					isSelectable = false;
				}
			}
			break;
		// Multi-slot team picker, evaluated only for selector icons. The number shown is the
		// slot's location_id from selectCharaList, not a pick order.
		case TransitMode.Unit_LocationAddMulti:
		case TransitMode.Unit_LocationAddMulti_Mission_Solo:
		case TransitMode.Unit_LocationAddMulti_Mission_Host:
		case TransitMode.Unit_LocationAddMulti_Mission_Guest:
			if(_isSelecter)
			{
				isSort = true;
				sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
				if(_charaData.favorite_flag == 1)
					isFavorite = true;
				if (_unit_.IsMaterialUnit())
				{
					isDisable = true;
					isSelectable = false;
				}
				else if (ed.IsExistSelectChara(_charaData.chara_no))
				{
					isSelecter = true;
					setText = ed.selectCharaList.Find(p => p.chara_no == _charaData.chara_no).location_id.ToString();
				}
				else if (ed.getPlayerTeamCost - ed.getSelectCharaCost - _unit_.cost < 0)
				{
					isDisable = true;
					isCostOver = true;
					isSelectable = false;
				}
				else if (ed.GetActiveCharaCount >= 5)
				{
					isDisable = true;
					isSelectable = false;
				}

			}
			break;
		// PvP single picker: material units and current PvP team members are locked; there is no
		// cost check.
		case TransitMode.Unit_PvPSelectOne:
			isSort = true;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);

			if (_charaData.favorite_flag == 1)
			{
				isFavorite = true;
			}
			if (_unit_.IsMaterialUnit())
			{
				isDisable = true;
				isSelectable = false;
			}
			else
			{
				isUsing = ed.IsExsistCurrentPvPTeamMember(_charaData.chara_no);
				if (isUsing)
				{
					isDisable = true;
					isSelectable = false;
				}
			}
			break;
		// PvP multi picker: same shape as the team multi picker with no cost rule and a cap of 3
		// picks.
		case TransitMode.Unit_PvPAddMulti:
			if (_isSelecter)
			{
				isSort = true;
				sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
				if (_charaData.favorite_flag == 1)
					isFavorite = true;

				if (_unit_.IsMaterialUnit())
				{
					isDisable = true;
					isSelectable = false;
				}
				else if (ed.IsExistSelectChara(_charaData.chara_no))
				{
					isSelecter = true;
					setText = ed.selectCharaList.Find(p => p.chara_no == _charaData.chara_no).location_id.ToString();
				}
				else if (ed.GetActiveCharaCount >= 3)
				{
					isDisable = true;
					isSelectable = false;
				}
			}
			break;
		// Display-only PvP and arena views: sort label, with the using label forced off.
		case TransitMode.Unit_PvPNoSelectOne:
		case TransitMode.Arena_Confirm:
		case TransitMode.Arena_ConfirmRecoverArenaPoint:
		case TransitMode.Arena_ConfirmRecoverArenaPointJewelError:
			isSort = true;
			isUsing = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);

			break;
		// Battle views always label by level, whatever sort type the caller passed.
		case TransitMode.Battle_Main:
		case TransitMode.Battle_CharaDetail:
			isSort = true;
			isUsing = false;
			sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level,_charaData,_unit_);

			break;
		// Arena formation: long press only for real characters, and no dragging.
		case TransitMode.Arena_Location:
			isSort = true;
			isLongPress = IsValidLongPress(_charaData);
			isChangePosition = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);

			break;
		// Arena position change: long press is off, which routes presses to the drag path in
		// OnPressEvent and OnRelease.
		case TransitMode.Arena_Location_Top_ChangePosition:
			isSort = true;
			isLongPress = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);

			break;

		// Team formation views: icons the caller marks as not movable are treated as friends and
		// cannot be selected.
		case TransitMode.Friend_MultiTop:
		case TransitMode.Location_Top:
		case TransitMode.Location_Top_mission_Solo_Setting:
		case TransitMode.Location_Top_mission_Host_Setting:
		case TransitMode.Location_Top_mission_Guest_Setting:
		case TransitMode.Location_Top_mission_Host_standby:
		case TransitMode.Location_Top_mission_Guest_standby:
			isSort = true;
			isLongPress = IsValidLongPress(_charaData);
			isChangePosition = false;
			isFriend = !_isChangePosition;
			isSelectable = _isChangePosition;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			break;
		// Team position change: the collider and the grey tint both follow _isChangePosition, and
		// long press is off so presses start drags.
		case TransitMode.Location_Top_ChangePosition:
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			isCollider = _isChangePosition;
			isSort = true;
			isLongPress = false;
			isDisable = !_isChangePosition;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			break;
		// Sub-mission views: non-movable icons are marked as friends, but selection and collider
		// keep their defaults.
		case TransitMode.Location_SubMission:
		case TransitMode.Location_SubMission_Mission_Solo:
		case TransitMode.Location_SubMission_Mission_Host:
		case TransitMode.Location_SubMission_Mission_Guest:
			isSort = true;
			isFriend = !_isChangePosition;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			break;

		// Friend lists and their sort and filter panels: the favourite-friend badge comes from
		// _friendData, and only when it is non-null.
		case TransitMode.Friend_Top:
		case TransitMode.Friend_Top_Support:
		case TransitMode.Friend_Top_FriendInviteMailList:
		
		case TransitMode.Friend_SortPanel:
		case TransitMode.Friend_TypeSort:
		case TransitMode.Friend_TypeFilter:
			
		case TransitMode.Friend_Top_Support_SortPanel:
		case TransitMode.Friend_Top_Support_TypeSort:
		case TransitMode.Friend_Top_Support_TypeFilter:
			
		case TransitMode.Friend_Top_Invite_SortPanel:
		case TransitMode.Friend_Top_Invite_TypeSort:
		case TransitMode.Friend_Top_Invite_TypeFilter:
			if(_friendData != null && _friendData.favorite_flag == 1)
				isFavoriteFriend = true;
			isSort = true;
			isCollider = true;
			isLongPress = false;
			isChangePosition = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			break;
		// Friend mailbox: same as the friend lists, except long press is allowed for real
		// characters.
		case TransitMode.Friend_Top_MailBox:
			if (_friendData != null && _friendData.favorite_flag == 1)
				isFavoriteFriend = true;
			isSort = true;
			isCollider = true;
			isLongPress = IsValidLongPress(_charaData);
			isChangePosition = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			break;
		case TransitMode.Friend_Top_Request:
		case TransitMode.Friend_Top_Accept:
			isSort = true;
			isLongPress = IsValidLongPress(_charaData);
			isChangePosition = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			break;
		// Friend confirmation dialogs: no collider, and the label always shows the level.
		case TransitMode.Friend_RequestConfirm:
		case TransitMode.Friend_AcceptConfirm:
		case TransitMode.Friend_FriendConfirm:
		case TransitMode.BattleResult_Friend_RequestConfirm:
			isSort = true;
			isCollider = false;
			sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level,_charaData,_unit_);
			break;
		// Rankings, opponent preview and first-meeting results: sort label shown, but long press
		// and dragging are off.
		case TransitMode.Arena_RankingGeneral:
		case TransitMode.Arena_RankingFriend:
		case TransitMode.Arena_OpponentTeamConfirm:
		case TransitMode.BattleResult_FirstMeeting:
			isSort = true;
			isLongPress = false;
			isChangePosition = false;
			sortText = GetSortLabelNameFromType(_sortType,_charaData,_unit_);
			break;
		// Reward and result screens: no sort label, no long press and no dragging.
		case TransitMode.Arena_ResultPrepare:
		case TransitMode.BattleResult_MainReward:
		case TransitMode.BattleResult_GuestReward:
		case TransitMode.GashaResult_Result:
			isSort = false;
			isLongPress = false;
			isChangePosition = false;
			break;
		default:
			isUsing = false;
			isCollider = false;
			isLongPress = false;
			isChangePosition = false;
			isSort = false;
			break;
		}

		id = _charaData.chara_id;

		// ulong.MinValue is 0, so an empty chara_no does not overwrite the stored number.
		if(_charaData.chara_no != ulong.MinValue)
			charaNo = _charaData.chara_no;
		
		isNew = CheckNewIcon() || isAllMax ? true : false;


		// Ejecting clears the icon and returns null even when the caller asked for the Unit.
		if (isEject)
		{
			SetEject(false, -1);
			return null;
		}

		// Overlays are cleared before the unit's own look is applied. SetUV runs after id is
		// updated because it reads id, and SetDisableColor runs last so its tint covers every
		// sprite set above.
		SetBlackBg(false);
		SetDelete(false);
		SetQuestion(false);
		SetNothing(false);
		SetIconBg(_unit_.rare);
		SetRareFrame(_unit_.rare);
		SeCharaFrame(_unit_.rare);
		SetAttrIcon(_unit_.attr,_unit_.attr2);
		SetBoxCollider(isCollider);
		SetSelector(isSelecter,setText);
		SetUsing(isUsing);
		SetFavorite(isFavorite);
		SetCostOver(isCostOver);
		SetNew(isNew);
		SetAbilityUp(isAbilityUp);
		SetLuckUp(isLuckUp);
		SetSortLabel(isSort, sortText);
		SetFavoriteFriend(isFavoriteFriend);
		SetUV();
		SetDisableColor(isDisable);

		if (_isGetUnitData)
			return _unit_;
		else return null;

	}
	/// <summary>
	/// The new badge appears only in the listed unit-management modes and depends on
	/// ed.userInfo.IsNewChara for the stored charaData.
	/// </summary>
	bool CheckNewIcon()
	{
		switch((TransitMode)(int)ed.transitParam.to)
		{
			case TransitMode.Unit_Top:
			case TransitMode.Unit_LocationSelectOne:
			case TransitMode.Unit_LocationSelectOne_Mission_Solo:
			case TransitMode.Unit_LocationSelectOne_Mission_Host:
			case TransitMode.Unit_LocationSelectOne_Mission_Guest:
			case TransitMode.Unit_LocationAddMulti:
			case TransitMode.Unit_LocationAddMulti_Mission_Solo:
			case TransitMode.Unit_LocationAddMulti_Mission_Host:
			case TransitMode.Unit_LocationAddMulti_Mission_Guest:
			case TransitMode.Unit_MixSelect:
			case TransitMode.Unit_EvolveSelect:
			case TransitMode.Unit_SellAddMulti:
				return ed.userInfo.IsNewChara(charaData);
			default:
				return false;
		}
	}
	void SetBoxCollider(bool _isEnable)
	{
		// Icons without a collider assigned skip this step.
		if (boxCollider == null) return;
		boxCollider.enabled = _isEnable;
	}
	
	/// <summary>
	/// _rare indexes mainRareBgNameList directly, so it must be within that list. The eject paths
	/// pass 0, which also hides the status background.
	/// </summary>
	void SetIconBg(int _rare)
	{
		iconBgSprite.enabled = _rare > 0;
		iconBgSprite.spriteName = GameConfig.mainRareBgNameList[_rare];
		if (_rare < 1)
		{
			if (iconBgSprite != null && iconBgSprite.gameObject.activeSelf)
			{
				iconBgSprite.gameObject.SetActive(false);
			}
			if (statusBgSprite != null && statusBgSprite.gameObject.activeSelf)
			{
				statusBgSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			if (iconBgSprite != null)
			{
				if (iconBgSprite.gameObject.activeSelf == false)
				{
					iconBgSprite.gameObject.SetActive(true);
				}
				iconBgSprite.spriteName = GameConfig.mainRareBgNameList[_rare];
			}
			if (statusBgSprite != null && statusBgSprite.gameObject.activeSelf == false)
			{
				statusBgSprite.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Each attribute is handled separately: a value below 1 hides its sprite, otherwise the value
	/// indexes mainAttrIconLargeNameList. For example SetAttrIcon(3, 0) shows only the first
	/// sprite.
	/// </summary>
	void SetAttrIcon(int _attr1, int _attr2)
	{
		if (_attr1 < 1)
		{
			if (iconTypeSprite1 != null && iconTypeSprite1.gameObject.activeSelf)
			{
				iconTypeSprite1.gameObject.SetActive(false);
			}
		}
		else
		{
			if (iconTypeSprite1 != null)
			{
				if (iconTypeSprite1.gameObject.activeSelf == false)
				{
					iconTypeSprite1.gameObject.SetActive(true);
				}
				iconTypeSprite1.spriteName = GameConfig.mainAttrIconLargeNameList[_attr1];
			}
		}

		if (_attr2 < 1)
		{
			if (iconTypeSprite2 != null && iconTypeSprite2.gameObject.activeSelf)
			{
				iconTypeSprite2.gameObject.SetActive(false);
			}
		}
		else
		{
			if (iconTypeSprite2 != null)
			{

				if (iconTypeSprite2.gameObject.activeSelf == false)
				{
					iconTypeSprite2.gameObject.SetActive(true);
				}
				iconTypeSprite2.spriteName = GameConfig.mainAttrIconLargeNameList[_attr2];
			}
		}
	}
	/// <summary>
	/// The frame is hidden for rarity 0, but the sprite name is still looked up at that index.
	/// </summary>
	void SeCharaFrame(int _rare)
	{
		iconFrameSprite.enabled = _rare > 0;
		iconFrameSprite.spriteName = GameConfig.mainRareFrameNameList[_rare];
    }
	/// <summary>
	/// Rarity 90 and above switches to the legend texture and decoration; for example 90 shows the
	/// legend art, while 5 uses rareFrameNameList[5]. Rarity 0 disables the plain rare sprite.
	/// </summary>
	void SetRareFrame(int _rare)
	{
        iconRareSprite.enabled = _rare > 0;
        if (_rare >= 90)
        {
            iconRareSprite.enabled = false;
            iconRareLegendSprite.enabled = true;
            DecorationLegend.enabled = true;
        }
        else
        {
            iconRareLegendSprite.enabled = false;
            DecorationLegend.enabled = false;
            iconRareSprite.spriteName = GameConfig.rareFrameNameList[_rare];
        }
	}
	void SetNothing(bool _enable)
	{
		nothingUnitObject.SetActive(_enable);
	}
	void SetQuestion(bool _enable)
	{
		questionIcon.enabled = _enable;
	}
	/// <summary>
	/// Acts only when the state changes. The label is refreshed at once, and its TweenAlpha, if
	/// present, runs only while the label is visible.
	/// </summary>
	void SetUsing(bool isUsing)
	{
		if (usingLabel == null) return;
		if (usingLabel.enabled != isUsing)
		{
			usingLabel.enabled = isUsing;
			usingLabel.Update();
			TweenAlpha tweenAlpha = usingLabel.GetComponent<TweenAlpha>();
			if (tweenAlpha != null)
			{
				tweenAlpha.enabled = isUsing;
			}
		}
	}
	void SetNew(bool isNew)
	{
		newIcon.enabled = isNew;
	}
	void SetFavorite(bool isFavorite)
	{
		favoriteIcon.enabled = isFavorite;
	}
	/// <summary>
	/// Reads the favourite sprite's current state rather than a stored flag.
	/// </summary>
	public bool isFavorite
	{
		get { return favoriteIcon.enabled; }
	}

	void SetFavoriteFriend(bool isFavoriteFriend)
	{
		favoriteFriendIcon.enabled = isFavoriteFriend;
	}

	/// <summary>
	/// Drives the selection marker and its number text together; an empty string clears the number.
	/// </summary>
	public void SetSelector(bool isEnable, string setText)
	{
		unitSelector.SetEnable(isEnable);
		unitSelector.SetText(setText);
	}

	/// <summary>
	/// Same change-only pattern as SetUsing, for the cost-over label.
	/// </summary>
	void SetCostOver(bool _isCostOver)
	{
		if (costOverLabel == null) return;
		if (costOverLabel.enabled != _isCostOver)
		{
			costOverLabel.enabled = _isCostOver;
			costOverLabel.Update();
			TweenAlpha tweenAlpha = costOverLabel.GetComponent<TweenAlpha>();
			if (tweenAlpha != null)
			{
				tweenAlpha.enabled = _isCostOver;
			}
		}
	}

	/// <summary>
	/// Updates only when visibility or text differ. The status background follows whether the text
	/// is non-empty, and is re-checked only on such a change.
	/// </summary>
	void SetSortLabel(bool _isSort, string _label = "")
	{
		if (sortlabel == null) return;
		bool _isChange = false;
		if (sortlabel.enabled != _isSort) _isChange = true;
		if (sortlabel.text != _label) _isChange = true;

		if (_isChange)
		{
			sortlabel.enabled = _isSort;
			sortlabel.text = _label;
			sortlabel.Update();
			statusBgSprite.enabled = string.IsNullOrEmpty(_label) == false;
		}
	}

	/// <summary>
	/// Skips icons without the badge object; otherwise the arrow's TweenAlpha, if present, runs
	/// only while the badge is shown.
	/// </summary>
	void SetAbilityUp(bool isAbilityUp)
	{
		if (AbilityUpObj == null) return;


		AbilityUpObj.SetActive(isAbilityUp);

		TweenAlpha _tweenAlpha = AbilityUpArraw.GetComponent<TweenAlpha>();
		if (_tweenAlpha != null)
		{
			_tweenAlpha.enabled = isAbilityUp;
		}
	}
	/// <summary>
	/// Same as SetAbilityUp, for the luck-up badge and arrow.
	/// </summary>
	void SetLuckUp(bool isLuckUp)
	{
		if (LuckUpObj == null) return;
		
		
		LuckUpObj.SetActive(isLuckUp);
		
		TweenAlpha _tweenAlpha = LuckUpArraw.GetComponent<TweenAlpha>();
		if (_tweenAlpha != null)
		{
			_tweenAlpha.enabled = isLuckUp;
		}
	}
	void SetBlackBg(bool _enable)
	{
		blackBg.enabled = _enable;
	}
	/// <summary>
	/// Keeps isDelete and the delete label in step.
	/// </summary>
	public void SetDelete(bool _enable)
	{
		isDelete = _enable;
		deleteLabel.enabled = _enable;
	}
	/// <summary>
	/// Assigns the combined atlas material for the unit's iconImageId and hides the texture when id
	/// is 0. The UV rect, size and position are set only for a nonzero id found in ed.units.
	/// </summary>
	void SetUV()
	{
		if (!iconTexture) return;

		Unit unit = ed.GetUnit(id);
		iconTexture.material = ed.rm.unitTextureCombiner.GetMaterial((uint)unit.iconImageId);
		iconTexture.enabled = id != 0;

		if (id < 1) return;
		if (!ed.units.ContainsKey(id)) return;
		Vector2 uv = ed.rm.unitTextureCombiner.GetUV((uint)ed.units[id].iconImageId);
		int contentWidth = ed.rm.unitTextureCombiner.contentsWidth;
		float atlasInvWidth = ed.rm.unitTextureCombiner.atlasInvWidth;
		float atlasInvHeight = ed.rm.unitTextureCombiner.atlasInvHeight;
		// The rect size is contentsWidth times the inverse atlas size, giving normalized UVs; for
		// example 128 × (1/1024) = 0.125 of the atlas width.
		iconTexture.uvRect = new Rect(uv.x, uv.y, contentWidth * atlasInvWidth, contentWidth * atlasInvHeight);
		// Fixed depth, a 128×128 size and a 5-unit upward offset are reapplied every time.
		iconTexture.depth = 71;
		iconTexture.width = 128;
		iconTexture.height = 128;
		Transform tran = iconTexture.transform;
		tran.localScale = Vector3.one;
		tran.localPosition = new Vector3(0,5);
	}

	/// <summary>
	/// Clears identity, then resets all widgets through EjectIcon with the collider set from
	/// _isLongPress. The transit mode then decides whether an empty placeholder shows and whether
	/// the empty slot keeps its collider; formation and arena slots stay tappable.
	/// </summary>
	public void SetEject(bool _isLongPress, int _index = -1)
	{
		index = _index;
		id = 0;
		charaNo = 0;
		EjectIcon(_isLongPress);
		switch ((TransitMode)(int)ed.transitParam.to)
		{
			case TransitMode.Location_Top:
			case TransitMode.Location_Top_mission_Solo_Setting:
			case TransitMode.Location_Top_mission_Host_Setting:
			case TransitMode.Location_Top_mission_Guest_Setting:
			case TransitMode.Location_Top_mission_Host_standby:
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_ChangePosition:
			case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
			case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			case TransitMode.Arena_Location:
			case TransitMode.Arena_Location_Top_ChangePosition:
			case TransitMode.Arena_OpponentTeamConfirm:
				SetNothing(true);
				SetBoxCollider(true);
				break;
			case TransitMode.Friend_MultiTop:
				SetNothing(true);
				SetBoxCollider(false);
				break;
			case TransitMode.Unit_Album_Top:
				SetBoxCollider(false);
				break;
			case TransitMode.Location_SubMission:
			case TransitMode.Location_SubMission_Mission_Solo:
			case TransitMode.Location_SubMission_Mission_Host:
			case TransitMode.Location_SubMission_Mission_Guest:
				SetNothing(true);
				SetBoxCollider(false);
				break;
			default:
				SetBoxCollider(false);
				break;
		}
	}
	/// <summary>
	/// Album variant: the empty slot shows the question mark and placeholder and cannot be tapped.
	/// </summary>
	public void SetEjectAlbum(bool _isLongPress, int _index = -1)
	{
		index = _index;
		id = 0;
		charaNo = 0;
		EjectIcon(_isLongPress);
		SetQuestion(true);
		SetNothing(true);		
		SetBoxCollider(false);
	}

	/// <summary>
	/// Empties the icon with no collider and index -1, without the mode-specific placeholder of
	/// SetEject.
	/// </summary>
	public void DisableIcon()
	{
		index = -1;
		id = 0;
		charaNo = 0;
		EjectIcon(false);
	}
	
	/// <summary>
	/// Resets every overlay and frame to its empty state. Callers zero id first, so SetUV hides the
	/// unit texture.
	/// </summary>
	public void EjectIcon(bool _bcEnable)
	{
		SetBoxCollider(_bcEnable);
		SetUV();
		SetIconBg(0);
		SeCharaFrame(0);
		SetAttrIcon(0, 0);
		SetRareFrame(0);
		SetSortLabel(false, string.Empty);
		SetBlackBg(false);
		SetDelete(false);
		SetQuestion(false);
		SetNothing(false);
		SetUsing(false);
		SetNew(false);
		SetSelector(false, string.Empty);
		SetFavorite(false);
		SetFavoriteFriend(false);
		SetCostOver(false);
		SetAbilityUp(false);
		SetLuckUp(false);
	}

	/// <summary>
	/// Turns the collider on or off and tints the main sprites white when active and grey when
	/// inactive.
	/// </summary>
	public void SetActive(bool _isActive)
	{
		SetBoxCollider(_isActive);
		iconTexture.color = _isActive ? Color.white : Color.gray;
		iconBgSprite.color = _isActive ? Color.white : Color.gray;
		iconFrameSprite.color = _isActive ? Color.white : Color.gray;
		iconTypeSprite1.color = _isActive ? Color.white : Color.gray;
        iconTypeSprite2.color = _isActive ? Color.white : Color.gray;
        iconRareSprite.color = _isActive ? Color.white : Color.gray;
        iconRareLegendSprite.color = _isActive ? Color.white : Color.gray;
        DecorationLegend.color = _isActive ? Color.white : Color.gray;

        statusBgSprite.color = _isActive ? Color.white : Color.gray;
		newIcon.color = _isActive ? Color.white : Color.gray;
		sortlabel.color = _isActive ? Color.white : Color.gray;
		favoriteIcon.color = _isActive ? Color.white : Color.gray;
	}
	/// <summary>
	/// Tints the same widgets as SetActive, but leaves the collider alone and inverts the flag.
	/// </summary>
	public void SetDisableColor(bool _disable)
	{
		iconTexture.color = _disable ? Color.gray : Color.white;
		iconBgSprite.color = _disable ? Color.gray : Color.white;
		iconFrameSprite.color = _disable ? Color.gray : Color.white;
		iconTypeSprite1.color = _disable ? Color.gray : Color.white;
        iconTypeSprite2.color = _disable ? Color.gray : Color.white;
        iconRareSprite.color = _disable ? Color.gray : Color.white;
        iconRareLegendSprite.color = _disable ? Color.gray : Color.white;
        DecorationLegend.color = _disable ? Color.gray : Color.white;
        statusBgSprite.color = _disable ? Color.gray : Color.white;
		newIcon.color = _disable ? Color.gray : Color.white;
		sortlabel.color = _disable ? Color.gray : Color.white;
		favoriteIcon.color = _disable ? Color.gray : Color.white;
	}

	/// <summary>
	/// SetEject may switch on the placeholder and pick a collider state by mode, so the calls after
	/// it override both: collider on, black background and delete label, placeholder hidden.
	/// </summary>
	public void DeleteIcon()
	{
		SetEject(true, -1);
		SetBoxCollider(true);
		SetIconBg(0);
		SeCharaFrame(0);
		SetAttrIcon(0, 0);
		SetRareFrame(0);
		SetBlackBg(true);
		SetDelete(true);
		SetSortLabel(false, string.Empty);
		SetNothing(false);
	}
	/// <summary>
	/// Empty slot that cannot be tapped, shown with the black background, placeholder and question
	/// mark.
	/// </summary>
	public void QuestionIcon()
	{
		SetEject(true, -1);
		SetBoxCollider(false);
		SetIconBg(0);
		SeCharaFrame(0);
		SetAttrIcon(0, 0);
		SetRareFrame(0);
		SetBlackBg(true);
		SetDelete(false);
		SetSortLabel(false, string.Empty);
		SetNothing(true);
		SetQuestion(true);
	}
	/// <summary>
	/// Like QuestionIcon but without the question mark: black background and placeholder only.
	/// </summary>
	public void AddMultiIcon()
	{
		this.SetEject(true, -1);
		this.SetBoxCollider(false);
		this.SetIconBg(0);
		this.SeCharaFrame(0);
		this.SetAttrIcon(0, 0);
		this.SetRareFrame(0);
		this.SetBlackBg(true);
		this.SetDelete(false);
		this.SetSortLabel(false, string.Empty);
		this.SetNothing(true);
		this.SetQuestion(false);
	}

	/// <summary>
	/// The slot number is parsed from the GameObject name, and a non-numeric name yields 0.
	/// um.OnClickSelectChara returns whether the tap selected, which picks the sound.
	/// </summary>
	public void OnClickSelectChara()
	{
		int i = 0;
		int.TryParse(gameObject.name, out i);
		if (isSelectable)
		{
			bool select = um.OnClickSelectChara(this, i);
			ClickSePlay(select);
		}
	}

	/// <summary>
	/// Builds the small label text for a sort type. Level-like sorts show the level prefix followed
	/// by the level number, or the max-level text behind an NGUI colour tag once chara_level
	/// reaches maxLevel; for example level 45 of 60 shows the prefix and "45". Plus shows the sum
	/// of the three plus values, so 3+2+1 gives "6". Unlisted types give an empty string.
	/// </summary>
	public string GetSortLabelNameFromType(InfiniteScrollItemBase.SortType _type, CharaData _chara,Unit _unit)
	{
		string _return_string = string.Empty;
		switch (_type)
		{
			case InfiniteScrollItemBase.SortType.Attribute:
			case InfiniteScrollItemBase.SortType.Level:
			case InfiniteScrollItemBase.SortType.Rare:
			case InfiniteScrollItemBase.SortType.GetTime:
			case InfiniteScrollItemBase.SortType.Favorite:
			case InfiniteScrollItemBase.SortType.SubAttribute:
			case InfiniteScrollItemBase.SortType.RegNo:
				case InfiniteScrollItemBase.SortType.LastPlay:
				
				

				_return_string = ed.GetLanguageData("common_name_85") + " ";
				_return_string += (_chara.chara_level < _unit.maxLevel) ? _chara.chara_level.ToString() : "[FFEF37]" + ed.GetLanguageData("system_576");
				break;
			case InfiniteScrollItemBase.SortType.Hp:
				_return_string = _unit.GetHp(_chara.chara_level).ToString();
				break;
			case InfiniteScrollItemBase.SortType.Attack:
				_return_string = _unit.GetAtk(_chara.chara_level).ToString();
				break;
			case InfiniteScrollItemBase.SortType.Reach:
				_return_string = _unit.GetRangeTypeName();
				break;
			case InfiniteScrollItemBase.SortType.Cost:
				_return_string = _unit.cost.ToString();
				break;
			case InfiniteScrollItemBase.SortType.MixCount:
				_return_string = _chara.growth_count.ToString();
				break;
			case InfiniteScrollItemBase.SortType.Luck:
				_return_string = _chara.luck.ToString();
				break;
			case InfiniteScrollItemBase.SortType.Plus:
				_return_string = (_chara.plus_a + _chara.plus_d + _chara.plus_s).ToString();
				break;
			case InfiniteScrollItemBase.SortType.CharNo:
				_return_string = "No." + ed.GetUnit(_chara.chara_id).albumId.ToString();
				break;
			case InfiniteScrollItemBase.SortType.ListNo:
				_return_string = "No." + ed.GetUnit(_chara.chara_id).albumId.ToString();
				break;
			default:
				_return_string = string.Empty;
				break;
		}

		return _return_string;
	}

	/// <summary>
	/// Plays a sound only when select is true: the tab-choice sound in the multi-pick modes,
	/// otherwise the select sound, at ed.getSEVolume.
	/// </summary>
	public void ClickSePlay(bool select)
	{
		if (select)
		{
			var type = AudioManager.SE_Type.SE_SELECT;
			switch((TransitMode)(int)ed.transitParam.to)
			{
					case TransitMode.Unit_LocationAddMulti:
			case TransitMode.Unit_LocationAddMulti_Mission_Solo:
					case TransitMode.Unit_LocationAddMulti_Mission_Host:
					case TransitMode.Unit_LocationAddMulti_Mission_Guest:
					case TransitMode.Unit_MixAddMulti:
					case TransitMode.Unit_SellAddMulti:
					case TransitMode.Unit_PvPAddMulti:
					if (select)
					{
						type = AudioManager.SE_Type.SE_TAB_CHOICE;
					}
					else
					{
						type = AudioManager.SE_Type.SE_TAB_CHOICE;
					}
					break;
			}
		
			SingleObject<AudioManager>.instance.SE_UI_play(type, ed.getSEVolume, false);
		}
	}

	void Update()
	{
		// The long press fires once when the held time passes the inherited longTapDuration; for
		// example a press at 10.0s with a duration of 0.5 fires after 10.5s.
		if (unitTapFlg && (Time.realtimeSinceStartup - unitLastTap) > longTapDuration)
		{
			unitTapFlg = false;
			LongPress();
		}
	}

	/// <summary>
	/// Opens unit details only when long press is allowed, no tutorial is running and the icon
	/// holds a character.
	/// </summary>
	protected void LongPress()
	{
		
		if ( isLongPress && !ed.isNowTutorialPlay && charaNo > 0 )
		{
		
		// In the evolve scene, the player's own data is used when charaNo is found, otherwise the
		// unit id.
		if (sm.nowScene.scene == SceneList.SceneEvolve.ToString())
		{
			if (ed.GetPlayerCharaData(charaNo) != null )
			{
				ed.SetAfterAwakeCharaData(charaNo);
			}
			else ed.SetAfterAwakeCharaData(id);

			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume, false);

			sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
		}
		else
		{
			// Outside the evolve scene, a non-friend icon opens only if the player owns charaNo;
			// if the lookup fails nothing happens.
			if(charaNo > 0 && !isFriend)
			{
				if (ed.GetPlayerCharaData(charaNo) != null )
				{
					ed.SetLongPressCharaDataDetail(ed.GetPlayerCharaData(charaNo));
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume, false);
					sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
				}
			}
			else
			{

				// charaNo is already known to be above 0 here, so this branch serves friend icons
				// and shows the stored charaData.
				ed.SetLongPressCharaDataDetail(charaData);
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume, false);
				sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
			}

		}
		}
	}

	/// <summary>
	/// Dragging cancels any pending long press before passing the movement to the scroller.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		unitLastTap = 0.0f;
		unitTapFlg = false;
		if( scroller != null ) scroller.OnDrag(delta);
	}

	public void OnPress(bool isDown)
	{
		if( scroller != null ) scroller.OnPress(isDown);
	}

	/// <summary>
	/// In position-change modes a press on a movable non-friend character starts a drag: the parent
	/// panel's depth is raised by one so the icon draws above the others, and the icon is
	/// registered as the drag source. OnRelease lowers the depth again. In every other mode the
	/// press arms the long-press timer.
	/// </summary>
	public override void OnPressEvent()
	{
		switch((TransitMode)(int)ed.transitParam.to)
		{
		case TransitMode.Location_Top_ChangePosition:
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
			if (isLongPress == false && isFriend == false)
			{
				if (!ed.IsDragPosition(this) && charaNo > 0)
				{
					UIPanel parentPanel = GetComponentInParent<UIPanel>();
					if (parentPanel != null)
					{
						++parentPanel.depth;
					}
					ed.AddSelectUnitIconBases(this);
				}
			}				
			break;
		case TransitMode.Arena_Location_Top_ChangePosition:
			if (isLongPress == false && isFriend == false)
			{
				if (!ed.IsDragPosition(this) && charaNo > 0)
				{
					UIPanel parentPanel = GetComponentInParent<UIPanel>();
					if (parentPanel != null)
					{
						++parentPanel.depth;
					}
					ed.AddSelectUnitIconBases(this);
				}
			}				
			break;
		default:
			unitLastTap = Time.realtimeSinceStartup;
			unitTapFlg = true;
			break;
		}
	}

	/// <summary>
	/// Disarms the timer and handles a drag only when long press is off. The dragged icon restores
	/// the panel depth; with a drop target present, the pick list is rebuilt from each icon's
	/// numeric name and charaNo, both icons snap back, and the scene's swap runs. Any exception
	/// inside is caught and ignored.
	/// </summary>
	public override void OnRelease()
	{
		try
		{
			unitLastTap = 0.0f;
			unitTapFlg = false;
            if (isLongPress == false)
            {
                if (ed.IsDragPosition(this))
                {
                    UIPanel parentPanel = GetComponentInParent<UIPanel>();
                    if (parentPanel != null)
                    {
                        --parentPanel.depth;
                    }
                    // More than one entry means a drop target was recorded by OnTriggerEnter
                    // alongside the dragged icon.
                    if (ed.GetSelectUnitIconBases.Count > 1)
                    {
                        ed.ClearAllSelectCharaData();
                        bool bChangePosition = true;
                        foreach (UnitIconBase unitIconBase in ed.GetSelectUnitIconBases)
                        {
                            int i = 0;
                            if (int.TryParse(unitIconBase.name, out i))
                            {
                                ed.AddSelectCharaData(unitIconBase.charaNo, i);
                            }

                            if (!unitIconBase.isChangePosition) bChangePosition = false;

                            unitIconBase.transform.localPosition = Vector3.zero;
                        }

                        if (bChangePosition == false)
                        {
                            ed.ClearSelectUnitIconBases();
                            return;
                        }

                        ManagerPageBase _manager = sm.GetNowSceneCache();
                        if (sm.nowScene.scene == SceneList.SceneLocation.ToString())
                        {
                            // Moving the leader into an empty slot, where the second entry's
                            // chara_no is below 1, is refused.
                            if (ed.IsLeaderChara(ed.selectCharaList[0].chara_no) && ed.selectCharaList[1].chara_no < 1)
                            {
                                ed.ClearSelectUnitIconBases();
                                return;
                            }
                            ed.ChangeMissionTeamLocation();
                            _manager.locationPageManager.SetDeckMemberSingle(true);
                        }
                        else if (sm.nowScene.scene == SceneList.SceneArena.ToString())
                        {
                            // The arena applies the same leader rule using the PvP leader check.
                            if (ed.IsPvPLeaderChara(ed.selectCharaList[0].chara_no) && ed.selectCharaList[1].chara_no < 1)
                            {
                                ed.ClearSelectUnitIconBases();
                                return;
                            }
                            ed.ChangePvPTeamLocation();
                            _manager.arenaPageManager.SetDeckMemberSingle();
                        }
                        ed.isMemberChange = true;
                        ed.ClearSelectUnitIconBases();
                    }
                    else
                    {
                        ed.ClearSelectUnitIconBases();
                        ed.ClearAllSelectCharaData();
                        transform.localPosition = Vector3.zero;
                    }
                }
                else
                {
                    ed.ClearSelectUnitIconBases();
                    ed.ClearAllSelectCharaData();
                }
            }
        }
        catch (Exception) { }
	}

	/// <summary>
	/// Records the icon the dragged one touches, ignoring the drag source itself. The list is kept
	/// at two entries by replacing the last one, so dragging over A and then B leaves the source
	/// and B.
	/// </summary>
	void OnTriggerEnter(Collider _collision)
	{
		UnitIconBase hit = _collision.GetComponent<UnitIconBase>();
		if (hit != null)
		{
			if (ed.IsDragPosition(hit)) return;
			if (ed.GetSelectUnitIconBases.Count < 2)
			{
				ed.AddSelectUnitIconBases(hit);
			}
			else
			{
				ed.ClearLastSelectUnitIconBase();
				ed.AddSelectUnitIconBases(hit);
			}
		}
	}
}
