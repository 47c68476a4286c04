/*
 * Fills the unit detail screen from character data. It creates the card once inside a trimming
 * wrapper and loads the texture, either passed in or fetched by coroutine. It then initializes the
 * status, passive and two skill panels and the ability icons. The favorite toggle depends on the
 * transition mode, and the screen opens on the status tab. DeleteUnitDetailCard destroys the card
 * and unloads the stored texture.
 */
using System;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class UnitDetail : MonoBehaviour
{
	public const float DETAIL_RARE_POSX = 27.5f;
	public const float DETAIL_ABILITY_POSX = 49f;

	public GameObject favoriteButton;
	public UISprite favorite;
	public Transform abilityContents;
	public Transform unitCardParent;
	public GameObject unitCardBasePrefab;
	public UnitDetailStatus status;
	public UnitDetailPassiveInfo passive;
	public List<UnitDetailSkillInfo> skills;

	public UnitDetailTab statusTab;
	public UnitDetailTab passiveTab;
	public UnitDetailTab skillTab;
	public GameObject statusInfo;
	public GameObject passiveInfo;
	public GameObject skillInfo;

	public bool isMaterial = false;

	public List<UISprite> abilityList = new List<UISprite> ();

	//WWWのキャラカードを利用している場合はtextureで
	//破棄する時にResources.UnloadAssetする
	public Texture2D loadTexture = null;

	public HomeAbilityIconManager abilityIconMgr;

	public int tabDepthFront = 35;
	public int tabDepthCenter = 30;
	public int tabDepthBack = 25;

	public UnitCardBase unitCardBase { get; private set; }

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	private static System.Action s_backEvent;

	private static System.Action s_backgroundEvent;

	public bool Initialize (Net.CharaData _charaData, Texture2D texture)
	{
		//UnitCard
		if (unitCardBase == null) {
			unitCardBase = ResourceManager.CreateObject<UnitCardBase> (unitCardBasePrefab, unitCardParent);
			GameObject _newParent = unitCardBase.CreateTrimmingStructure ();
		}

		var ParentOfunitCardBase = unitCardBase.transform.parent;

		var charaData = _charaData;
		// This returns after the card object already exists, leaving it on screen without a
		// texture.
		if (charaData == null || charaData.chara_id < 1)
			return false;

		var unit = ed.GetUnit (charaData.chara_id);
		//テクスチャの読み込み
		if (texture == null) {
			// The callback runs on a later frame, so the card is blank when Initialize returns.
			// loadTexture is kept so DeleteUnitDetailCard can unload it.
			StartCoroutine (ed.abrm.LoadUnitCardTextureCoroutine (unit.cardImageId, (Texture2D tex) => {
				loadTexture = tex;
				unitCardBase.Initialize (tex);
				unitCardBase.MakePixelPerfect ();
			}));
		} else {
			loadTexture = texture;
			unitCardBase.Initialize (loadTexture);
			unitCardBase.MakePixelPerfect ();
		}

		// Layout goes on the wrapper so the card's own transform stays free for trimming.
		ParentOfunitCardBase.localPosition = GameConfig.UNIT_DETAIL_POSITION;
		ParentOfunitCardBase.localScale = GameConfig.UNIT_DETAIL_SCALE;

		status.Initialize (charaData, () => {
		});

		passive.Initialize (unit.fieldSkillId, unit.buddySkillId, () => {
		});

		// Slot 0 is the normal skill and slot 1 the special skill. Both are initialized even when
		// hidden.
		skills [0].gameObject.SetActive (unit.IsUseSkill ());
		skills [0].Initialize (unit, false);

		skills [1].gameObject.SetActive (unit.IsUseSSkill ());
		skills [1].Initialize (unit, true);

		isMaterial = unit.IsMaterialUnit ();
			

		SetAbilityIconEnable (unit, charaData.ability_count);

		switch ((TransitMode)(int)ed.transitParam.to) {
		case TransitMode.UnitDetail_Status:
			// The favorite toggle appears only when the character's number is found among the
			// player's characters.
			favorite.transform.parent.gameObject.SetActive (ed.IsExsistCharaData (charaData.chara_no));
			SetCharaFavorite ((charaData.favorite_flag != 0));
			break;
		case TransitMode.UnitDetail_Mix_UXView:
		case TransitMode.UnitDetail_Evolve_UXView:
		case TransitMode.UnitDetail_Status_GetFirst:
		case TransitMode.UnitDetail_Status_Mix:
		case TransitMode.UnitDetail_Status_Evolve:
		case TransitMode.UnitDetail_Status_Gasha:
			favorite.transform.parent.gameObject.SetActive (false);
			break;
		default:
			break;
		}
		// Material units hide the passive and skill tabs, and the screen always opens on status.
		SetTabActive (true, false, false, isMaterial);
		return true;
	}

	private void SetAbilityIconEnable(Unit unit,uint abilityCount)
	{
		abilityIconMgr.SetMember (unit,abilityCount);
		abilityIconMgr.SetCollider (true);
	}

	public void SetCharaFavorite (bool _isFavorite)
	{
		favorite.spriteName = ed.GetFavoriteIconName (_isFavorite);
	}

	public void SetTabActive (bool _isStatus, bool _isPassive, bool _isSkill, bool _isMaterial)
	{
		passiveTab.gameObject.SetActive (!_isMaterial);
		skillTab.gameObject.SetActive (!_isMaterial);

		statusTab.SetActive (_isStatus);
		statusInfo.SetActive (_isStatus);

		passiveTab.SetActive (_isPassive);
		passiveInfo.SetActive (_isPassive);

		skillTab.SetActive (_isSkill);
		skillInfo.SetActive (_isSkill);

		// The active tab is drawn in front. When passive is active, status and skill share the
		// center depth.
		if (_isStatus) {
			statusTab.Depth (tabDepthFront);
			passiveTab.Depth (tabDepthCenter);
			skillTab.Depth (tabDepthBack);
		} else if (_isPassive) {
			statusTab.Depth (tabDepthCenter);
			passiveTab.Depth (tabDepthFront);
			skillTab.Depth (tabDepthCenter);
		} else if (_isSkill) {
			statusTab.Depth (tabDepthBack);
			passiveTab.Depth (tabDepthCenter);
			skillTab.Depth (tabDepthFront);
		}
	}

	public void DeleteUnitDetailCard(){
		//キャラカードを表示していたのなら破棄
		if (unitCardBase != null) {
			DestroyObject(unitCardBase.gameObject);
			unitCardBase = null;
		}
		//テクスチャが生成されていたのならアンロード
		if (loadTexture) {
			Resources.UnloadAsset (loadTexture);
		}
		loadTexture = null;
	}
}
