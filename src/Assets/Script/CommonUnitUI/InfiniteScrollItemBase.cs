/*
 * Base for rows spawned into an EndlessScroller list. Each frame a row checks its offset inside
 * the scroller and destroys itself once it scrolls well outside the visible band. Drag and press
 * events on a row are passed to the scroller, so the list still moves when a touch lands on an
 * item. Static helpers map the sort enums to language keys, and SFState holds a restorable copy of
 * sort and filter settings.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


public class InfiniteScrollItemBase : LanguageUtil {
	
	public int listNo;
	public Transform mParentTrans;
	public GameObject manager;
	
	protected Transform mTrans;
	protected Vector3 mPosition;
	protected Vector3 mLocalPosition;
	
	protected EndlessScroller scroller;
	
	public enum SortOrder{
		up,
		down,
	}
	
	/// <summary>
	/// Returns the language key for the order's label; a value outside the enum gives an empty
	/// string.
	/// </summary>
	public static string GetLanguageIdFromSortOrder( SortOrder _sortOrder )
	{
		string languageString = string.Empty;
		switch (_sortOrder)
		{
			case SortOrder.up:
				languageString = "common_name_381"; break;
			case SortOrder.down:
				languageString = "common_name_382"; break;
			default:
				languageString = string.Empty;break;
		}
		//ならび替え.
		return languageString;
	}
	
	public enum FriendTimeType{
		Months,
		Days,
		Hours,
		Minute,
	}
	
	public enum SortType{
		None = -1,
		Attribute,
	  	Level,
	  	Hp,
	  	Attack,
	 	Reach,   //リーチ数
		Rare,
		Cost,
		GetTime,
		MixCount,
		Luck,
		Plus,
		Favorite,
		SubAttribute,
		Type,
		SubType,
		RegNo,
		LastPlay,
		CharNo,    //取得No.エピソード.
		ListNo,    //マイユニットリストでのナンバリング.
	}
	
	/// <summary>
	/// Sort types with no case here (None, SubAttribute, Type, SubType) give an empty string, and
	/// Plus gives literal text rather than a key.
	/// </summary>
	public static string GetLanguageIdFromSortType( SortType _sortType )
	{
		string languageString = string.Empty;
		switch (_sortType)
		{
			case SortType.Attribute:
				languageString = "common_name_95"; break;
			case SortType.Level:
				languageString = "common_name_84"; break;
			case SortType.Hp:
				languageString = "common_name_92"; break;
			case SortType.Attack:
				languageString = "common_name_93"; break;
			case SortType.Reach:
				languageString = "common_name_94"; break;
			case SortType.Rare:
				languageString = "common_name_242"; break;
			case SortType.Cost:
				languageString = "common_name_89"; break;
			case SortType.GetTime:
				languageString = "common_name_243"; break;
			case SortType.MixCount:
				languageString = "common_name_244"; break;
			case SortType.Luck:
				languageString = "common_name_431"; break;
			case SortType.Plus:
				languageString = "+値"; break;
			case SortType.Favorite:
				languageString = "common_name_245"; break;
			case SortType.RegNo:
				languageString = "common_name_258"; break;
			case SortType.LastPlay:
				languageString = "common_name_396"; break;
			case SortType.CharNo:
				languageString = "common_name_453"; break;
			case SortType.ListNo:
				languageString = "common_name_452"; break;
			default:
				languageString = string.Empty;break;
		}
		return languageString;
	}

	/// <summary>
	/// True once both manager and the parent transform are assigned.
	/// </summary>
	public bool isInitialize{
		get{ return manager!=null && mParentTrans!=null;}
	}
	public AudioManager am{
		get{ return SingleObject<AudioManager>.instance;}
	}
	
	/// <summary>
	/// Caches the transform and its starting world and local positions.
	/// </summary>
	public virtual void Awake ()
	{
		mTrans = base.transform;
		mPosition = mTrans.position;
		mLocalPosition = mTrans.localPosition;
	}

	/// <summary>
	/// Does nothing until mParentTrans is set; after that the scroller is fetched from the parent
	/// once and cached.
	/// </summary>
	protected void UpdateTableItem()
	{
		if( mParentTrans == null){
			return;
		}
		
		if( scroller == null){
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}
		
		Vector3 tempPos = mParentTrans.localPosition + mTrans.localPosition;
		// Keeps a row from two cells above the origin down to viewCount cells below it. With
		// cellHeight 100 and viewCount 6, a row at y 250 or y -650 is destroyed.
		if( tempPos.y > scroller.cellHeight * 2f || tempPos.y < scroller.cellHeight * -scroller.viewCount ){
			GameObject.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Holds the live sort and filter settings in data and a saved copy in shelve; Keep saves the
	/// copy and Take restores it.
	/// </summary>
	public class SFState
	{
		public Data data = new Data();
		Data shelve = new Data();
		public void Keep()
		{
			shelve.sortOrFilter = data.sortOrFilter;
			shelve.sortType = data.sortType;
			shelve.sortOrder = data.sortOrder;
			// Copies element by element so shelve keeps its own arrays; data's arrays must not be
			// longer than shelve's, or CopyTo throws.
			data.filterAttrs.CopyTo(shelve.filterAttrs,0);
			data.filterRares.CopyTo(shelve.filterRares,0);
		}
		public void Take()
		{
			data.sortOrFilter = shelve.sortOrFilter;
			data.sortType = shelve.sortType;
			data.sortOrder = shelve.sortOrder;
			shelve.filterAttrs.CopyTo(data.filterAttrs,0);
			shelve.filterRares.CopyTo(data.filterRares,0);
		}
		
		public class Data
		{
			public int sortOrFilter;
			public int sortType;
			public int sortOrder;
			/// <summary>
			/// Every attribute and rarity filter starts enabled.
			/// </summary>
			public bool[] filterAttrs = Enumerable.Repeat(true,5).ToArray();
			public bool[] filterRares = Enumerable.Repeat(true,10).ToArray();
		}
	}

	public virtual void Update()
	{
		UpdateTableItem();
	}
	/// <summary>
	/// scroller stays null until UpdateTableItem has run with a parent set, so events that arrive
	/// earlier are dropped.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if( scroller ){
			scroller.OnDrag(delta);
		}
	}
	public void OnPress(bool isPressed)
	{
		if( scroller ){
			scroller.OnPress(isPressed);
		}
	}
}
