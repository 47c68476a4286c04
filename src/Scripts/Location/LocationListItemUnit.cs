/*
 * Fills one row of a location roster list with a unit icon, a label whose text and colour come
 * from the parity of the location id, and either stats or a buddy or field skill description
 * depending on the tab. SetState is the entry point: it resets the row, picks the label, handles
 * friend rows and ends in SetUnitIconData, which stores the resulting Unit in the public unit
 * field. SetTabItem later chooses the visible parent object and reads that unit field for the
 * skill text, so it relies on SetUnitIconData having run first.
 */
using UnityEngine;
using Net;

public class LocationListItemUnit : ListItemUnitBase {
	public UILabel JobValue;
	public UITexture FriendSprite;
	public UILabel detailLabel;

	public Unit unit;

	private Color32 AdvanceLabelColor = new Color32(186, 90, 67, 255);
	private Color32 RearLabelColor = new Color32(81, 103, 119, 255);

	public void SetState(int _index, CharaData _charaData, bool _isLongPress, bool _isFriend, ExternalData _ed) {
		CreateUnitIcon(_index);

		FriendSprite.enabled = false;

		ResetState();

		ResetDetail();

		// Odd location ids get the first label and colour and even ids, zero included, get the
		// second; for example id 3 shows AdvanceLabelColor.
		if(locaionId % 2 == 1) {
			JobValue.text = ed.GetLanguageData("common_name_114");
			JobValue.color = AdvanceLabelColor;
		}else {
			JobValue.text = ed.GetLanguageData("common_name_115");
			JobValue.color = RearLabelColor;
		}

        // Friend rows lose their tap collider, and both the parameter and other panels are hidden
        // before the row decides whether to show data.
        if (_isFriend) {
			unitIconBase.boxCollider.enabled = false;

			ParamterParent.SetActive(false);
			OtherParent.SetActive(false);

			// In these six transit modes a friend row stays a placeholder and returns before any
			// character data is loaded, so unit keeps whatever it held before.
			if (ed.transitParam.to == (uint)TransitMode.Start_Battle_Tutorial || ed.transitParam.to == (uint)TransitMode.Start_Battle_LimitBreakOpen || ed.transitParam.to == (uint)TransitMode.Start_Battle_LevelLimitationCheckPractice || ed.transitParam.to == (uint)TransitMode.Start_Battle_BossChallengePractice || ed.transitParam.to == (uint)TransitMode.Start_Battle_ReTryTutorial || ed.transitParam.to == (uint)TransitMode.Start_Battle_FirstSolo) {
				SetDisableFriendCharaData(true);
				return;
			} else {
				SetDisableFriendCharaData(false);
			}
		}

		// Friend units are passed as unable to change position, so _isChangePosition is always the
		// negation of _isFriend here.
		SetUnitIconData(_charaData, _isLongPress, !_isFriend, _isFriend);
	}

	public void SetUnitIconData(CharaData _charaData, bool _isLongPress, bool _isChangePosition, bool _isFriend) {
		// A null character marks the slot as ejected and clears unit, which makes the later skill
		// lookups fall back to empty text.
		if(_charaData == null) {
			unitIconBase.SetEject(true, -1);
			unit = null;
			return;
		}

		//所持済み判定
		bool isHavingPossession = ed.IsExsistCharaData(_charaData.chara_no) || (!_isChangePosition && _isFriend);
		//詳細リンク
		bool isDeteilLink = _isLongPress ? true : false;
		//外部よりUnitClass作成
		unit = unitIconBase.EditUnitData(isHavingPossession, isDeteilLink, _isChangePosition, _charaData);

		// If the icon base produces no unit, the stat labels keep their previous text.
		if(unit == null) {
			return;
		}

		// A chara_id below 1 is treated like an empty slot even though the icon was already edited
		// above.
		if(_charaData.chara_id < 1) {
			unitIconBase.SetEject(true, -1);
			unit = null;
			return;
		}

		// The character's level scales HP and attack, the reach label shows the circle's language
		// text, and cost comes from the unit itself.
		CircleData circleData = ed.GetCircleData(unit.circleNormalId);
		uint charaLevel = _charaData.chara_level;

		HpValue.text   = unit.GetHp(charaLevel).ToString();
        AttackValue.text = unit.GetAtk(charaLevel).ToString();
		ReachValue.text = ed.GetLanguageData(circleData.langId);
		LuckValue.text = _charaData.luck.ToString();
		CostValue.text = unit.cost.ToString();
	}

	/// <summary>
	/// フレンド時のキャラ表示の切り替え
	/// </summary>
	/// <param name="_friend"></param>
	public void SetDisableFriendCharaData(bool _friend) {
		ParamterParent.SetActive(!_friend);

		FriendSprite.enabled = _friend;

		DetailBg.enabled = !_friend;

		// DisableIcon runs only when hiding data, and only if an icon base exists.
		if (_friend && unitIconBase != null) {
			unitIconBase.DisableIcon();
		}
	}

	/// <summary>
	/// タブアイテムの表示
	/// </summary>
	/// <param name="_tabItemType"></param>
	public void SetTabItem(ExternalData.TabItemTypeLocation _tabItemType) {
		// Location id 5 is treated as the friend slot; only there do the tutorial and practice
		// modes force the placeholder and keep OtherParent visible.
		bool frendFlag = (locaionId == 5);

		if(frendFlag) {
			if (ed.transitParam.to == (uint)TransitMode.Start_Battle_Tutorial || ed.transitParam.to == (uint)TransitMode.Start_Battle_LimitBreakOpen || ed.transitParam.to == (uint)TransitMode.Start_Battle_LevelLimitationCheckPractice || ed.transitParam.to == (uint)TransitMode.Start_Battle_BossChallengePractice || ed.transitParam.to == (uint)TransitMode.Start_Battle_ReTryTutorial || ed.transitParam.to == (uint)TransitMode.Start_Battle_FirstSolo) {
				SetDisableFriendCharaData(true);
				OtherParent.SetActive(true);
				return;
			}
		}

		// Every other case clears the friend placeholder first, then the tab type picks which
		// parent and icon anchor are active.
		SetDisableFriendCharaData(false);

		switch(_tabItemType) {
			case ExternalData.TabItemTypeLocation.Parameter:
                unitIconAnchor.SetActive(true);

				ParamterParent.SetActive(true);
				OtherParent.SetActive(false);
				break;
			case ExternalData.TabItemTypeLocation.BadySkill:
                unitIconAnchor.SetActive(false);

				ParamterParent.SetActive(false);
				OtherParent.SetActive(true);

				SetBuddyDetail();
				break;
			case ExternalData.TabItemTypeLocation.FieldSkill:
                unitIconAnchor.SetActive(false);

				ParamterParent.SetActive(false);
				OtherParent.SetActive(true);

				SetFieldDetail();
				break;
		}
	}

	public void ResetDetail() {
		detailLabel.text = string.Empty;
	}

	public void SetBuddyDetail() {
		// A null unit or an id of 0 means there is no character, so the label is cleared instead
		// of looking up skill text.
		if(unit == null || unit.id == 0) {
			ResetDetail();
			return;
		}

		string buddyText = ed.GetBuddySkillInfoText(unit.buddySkillId);

		detailLabel.text = buddyText;
	}

	public void SetFieldDetail() {
		if(unit == null || unit.id == 0) {
			ResetDetail();
			return;
		}

		string fieldText = ed.GetFieldSkillInfoText(unit.fieldSkillId);

		detailLabel.text = fieldText;
	}

}
