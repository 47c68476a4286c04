/*
 * Builds a mission's sub-mission reward row. For each sub-mission it sets the name label, the lamp
 * sprites and the label background colour from that sub-mission's clear state. It then creates or
 * reuses a reward icon under the matching parent and puts a stamp on cleared rewards. Initialize
 * drives this and fills four parallel lists indexed by sub-mission position. The public setters
 * take that same index and can later switch one entry between its on and off look. The UI arrays
 * may be shorter than the sub-mission list, in which case those visuals are skipped, but
 * rewardIconParent needs an entry for every sub-mission.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public class CommonMissionSpacialRewardItems
	: LanguageUtil
{
    public UILabel[] SubMissionLabel;
	public UISprite[] SubMissionSprite;
	public UISprite[] SubMissionSpriteBg;
	public UISprite[] SubMissionLabelBg;
	public UISprite[] SubMissionSpriteID;
	public UISprite[] SubMissionSpriteIDBg;
	public GameObject		unitIconBaseParent;
	public GameObject		unitIconTexturePrefab;
	public GameObject		presentItemIconPrefab;
	public GameObject		rewardItemStampPrefab;
	public Transform[]		rewardIconParent;
	[System.NonSerialized]
	public Color			enableRewardColor = new Color( 0.7882353f, 0.22352941f, 0.09411765f );
	[System.NonSerialized]
	public Color			disableRewardColor = new Color( 0.5f, 0.5f, 0.5f );
	/// <summary>
	/// Per-sub-mission state written by Initialize, indexed by sub-mission position.
	/// </summary>
	private List<GameObject>			rewardItemIcons = new List<GameObject>();
	private List<UISprite>				stampSprites = new List<UISprite>();
	private List<BoxData>				boxDataList = new List<BoxData>();
	/// <summary>
	/// Records each sub-mission's clear state as it was when Initialize ran.
	/// </summary>
	private List<bool>					beforeFlags = new List<bool>();

	public void Initialize( uint _missionId, MissionInfo _missionInfo )
	{
		int subMissionRewardCountMax = _missionInfo.subMission.Count;
		for ( int i = 0; i < subMissionRewardCountMax; ++i )
		{
			var subMission = _missionInfo.subMission[ i ];
			// The converted BoxData's type decides below which icon kind is shown and what it
			// displays.
			BoxData		boxData = _missionInfo.subMission[ i ].subMissionReward.GetConvertRewardItem();
			bool		isSubMissionClear = this.ed.IsSubMissionClear( _missionId, subMission.id );
			if ( this.SubMissionLabel.Length > i )
			{
				this.SubMissionLabel[ i ].text = ed.GetLanguageData( _missionInfo.subMission[ i ].langSubMissionNameId );
			}
			if ( this.SubMissionLabelBg.Length > i )
			{
				this.SetSubMissionEnable( i, isSubMissionClear );
			}
			if ( this.SubMissionSprite.Length > i )
			{
				this.SetSubMissionSpriteName( i, isSubMissionClear );
			}
			if ( this.SubMissionSpriteID.Length > i )
			{
				this.SetSubMissionIDEnable( i, isSubMissionClear );
			}

			// Type 1 gets a unit icon with a texture child. Any other type is cast to
			// GameConfig.PresentItemType and shown as a present icon with boxData.num as its
			// count.
			if ( boxData.type == 1 )
			{
				UnitIconBase		baseIcon = null;
				// A new icon is created only when no entry exists yet at index i; otherwise the
				// component on the existing object is reused.
				if ( this.rewardItemIcons.Count <= i )
				{
					baseIcon = ResourceManager.CreateObject< UnitIconBase >( this.unitIconBaseParent, this.rewardIconParent[ i ] );
					baseIcon.iconTexture = ResourceManager.CreateObject< UITexture >( this.unitIconTexturePrefab, baseIcon.transform );
				}
				else
				{
					baseIcon = this.rewardItemIcons[ i ].GetComponent< UnitIconBase >();
				}
				baseIcon.EditUnitData( true, true, false, boxData, false, false, InfiniteScrollItemBase.SortType.None );
				baseIcon.SetActive( isSubMissionClear );
				this.rewardItemIcons.Add( baseIcon.gameObject );
			}
			else
			{
				PresentIconBase		presentIcon = null;
				if ( this.rewardItemIcons.Count <= i )
				{
					presentIcon = ResourceManager.CreateObject< PresentIconBase >( this.presentItemIconPrefab, this.rewardIconParent[ i ] );
				}
				else
				{
					presentIcon = this.rewardItemIcons[ i ].GetComponent< PresentIconBase >();
				}
				presentIcon.EditItemData( ( GameConfig.PresentItemType )boxData.type, boxData.num );
				presentIcon.SetActive( isSubMissionClear );
				this.rewardItemIcons.Add( presentIcon.gameObject );
			}
			// A cleared entry reuses its stamp or creates one. A null slot, left by an earlier
			// uncleared pass, is replaced in place, and a missing slot is appended.
			if ( isSubMissionClear == true )
			{
				UISprite		sprite = null;
				if ( this.stampSprites.Count <= i || this.stampSprites[ i ] == null )
				{
					sprite = ResourceManager.CreateObject< UISprite >( this.rewardItemStampPrefab, this.rewardIconParent[ i ] );
					if ( this.stampSprites.Count <= i )
					{
						this.stampSprites.Add( sprite );
					}
					else
					{
						this.stampSprites[ i ] = sprite;
					}
				}
				else
				{
					sprite = this.stampSprites[ i ];
				}
				// Depth 150 draws the stamp over the icon, and the 30,30 offset shifts it up and
				// right of the parent's origin.
				sprite.depth = 150;
				sprite.transform.localPosition = new Vector3( 30f, 30f );
			}
			else if ( this.stampSprites.Count <= i )
			{
				this.stampSprites.Add( null );
			}
			this.rewardItemIcons[ i ].transform.localScale = new Vector3( 0.75f, 0.75f );
			this.beforeFlags.Add( isSubMissionClear );
			this.boxDataList.Add( boxData );
		}
	}

	public UISprite GetSubMissionSprite( int _rewardIdx )
	{
		return SubMissionSprite[ _rewardIdx ];
	}


	public void SetSubMissionIDEnable( int _rewardIdx, bool _isEnable )
	{
		// D2 pads the one-based number to two digits, e.g. index 0 enabled gives
		// submission_lamp_number01_on and index 11 disabled gives submission_lamp_number12_off.
		SubMissionSpriteID[ _rewardIdx ].spriteName = string.Format( "submission_lamp_number{0:D2}_{1}", ( _rewardIdx + 1 ), ( _isEnable == true ) ? "on" : "off" );
		SubMissionSpriteIDBg[ _rewardIdx ].spriteName = string.Format( "submission_lamp_bg_{0}", ( _isEnable == true ) ? "on" : "off" );
	}
	
	public void SetSubMissionIconEnable( int _rewardIdx, bool _isEnable )
	{
		// Only unit icons react; a present icon has no UnitIconBase, so GetComponent returns null
		// and nothing changes.
		UnitIconBase unitIcon = rewardItemIcons[ _rewardIdx ].GetComponent< UnitIconBase >();
		if ( unitIcon != null )
		{
			unitIcon.SetActive( _isEnable );
		}
	}

	public void SetSubMissionEnable( int _rewardIdx, bool _isEnable )
	{
		// This check makes the setter a no-op for indexes past the background array; the two
		// sprite setters index their arrays directly.
		if ( this.SubMissionLabelBg.Length > _rewardIdx )
		{
			this.SubMissionLabelBg[ _rewardIdx ].color = _isEnable ? this.enableRewardColor : this.disableRewardColor;
		}
	}

	public void SetSubMissionSpriteName( int _rewardIdx, bool _isEnable )
	{
		SubMissionSprite[ _rewardIdx ].spriteName = string.Format( "submission_lamp_number{0:D2}_{1}", ( _rewardIdx + 1 ), ( _isEnable == true ) ? "on" : "off" );
		SubMissionSpriteBg[ _rewardIdx ].spriteName = string.Format( "submission_lamp_bg_{0}", ( _isEnable == true ) ? "on" : "off" );
	}
}
