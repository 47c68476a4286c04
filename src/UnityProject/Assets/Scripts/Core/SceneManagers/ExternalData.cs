/*
 * Serves as a data hub shared between scenes. This part covers card strengthening limits, evolve
 * material picks, skill and ability text, language lookups, mail lists, and mission and stage
 * state. Card checks combine the player's card data, unit master data, and the rarity-indexed caps
 * in GameConfig with the shared selectCharaNoList. Text comes from the language table in rm and
 * falls back to the key when an entry is missing. Mission clear state lives in the playerMissions
 * cache, which the update methods mirror into userInfo.playerData: ClearMissionExternalData
 * empties it, SetMissionClearData refills it from server data without overwriting cached missions,
 * and IsMissionClear reads only the cache.
 */
using Net;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SWS;

/// <summary>
/// temporary data for share between scene.
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
    /// <summary>
    /// Reports whether a card's D plus value has reached the cap for its unit's rarity. Being at
    /// the cap counts (&gt;=), unlike IsOverPlusValue, which flags only totals strictly above it.
    /// Unknown card numbers return false before any lookup.
    /// </summary>
    public bool IsPlusDMax(ulong _chara_no)
    {
        if (!IsExsistCharaData(_chara_no))
        {
            return false;
        }
        CharaData charaData = GetPlayerCharaData(_chara_no);
        Unit unit = GetUnit(charaData.chara_id);
        return charaData.plus_d >= GameConfig.rarePlusDValues[unit.rare];
    }

    /// <summary>
    /// プラス値が上限値を超えているか
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <param name="isOverS"></param>
    /// <param name="isOverA"></param>
    /// <param name="isOverD"></param>
    /// <returns></returns>
    public bool IsOverPlusValue(ulong _chara_no, out bool isOverS, out bool isOverA, out bool isOverD)
    {
        //選択したキャラのプラス値を取得
        CharaData charaData = GetPlayerCharaData(_chara_no);
        // Unlike IsPlusDMax there is no existence check here, so _chara_no must resolve to card
        // data. The three totals start from the base card's own plus values and then take in every
        // selected card's values.
        uint beforeSPlusValie = charaData.plus_s;
        uint beforeAPlusValie = charaData.plus_a;
        uint beforeDPlusValue = charaData.plus_d;
        //他に選択されているカードの分を加算
        foreach (ulong selectCharaNo in selectCharaNoList)
        {
            // Selected numbers that no longer resolve to card data are skipped rather than
            // stopping the sum.
            CharaData selectCharaData = GetPlayerCharaData(selectCharaNo);
            if (selectCharaData != null)
            {
                beforeSPlusValie += selectCharaData.plus_s;
                beforeAPlusValie += selectCharaData.plus_a;
                beforeDPlusValue += selectCharaData.plus_d;
            }
        }
        //上限値と比較
        Unit unit = GetUnit(charaData.chara_id);

        // Each flag is a strict greater-than against the rarity cap, so landing exactly on the cap
        // is allowed. Example: base S 30 plus two selected cards with S 20 each gives 70; against
        // a cap of 50 isOverS is true, while a total of exactly 50 would leave it false.
        isOverS = (beforeSPlusValie > GameConfig.rarePlusSValues[unit.rare]);
        isOverA = (beforeAPlusValie > GameConfig.rarePlusAValues[unit.rare]);
        isOverD = (beforeDPlusValue > GameConfig.rarePlusDValues[unit.rare]);

        // True if any one of the three stats would go over; the out flags let the caller tell
        // which.
        return (isOverS || isOverA || isOverD);
    }

    /// <summary>
    /// レベルが上限値に到達しているか
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <returns></returns>
    public bool IsLevelMax(ulong _chara_no)
    {
        // Unknown numbers count as not maxed; otherwise the card's level is compared with the
        // unit's maxLevel, inclusive.
        if (!IsExsistCharaData(_chara_no))
        {
            return false;
        }
        CharaData charaData = GetPlayerCharaData(_chara_no);
        Unit unit = GetUnit(charaData.chara_id);
        return charaData.chara_level >= unit.maxLevel;
    }

    /// <summary>
    /// 運が上限値に到達しているか
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <returns></returns>
    public bool IsLuckMax(ulong _chara_no)
    {
        // Same pattern as IsLevelMax, but the cap comes from the rarity-indexed luck table and
        // reaching it counts as max.
        if (!IsExsistCharaData(_chara_no))
        {
            return false;
        }
        CharaData charaData = GetPlayerCharaData(_chara_no);
        Unit unit = GetUnit(charaData.chara_id);
        return charaData.luck >= GameConfig.rareLuckValues[unit.rare];
    }

    /// <summary>
    /// 同キャラIDのカードを選択した場合に上限値を超えるかどうか判定する
    /// </summary>
    /// <param name="_chara_no"></param>
    /// <returns></returns>
    public bool IsOverLuck(ulong _chara_no)
    {
        //選択したキャラの運を取得
        CharaData charaData = GetPlayerCharaData(_chara_no);
        // Each selected card sharing the base card's chara_id adds exactly one luck, whatever that
        // card's own luck is. Example: luck 97 with two same-id cards selected gives 99, which is
        // over only if the rarity cap is below 99.
        uint beforeLuckValie = charaData.luck;
        //同じ種類のカードが選択されていたらプラス値を加算
        foreach (ulong selectCharaNo in selectCharaNoList)
        {
            CharaData selectCharaData = GetPlayerCharaData(selectCharaNo);
            // Cards with a different chara_id add nothing here, and missing card data is skipped.
            if (selectCharaData != null && selectCharaData.chara_id == charaData.chara_id)
            {
                beforeLuckValie++;
            }
        }
        //上限値と比較
        Unit unit = GetUnit(charaData.chara_id);
        return (beforeLuckValie > GameConfig.rareLuckValues[unit.rare]);
    }

    /// <summary>
    /// 選択したキャラ達から指定したレアリティ以上のキャラを調べる
    /// </summary>
    /// <param name="_rare"></param>
    /// <returns></returns>
    public List<ulong> GetSelectRareCharas(uint _rare = 0)
    {
        // Builds a new list, in selection order, of selected cards whose unit rarity is at least
        // _rare (inclusive); numbers without card data are dropped.
        List<ulong> result = new List<ulong>();
        foreach (ulong selectCharaNo in selectCharaNoList)
        {
            CharaData selectCharaData = GetPlayerCharaData(selectCharaNo);
            if (selectCharaData != null)
            {
                Unit unit = GetUnit(selectCharaData.chara_id);
                if (unit.rare >= _rare)
                {
                    result.Add(selectCharaNo);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 選択したキャラの中で、お気に入り登録しているキャラ達の取得
    /// </summary>
    /// <returns></returns>
    public List<ulong> GetSelectFavoriteCharas()
    {
        // Keeps selected cards with any nonzero favorite_flag, preserving selection order; numbers
        // without card data are dropped.
        List<ulong> result = new List<ulong>();
        foreach (ulong selectCharaNo in selectCharaNoList)
        {
            CharaData selectCharaData = GetPlayerCharaData(selectCharaNo);
            if (selectCharaData != null)
            {
                if (selectCharaData.favorite_flag != 0)
                {
                    result.Add(selectCharaNo);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 進化で必要な特定レアリティ以上の素材の取得
    /// </summary>
    /// <param name="_baseCharaId"></param>
    /// <param name="_rare"></param>
    /// <returns></returns>
    public List<ulong> GetEvolveRareMaterialCharas(uint _baseCharaId, uint _rare)
    {
        // Filters the output of GetEvolveMaterialCharas by rarity. Zero entries and numbers
        // without card data are skipped, and the card's own chara_no is what gets returned.
        List<ulong> result = new List<ulong>();
        List<ulong> list = GetEvolveMaterialCharas(_baseCharaId);
        foreach (ulong value in list)
        {
            if (value > 0)
            {
                //管理している素材を取得
                CharaData charaData = GetPlayerCharaData(value);
                if (charaData != null)
                {
                    Unit unit = GetUnit(charaData.chara_id);
                    if (unit.rare >= _rare)
                    {
                        result.Add(charaData.chara_no);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 進化素材となるカードを取得
    /// </summary>
    /// <param name="_baseCharaId"></param>
    /// <returns></returns>
    public List<ulong> GetEvolveMaterialCharas(uint _baseCharaId)
    {
        // Returns an empty list when the base unit is missing or has id 0; otherwise each nonzero
        // recipe entry claims at most one owned card.
        List<ulong> materialCharaNo = new List<ulong>();
        //進化素材の取得
        Unit baseUnit = GetUnit(_baseCharaId);
        if (baseUnit != null && baseUnit.id > 0)
        {
            //レシピの取得
            uint[] recipe = baseUnit.GetRecipe();
            // Zero entries in the recipe are empty slots and are stripped before matching.
            List<uint> recipesExcludeZero = new List<uint>();
            foreach (uint check in recipe)
            {
                if (check < 1)
                {
                    continue;
                }
                recipesExcludeZero.Add(check);
            }

            //レシピの数分所持しているカード全部から当てはまるか探索
            foreach (uint value in recipesExcludeZero)
            {
                // Picks the first owned card, in userCharas enumeration order, that has the
                // recipe's chara_id, is not already claimed and is not a favorite; the break stops
                // after one match, so repeated recipe ids claim distinct cards. Example: recipe
                // [5,5,0,7], owned id-5 cards 11 and 12 (12 a favorite) and id-7 card 20 gives
                // [11, 20]; the second 5 finds nothing.
                foreach (CharaData key in userCharas.Values)
                {
                    if (key.chara_id == value && !materialCharaNo.Contains(key.chara_no) && key.favorite_flag == 0)
                    {
                        materialCharaNo.Add(key.chara_no);
                        break;
                    }
                }
            }
        }
        return materialCharaNo;
    }

    public uint getCharaLuckMax
    {
        get { return 99; }
    }

    /// <summary>
    /// お気に入りのフラグによってスプライト名を変える
    /// </summary>
    /// <param name="_isFavorite"></param>
    /// <returns></returns>
    public string GetFavoriteIconName(bool _isFavorite)
    {
        return _isFavorite ? "charadetail_rock_btn_on" : "charadetail_rock_btn_off";
    }

    public string GetAbilityIconName(int _abilityId)
    {
        // Pads the id to at least four digits, so 7 becomes "icon_ability_0007" and 1234 stays
        // "icon_ability_1234"; longer numbers keep all their digits.
        return string.Format("icon_ability_{0:D4}", _abilityId);
    }

    public bool isUXCharaDetail
    {
        get
        {
            // True only when the transition target is one of the two UX unit detail modes; any
            // other target yields false.
            switch ((TransitMode)transitParam.to)
            {
                case TransitMode.UnitDetail_Mix_UXView:
                case TransitMode.UnitDetail_Evolve_UXView:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// スキルIDからフィールドスキルの説明文を取得
    /// </summary>
    /// <param name="_skillId"></param>
    /// <returns></returns>
    public string GetFieldSkillInfoText(uint _skillId)
    {
        // Zero ids and missing skills return fixed Japanese error messages instead of throwing, so
        // the caller always gets displayable text.
        if (_skillId < 1)
        {
            return "スキルIDが不正です";
        }
        PassiveSkill skill = GetFieldSkills(_skillId);
        if (skill == null)
        {
            return "スキルデータが不正です";
        }
        try
        {
            // The localized explanation is a format template filled with the parameters taken from
            // secondScript. If formatting throws, for example when the template refers to more
            // arguments than are supplied, the unformatted template is shown instead.
            return string.Format(GetLanguageData(skill.explanationLangId), GetScriptParams(skill.secondScript));
        }
        catch
        {
            return GetLanguageData(skill.explanationLangId);
        }
    }

    /// <summary>
    /// スキルIDから相棒スキルの説明文を取得
    /// </summary>
    /// <param name="_skillId"></param>
    /// <returns></returns>
    public string GetBuddySkillInfoText(uint _skillId)
    {
        if (_skillId < 1)
        {
            return "スキルIDが不正です";
        }

        // Same flow as GetFieldSkillInfoText, except that the skill comes from the buddy skill
        // lookup.
        PassiveSkill skill = GetBuddySkill(_skillId);
        if (skill == null)
        {
            return "スキルデータが不正です";
        }
        try
        {
            return string.Format(GetLanguageData(skill.explanationLangId), GetScriptParams(skill.secondScript));
        }
        catch
        {
            return GetLanguageData(skill.explanationLangId);
        }
    }



    /// <summary>
    /// スキルIDからアビリティスキルの説明文を取得
    /// </summary>
    /// <param name="_skillId"></param>
    /// <returns></returns>
    public string GetAbilitySkillInfoText(uint _skillId)
    {
        if (_skillId < 1)
        {
            return "スキルIDが不正です";
        }
        // Same as the passive variants but reads ability skills, with the same fallback to the raw
        // template when formatting fails.
        AbilitySkill skill = GetAbilitySkill(_skillId);
        if (skill == null)
        {
            return "スキルデータが不正です";
        }
        try
        {
            return string.Format(GetLanguageData(skill.explanationLangId), GetScriptParams(skill.secondScript));
        }
        catch
        {
            return GetLanguageData(skill.explanationLangId);
        }
    }

    /// <summary>
    /// ユーザースキルの説明文を取得
    /// </summary>
    /// <param name="_skillId"></param>
    /// <returns></returns>
    public string GetSkillInfoText(uint _skillId)
    {
        if (_skillId < 1)
        {
            return "スキルIDが不正です";
        }
        // Only the id range is checked here; a null result from GetSkill is turned into the data
        // error message by the Skill overload.
        return GetSkillInfoText(GetSkill(_skillId));
    }

    /// <summary>
    /// ユーザースキルの説明文を取得
    /// </summary>
    /// <param name="skill"></param>
    /// <returns></returns>
    public string GetSkillInfoText(Skill skill)
    {
        if (skill == null)
        {
            return "スキルデータが不正です";
        }
        try
        {
            // User skills use langInfoID as the template key rather than explanationLangId.
            return string.Format(GetLanguageData(skill.langInfoID), GetScriptParams(skill.secondScript));
        }
        catch
        {
            return GetLanguageData(skill.langInfoID);
        }
    }

    public void SetAbilityIconEnables(uint _chara_ability_count, Unit _unit, List<UISprite> abilityList, List<PopupMsgButton> popUpButtons)
    {
        // Walks the icon slots by index and reads _unit.abilityID and popUpButtons at the same
        // index, so both must have at least as many entries as abilityList.
        for (int i = 0; i < abilityList.Count; i++)
        {
            bool isEnable = false;
            //ユニットアビリティリストにアビリティが見れるか足りているかチェック
            if (_unit.abilityID[i] > 0)
            {
                // A slot is shown when the unit defines an ability there, and it stays gray until
                // the card has learned that many abilities. Example: a count of 2 colors slots 0
                // and 1 white and slot 2 gray.
                isEnable = true;
                if (_chara_ability_count < (i + 1))
                {
                    abilityList[i].color = COLOR_ABILITY_NOT_LEARN;
                }
                else
                {
                    abilityList[i].color = COLOR_ABILITY_LEARN;
                }
            }
            else
            {
                isEnable = false;
            }
            abilityList[i].enabled = isEnable;
            popUpButtons[i].enabled = isEnable;
            // The collider is toggled along with the button so that a hidden slot cannot receive
            // taps; buttons without a BoxCollider are left as they are.
            BoxCollider popUpCollider = popUpButtons[i].GetComponent<BoxCollider>();
            if (popUpCollider != null)
            {
                popUpCollider.enabled = isEnable;
            }

            if (isEnable)
            {
                //アビリティのスプライト
                AbilitySkill abilitySkill = GetAbilitySkill(_unit.abilityID[i]);
                // The icon is chosen from the ability's iconType, not its id, and the popup title
                // and body come from its language keys.
                abilityList[i].spriteName = GetAbilityIconName(abilitySkill.iconType);

                //ポップアップメッセージ
                popUpButtons[i].titleText = GetLanguageData(abilitySkill.nameLangId);
                popUpButtons[i].contentText = GetLanguageData(abilitySkill.explanationLangId);
            }
        }
    }

    /// <summary>
    /// Learned abilities draw in white and unlearned ones in gray, matching the colors set in
    /// SetAbilityIconEnables.
    /// </summary>
    public static Color COLOR_ABILITY_LEARN { get { return Color.white; } }
    public static Color COLOR_ABILITY_NOT_LEARN { get { return Color.gray; } }

    public CircleData GetCircleData(uint _circleId)
    {
        // A missing circle id yields a new default CircleData rather than null, so callers need no
        // null check but get a fresh object on every miss.
        if (rm.circleDatas.ContainsKey(_circleId))
        {
            return rm.circleDatas[_circleId];
        }
        return new CircleData();
    }
    public AIPattern.AIPatternList GetAIData(int _aiId)
    {
        // Same fallback as GetCircleData: an unknown AI id produces a new empty pattern list.
        if (rm.aiDatas.ContainsKey(_aiId))
        {
            return rm.aiDatas[_aiId];
        }
        return new AIPattern.AIPatternList();
    }

    /// <summary>
    /// キャラドロップリストのindexから表示キャラのレア度に変換して返す
    /// </summary>
    /// <param name="dropIndex"></param>
    /// <returns></returns>
    public int GetUnitDropIconRare(int dropIndex)
    {
        // The index is shifted by one and accepted only within two bands. Example: 0 gives 1 and 8
        // gives 9, but 9 gives 10, which falls between the bands and returns 0; 89 gives 90 and 98
        // gives 99, while 99 gives 100 and returns 0.
        int tmpIndex = dropIndex + 1;
        if (tmpIndex > 0 && tmpIndex < 10)
        {
            return tmpIndex;
        }
        else if (tmpIndex >= 90 && tmpIndex < 100)
        {
            return tmpIndex;
        }
        return 0;
    }

    public PaymentItemType paymentItemType
    {
        get
        {
            return this._paymentItemType;
        }
        set
        {
            this._paymentItemType = value;
        }
    }

    /// <summary>
    /// ドロップキャラリスト更新
    /// </summary>
    public void SetCharaDropResultDatas(List<CharaData> _charas, bool isGasha)
    {
        // A batch counts as a single gasha only when isGasha is set and exactly one card dropped.
        // The previous result list is cleared first, so results never pile up across calls.
        isOneTimeGasha = isGasha && _charas.Count == 1;
        dropResultDataList.Clear();
        List<uint> tmpGotCharaIdList = new List<uint>();
        foreach (CharaData charaData in _charas)
        {
            DropResultData resultData = new DropResultData();
            resultData.charaData = charaData;
            resultData.unit = GetUnit(charaData.chara_id);

            // isNew means the chara is absent from the album. isFirst marks only the first new
            // occurrence of a chara id within this batch, except that a single gasha always marks
            // it. Example: batch [A, A, B] with A not in the album and B in it gives A (new,
            // first), A (new, not first), B (neither).
            bool isNew = !IsAlbumChara(charaData.chara_id);
            bool isBefore = tmpGotCharaIdList.Contains(charaData.chara_id);
            resultData.isNew = isNew;
            if ((!isBefore && isNew) || isOneTimeGasha)
            {
                resultData.isFirst = true;
                tmpGotCharaIdList.Add(charaData.chara_id);
            }
            else
            {
                resultData.isFirst = false;
            }
            dropResultDataList.Add(resultData);
        }
    }

    public string GetFixTimeText(DateTime _dateTime)
    {
        // Localized labels are looked up here and handed to TimeUtility, which builds the text; a
        // missing key would appear as the key itself, since GetLanguageData falls back to it.
        return TimeUtility.GetFixDate(_dateTime, GetLanguageData("system_463"), GetLanguageData("system_464"), GetLanguageData("system_465"));
    }

    public string GetLastTimeText(DateTime _dateTime)
    {
        // Like GetFixTimeText, but asks TimeUtility for the difference from _dateTime and passes
        // four localized labels.
        return TimeUtility.GetDifferenceDate(_dateTime, GetLanguageData("common_name_510"), GetLanguageData("common_name_500"), GetLanguageData("comnon_name_483"), GetLanguageData("common_name_512"));
    }

    public LanguageStringParams.LANGUAGE language
    {
        // The language is stored as an int on userInfo and cast to and from the enum on each
        // access.
        get { return (LanguageStringParams.LANGUAGE)userInfo.language; }
        set { userInfo.language = (int)value; }
    }

    public bool IsExsistLanguageData(string _languageId)
    {
        // Lets callers tell a real entry from GetLanguageData's fallback, which returns the key
        // itself.
        return rm.getLanguageString.ContainsKey(_languageId);
    }

    public string GetLanguageData(string _languageId)
    {
        // A missing key returns the key unchanged, so untranslated text shows its id instead of
        // failing.
        if (!rm.getLanguageString.ContainsKey(_languageId))
        {
            return _languageId;
        }
        return rm.getLanguageString[_languageId];
    }

    public string GetUnitNameLanguageData(uint _unitId)
    {
        // Unlike GetLanguageData, a missing unit or a missing name key yields an empty string.
        Unit unit = GetUnit(_unitId);
        if (unit == null)
        {
            return string.Empty;
        }
        if (!rm.getLanguageString.ContainsKey(unit.langId))
        {
            return string.Empty;
        }
        return rm.getLanguageString[unit.langId];
    }

    public string GetUnitCodeNameLanguageData(uint _unitId)
    {
        // Same as GetUnitNameLanguageData, but reads the unit's second language key, langId2.
        Unit unit = GetUnit(_unitId);
        if (unit == null)
        {
            return string.Empty;
        }
        if (!rm.getLanguageString.ContainsKey(unit.langId2))
        {
            return string.Empty;
        }
        return rm.getLanguageString[unit.langId2];
    }

    public string GetItemLanguage(uint _item_type)
    {
        // The stored item type is cast to PresentItemType; types without a case return an empty
        // string.
        switch ((GameConfig.PresentItemType)_item_type)
        {
            case GameConfig.PresentItemType.Coin:
                return GetLanguageData("common_name_72");
            case GameConfig.PresentItemType.FriendPoint:
                return GetLanguageData("common_name_79");
            case GameConfig.PresentItemType.Gem:
                return GetLanguageData("");
            case GameConfig.PresentItemType.Gem_Rare:
                return GetLanguageData("");
            case GameConfig.PresentItemType.Gem_Special:
                return GetLanguageData("");
            case GameConfig.PresentItemType.Jewel:
                return GetLanguageData("common_name_73");
        }
        return string.Empty;
    }

    public MailData selectMailData { get
        {
            // Creates an empty MailData on first use so the getter never returns null; after
            // SetSelectMailData(null), the next read creates a fresh one.
            if (_selectMailData == null)
                _selectMailData = new MailData();
            return _selectMailData; } }

    public void SetSelectMailData(MailData _MailData)
    {
        _selectMailData = _MailData;
    }

    public List <ulong> getAllDeleteMailList()
    {
        List<ulong> _List = new List<ulong>();

        // Returns the numbers of mails that are both marked read locally and have protect_flag 0;
        // with no mail data loaded, the list is empty.
        if (nm.mailListData != null && nm.mailListData.u_mail != null)
        {  
            bool _isRead = false;

            foreach(MailData _data in nm.mailListData.u_mail.Values)
            {
                _isRead = userInfo.readedMails.Contains(_data.mail_no) ? true : false;
                if(_isRead == true && _data.protect_flag == 0)
                    _List.Add(_data.mail_no);
            }
          
        }
        return _List;
    }

    public int getProtectMailNum
    {
        get
        {
            int _protcetmail = 0;

            if (nm.mailListData != null && nm.mailListData.u_mail != null)
            {
              
                foreach (MailData _data in nm.mailListData.u_mail.Values)
                {
                   
                    // Counts only protect_flag exactly 1; other nonzero values are neither counted
                    // here nor offered for deletion by getAllDeleteMailList.
                    if (_data.protect_flag == 1)
                        _protcetmail++;
                }

            }
            return _protcetmail;
        }
    }

    public void SetMailReaded(ulong mailNo)
    {
        // userInfo.Save() runs right after the mail number is added, so every mark triggers a
        // save.
        userInfo.readedMails.Add(mailNo);
        userInfo.Save();
    }

    /// <summary>
    /// Debugging aid reached from the component's context menu. It writes the cached clear data and
    /// the server's clear data side by side to a text file one folder above the data path.
    /// </summary>
    [ContextMenu("DumpMissionClear")]
    void DumpMissionClear()
    {
        StringBuilder dumpBuf = new StringBuilder();
        dumpBuf.AppendLine("現在のｷｬｯｼｭしているクリア情報");
        foreach (var item in playerMissions)
        {
            dumpBuf.AppendLine(string.Format("ステージ{0}\tミッション{1}\tクリア{2}\tサブミッション個数{3}", item.Key, item.Value.mission_id, item.Value.clear_flag, item.Value.mission_sub.Count));
        }
        dumpBuf.AppendLine("\n\n");
        dumpBuf.AppendLine("サーバーからのクリア情報");
        foreach (var item in userInfo.playerData.u_mission)
        {
            dumpBuf.AppendLine(string.Format("キー{0}\tミッション{1}\tクリア{2}", item.Key, item.Value.mission_id, item.Value.clear_flag));
        }
        File.WriteAllText(Application.dataPath + "/../DumpMission.txt", dumpBuf.ToString());
    }

    void ClearMissionExternalData()
    {
        // Resets all mission state to fresh empty containers. Because playerMissions starts empty,
        // IsMissionClear returns false for every mission until SetMissionClearData or an update
        // method fills it again.
        missionResultData = new MissionResultData();
        subMissionAchievementInfo = new SubMissionAchievementInfo();
        battleMode = GameConfig.BattleMode.Normal;
        playerMissions = new Dictionary<uint, MissionClearData>();        
        progressStoryStages = new Dictionary<int, bool>();
        progressStoryMissions = new Dictionary<int, Dictionary<int, bool>>();
        progressHardStages = new Dictionary<int, bool>();
        progressHardMissions = new Dictionary<int, Dictionary<int, bool>>();
        progressEventStages = new Dictionary<int, bool>();
        progressEventMissions = new Dictionary<int, Dictionary<int, bool>>();
        missionAssetBundle = null;
        stageInfo = new StageInfo();
        missionInfoList = new Dictionary<uint, MissionInfo>();
        missionStoryData = new MissionStoryData();
    }

    public StageData GetCacheStageData(uint _mission_id)
    {
        // Searches every category and stage in order and returns the first stage whose missionList
        // holds the id, or null if none does.
        for (int index1 = 0; index1 < stageInfo.stages.Count; index1++)
        {
            for (int index2 = 0; index2 < stageInfo.stages[index1].stageList.Count; index2++)
            {
                if (stageInfo.stages[index1].stageList[index2].missionList.Contains(_mission_id))
                {
                    return stageInfo.stages[index1].stageList[index2];
                }
            }
        }
        return null;
    }

    public StageData GetStageData(GameConfig.StageCategory _category, int _stageId)
    {
        // The category's numeric value is used as an index into stageInfo.stages, so a category
        // beyond the loaded list returns null instead of throwing.
        if (stageInfo.stages.Count < (int)_category + 1)
        {
            return null;
        }
        foreach (StageData data in stageInfo.stages[(int)_category].stageList)
        {
            if (data.id == _stageId)
            {
                return data;
            }
        }
        return null;
    }

    private bool IsOpenMissionGroup(StageOpenData _openData)
    {
        try
        {
            // group_ids is a string of '1' and '0' flags read one-based by group: group 3 reads
            // the third character. Any exception, including one from a group id of 0 or a null
            // string, ends in false.
            int groupId = userInfo.playerData.group_id;
            char[] groupIds = _openData.group_ids.ToCharArray();
            if (groupId > groupIds.Length)
            {
                return false;
            }
            return (groupIds[groupId - 1] == '1');
        }
        catch (Exception) { }
        return false;
    }

    private bool IsOpenWeek(StageOpenData _openData)
    {
        try
        {
            // weeks is indexed by DayOfWeek, Sunday 0 to Saturday 6, using the device's local
            // clock. A '1' there opens the stage, and any exception returns false.
            DateTime currentTime = DateTime.Now;
            int currentWeek = (int)currentTime.DayOfWeek;
            char[] weeks = _openData.weeks.ToCharArray();
            if (currentWeek > weeks.Length)
            {
                return false;
            }
            return (weeks[currentWeek] == '1');
        }
        catch (Exception) { }
        return false;
    }

    private bool IsOpenHours(StageOpenData _openData)
    {
        try
        {
            DateTime currentTime = DateTime.Now;
            // hours holds one flag per hour of the local day, indexed 0 to 23, and is read the
            // same way as the week flags.
            int currentHour = currentTime.Hour;
            char[] weeks = _openData.hours.ToCharArray();
            if (currentHour > weeks.Length)
            {
                return false;
            }
            return (weeks[currentHour] == '1');
        }
        catch (Exception) { }
        return false;
    }

    /// <summary>
    /// 復習が解放されていいるかチャック
    /// </summary>
    public bool IsOpenReview()
    {
        // Review is offered only in solo play or as the multiplayer host; in other modes the
        // selected mission's own rule is not consulted.
        MissionPlayMode mode = (MissionPlayMode)userInfo.missionMode;
        bool isPlay = (mode == MissionPlayMode.MultiHost || mode == MissionPlayMode.Solo);

        if (isPlay == false)
        {
            return false;
        }
        return userInfo.selectMissionData.IsOpenReview();
    }

    /// <summary>
    /// ゲリラかチャック
    /// </summary>
    /// <param name="_openData"></param>
    /// <returns></returns>
    public bool IsGuerrilla(StageOpenData _openData)
    {
        // A stage counts as guerrilla unless its hours flags are all '1', which is checked by
        // comparing them with an all-'1' string of the same length. Example: a 24-flag string with
        // even one '0' makes the stage guerrilla.
        string full = string.Empty;
        full = full.PadRight(_openData.hours.Length, '1');

        if (string.Compare(full, _openData.hours) == 0)
        {
            return false;
        }
        return true;
    }

    public DateTime GetRemainGuerrilla(StageOpenData _openData, DateTime currentTime)
    {
        // Counts consecutive open hours starting at the current hour and returns the start of the
        // first closed hour. Example: at 14:20 with hours 14 to 16 set and 17 unset, counter is 3,
        // so 17:20 is truncated to 17:00. If the current hour is closed, the result is the current
        // hour at minute zero.
        char[] hours = _openData.hours.ToCharArray();
        int length = hours.Length;
        int check = currentTime.Hour;
        int counter = 0;
        while (check < length)
        {
            if (hours[check++] != '1')
            {
                break;
            }
            counter++;
        }
        DateTime checkTime = currentTime.AddHours(counter);
        return new DateTime(checkTime.Year, checkTime.Month, checkTime.Day, checkTime.Hour, 0, 0);
    }

    /// <summary>
    /// ステージが解放されていいるかチャック
    /// </summary>
    /// <param name="_stageId"></param>
    /// <returns></returns>
    public bool IsOpenStage(uint _stageId)
    {
        //ミッション開始終了時間チェック（同期した時間で判定）

        //10001チュートリアル中、通常ミッション開始は強制で表示のため
        //10001で判定している場所は、チュートリアルプレイフラグのチェック
        if (isNowTutorialPlay)
        {
            //チュートリアル中はチュートリアルミッション（セレクは事実上10001でチュートリアルプレイフラグがtrueのまま変化しないため，10001のみOKを返す）
            return (_stageId == 1000);
        }
        else
        {
            // While tutorial play is on, only stage 1000 is open; otherwise stage 1000 is never
            // reported open. Checks run in the order group, weekday, hour, then the start and end
            // dates, and the first failing check returns false. Only the first entry matching the
            // stage is considered.
            if (nm.startUpData != null && nm.startUpData.m_mission_stage_open != null && _stageId != 1000)
            {
                //ステージが時間外か確認
                foreach (StageOpenData _data in nm.startUpData.m_mission_stage_open.Values)
                {
                    if (_data.mission_stage_id == _stageId)
                    {
                        if (IsOpenMissionGroup(_data) == false)
                        {
                            return false;
                        }
                        if (IsOpenWeek(_data) == false)
                        {
                            return false;
                        }
                        if (IsOpenHours(_data) == false)
                        {
                            return false;
                        }
                        if (IsOpenDateTime(_data.op_date, _data.ed_date) == false)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            //情報が存在しない場合は読み込みに失敗している為false
            return false;
        }
    }

    public StageOpenData GetOpenStage(uint _stageId)
    {
        //ミッション開始終了時間チェック（同期した時間で判定）
        if (nm.startUpData != null && nm.startUpData.m_mission_stage_open != null)
        {          
            // Returns the first entry for the stage, or a new empty StageOpenData when nothing
            // matches or startup data is missing, so the result is never null.
            foreach (StageOpenData _data in nm.startUpData.m_mission_stage_open.Values)
            {
                if (_data.mission_stage_id == _stageId)
                {
                    return _data;                   
                }
            }
        }
        return new StageOpenData();
    }

    public bool IsNewStage(GameConfig.StageCategory _category, uint _stageId)
    {
        Dictionary<int, bool> check = null;
        // The category selects which progress table to read; a stage with no entry in that table
        // is not new.
        switch (_category)
        {
            case GameConfig.StageCategory.Story: //カテゴリによって通常、ハード、イベントを判定する
                if (!progressStoryMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                check = progressStoryMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Hard:
                if (!progressHardMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                check = progressHardMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Event:
                if (!progressEventMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                check = progressEventMissions[(int)_stageId];
                break;
        }
        // True only when every mission of the stage is still new to the user: one seen mission
        // makes the whole stage not new, and a stage with an empty mission table counts as new.
        foreach (KeyValuePair<int, bool> data in check)
        {
            if (!userInfo.IsNewMission((uint)data.Key))
            {
                return false;
            }
        }
        return true;
    }

	//ステージIDからステージのカテゴリーを返す
    public GameConfig.StageCategory GetMissionCategoryId(int _stage_id)
    {
        // Tries every category and uses each enum value as an index into stageInfo.stages, so that
        // list needs an entry for every category; an id found nowhere falls back to Story.
        foreach (GameConfig.StageCategory _item in Enum.GetValues(typeof(GameConfig.StageCategory)))
        {
            foreach (StageData _data in stageInfo.stages[(int)_item].stageList)
            {
                if (_data.id == _stage_id)
                {
                    return _item;
                }
            }
        }
        return GameConfig.StageCategory.Story;
    }

    /// <summary>
    /// ミッションのクリア判定
    /// </summary>
    /// <param name="_category"></param>
    /// <param name="_stageId"></param>
    /// <returns></returns>
    public bool IsOpenMission(GameConfig.StageCategory _category, uint _stageId)
    {
        // check counts the missions of the stage that can still be played.
        int check = 0;
        Dictionary<int, bool> cache = null;
        switch (_category)
        {
            case GameConfig.StageCategory.Story:
                if (!progressStoryMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                cache = progressStoryMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Hard:
                if (!progressHardMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                cache = progressHardMissions[(int)_stageId];
                break;
            case GameConfig.StageCategory.Event:
                if (!progressEventMissions.ContainsKey((int)_stageId))
                {
                    return false;
                }
                cache = progressEventMissions[(int)_stageId];
                break;
        }
        foreach (KeyValuePair<int, bool> data in cache)
        {
            // One-time missions that are already cleared are skipped, and every other mission
            // counts. Example: missions 1 and 2, where 1 is one-time and cleared, leave a count of
            // 1 and return true; if both were one-time and cleared, it returns false.
            uint _missionId = (uint)data.Key;
            MissionInfo info = GetMissionInfo(_missionId);
            if (info != null && info.onlyOnce && IsMissionClear(_missionId))
            {
                continue;
            }
            check++;
        }
        return (check > 0);
    }

    public bool IsSubMissionClear(uint _mission_id, int _subMissionId)
    {
        // Reads the server-side record, not the playerMissions cache; both levels of that record
        // are keyed by ids converted to strings.
        if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_mission_sub != null)
        {
            if (userInfo.playerData.u_mission_sub.ContainsKey(_mission_id.ToString()))
            {
                return userInfo.playerData.u_mission_sub[_mission_id.ToString()].ContainsKey(_subMissionId.ToString());
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public List<uint> getSubMissionAchievements
    {
        get
        {
            // A null achievement info yields a new empty list.
            if (subMissionAchievementInfo != null)
            {
                return subMissionAchievementInfo.getSubMissionAchievements;
            }
            return new List<uint>();
        }
    }

    public bool isInterrupted
    {
        get
        {
            // Defaults to false when there is no user info or no selected mission.
            if (userInfo != null && userInfo.selectMissionData != null)
            {
                return userInfo.selectMissionData.isInterrupted;
            }
            return false;
        }
    }

    public void UpdatePlayerMissionData(uint _mission_id, byte _clear_flag)
    {
        // Keeps the sub-mission ids already cached for the mission and replaces only the clear
        // flag; a mission not yet cached starts with no sub-missions.
        List<uint> subMission = new List<uint>();
        if (playerMissions.ContainsKey(_mission_id))
        {
            foreach (MissionSubData subData in playerMissions[_mission_id].mission_sub)
            {
                subMission.Add(subData.mission_sub_id);
            }
            playerMissions[_mission_id] = new MissionClearData(_mission_id, _clear_flag, subMission);
        }
        else
        {
            playerMissions.Add(_mission_id, new MissionClearData(_mission_id, _clear_flag, subMission));
        }

        // Mirrors the new clear flag into userInfo.playerData.u_mission, keyed by the id as a
        // string, so that record matches the cache; nothing is mirrored when the record is
        // missing.
        if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_mission != null)
        {
            Net.MissionData clearData = new Net.MissionData();
            clearData.mission_id = _mission_id;
            clearData.clear_flag = _clear_flag;
            if (userInfo.playerData.u_mission.ContainsKey(_mission_id.ToString()))
            {
                userInfo.playerData.u_mission[_mission_id.ToString()] = clearData;
            }
            else
            {
                userInfo.playerData.u_mission.Add(_mission_id.ToString(), clearData);
            }
        }
    }

    public void UpdateMissionProgress(uint _mission_id, byte _clear_flag, List<uint> _sub_missions)
    {
        // Adds the sub-missions that the current selected mission marks as clear to the caller's
        // list, skipping ones already there, so the caller's list is changed in place.
        // userInfo.selectMissionData must be non-null here.
        foreach (SubMissionData data in userInfo.selectMissionData.subMisisons)
        {
            if (data.clear && !_sub_missions.Contains(data.id))
            {
                _sub_missions.Add(data.id);
            }
        }

        // Unlike UpdatePlayerMissionData, this replaces the cached sub-missions wholesale with the
        // merged list.
        if (playerMissions.ContainsKey(_mission_id))
        {
            playerMissions[_mission_id] = new MissionClearData(_mission_id, _clear_flag, _sub_missions);
        }
        else
        {
            playerMissions.Add(_mission_id, new MissionClearData(_mission_id, _clear_flag, _sub_missions));
        }

        if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_mission != null)
        {
            Net.MissionData clearData = new Net.MissionData();
            clearData.mission_id = _mission_id;
            clearData.clear_flag = _clear_flag;
            if (userInfo.playerData.u_mission.ContainsKey(_mission_id.ToString()))
            {
                userInfo.playerData.u_mission[_mission_id.ToString()] = clearData;
            }
            else
            {
                userInfo.playerData.u_mission.Add(_mission_id.ToString(), clearData);
            }
            if (userInfo.playerData.u_mission_sub != null)
            {
                // The sub-mission entry for this mission is rebuilt from the list and replaces the
                // old one. A repeated id in the caller's own list would make Dictionary.Add throw,
                // since only ids from the selected mission are deduplicated.
                Dictionary<string, MissionSubData> subData = new Dictionary<string, MissionSubData>();
                foreach (uint _sub_mission in _sub_missions)
                {
                    subData.Add(_sub_mission.ToString(), new MissionSubData(_mission_id, _sub_mission));
                }
                if (userInfo.playerData.u_mission_sub.ContainsKey(_mission_id.ToString()))
                {
                    userInfo.playerData.u_mission_sub[_mission_id.ToString()] = subData;
                }
                else
                {
                    userInfo.playerData.u_mission_sub.Add(_mission_id.ToString(), subData);
                }
            }
        }
    }

    public Dictionary<string, Net.MissionData> getPlayerMissionClearData
    {
        get
        {
            // Returns the server-side record itself, or null when it is unavailable, so callers
            // must check for null.
            if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_mission != null)
            {
                return userInfo.playerData.u_mission;
            }
            return null;
        }
    }

    public bool IsMissionClear(uint _mission_id)
    {
        MissionClearData data = null;
        // A mission counts as cleared only if it is cached with a nonzero clear flag; missions
        // missing from playerMissions are not cleared.
        if (playerMissions.ContainsKey(_mission_id))
        {
            data = playerMissions[_mission_id];
        }
        return (data != null && data.clear_flag != 0);
    }

    public List<uint> GetSubMissionClearData(uint _mission_id)
    {
        List<uint> clearIdList = new List<uint>();
        // Returns a new list of distinct sub-mission ids from the cache, skipping null entries;
        // unknown missions give an empty list.
        if (!playerMissions.ContainsKey(_mission_id))
        {
            return clearIdList;
        }
        List<MissionSubData> list = playerMissions[_mission_id].mission_sub;
        if (list != null)
        {
            foreach (MissionSubData data in list)
            {
                if (data == null)
                {
                    continue;
                }
                if (!clearIdList.Contains(data.mission_sub_id))
                {
                    clearIdList.Add(data.mission_sub_id);
                }
            }
        }

        return clearIdList;
    }

    public List<SubMissionData> GetSubMissionProgress(uint _missionId)
    {
        // Always returns exactly three entries; slots beyond the mission's defined sub-missions
        // are filled with id 0, "NO DATA" and not cleared. Example: a mission with two
        // sub-missions yields two real entries and one placeholder. GetMissionInfo must return
        // non-null for the id.
        MissionInfo info = GetMissionInfo(_missionId);
        List<uint> subClear = GetSubMissionClearData(_missionId);
        List<SubMissionData> result = new List<SubMissionData>();
        for (int i = 0; i < 3; i++)
        {
            uint id = 0;
            string name = "NO DATA";
            bool isClear = false;
            if (info.subMission.Count < i + 1)
            {
                //なにもしない
            }
            else
            {
                id = (uint)info.subMission[i].id;
                name = GetLanguageData(info.subMission[i].langSubMissionNameId);
                isClear = subClear.Contains((uint)info.subMission[i].id);
            }
            result.Add(new SubMissionData(id, name, isClear));
        }
        return result;
    }

    public void SetMissionClearData(Dictionary<string, Net.MissionData> _u_mission_data, Dictionary<string, Dictionary<string, MissionSubData>> _u_mission_sub)
    {
        // Only missions not yet cached are added, so local changes made through
        // UpdatePlayerMissionData or UpdateMissionProgress are not overwritten by server data.
        foreach (KeyValuePair<string, Net.MissionData> data in _u_mission_data)
        {
            if (playerMissions.ContainsKey(data.Value.mission_id))
            {
                continue;
            }
            List<MissionSubData> subList = new List<MissionSubData>();
            if (_u_mission_sub.ContainsKey(data.Key))
            {
                foreach (KeyValuePair<string, MissionSubData> sub in _u_mission_sub[data.Key])
                {
                    // Only sub-entries whose own mission_id matches the outer key are kept.
                    if (data.Key == sub.Value.mission_id.ToString())
                    {
                        subList.Add(sub.Value);
                    }
                }
            }
            MissionClearData addData = new MissionClearData(data.Value, subList);
            playerMissions.Add(addData.mission_id, addData);
        }
    }

    public List<int> enemySetIds
    {
        get
        {
            if (userInfo != null && userInfo.enemySets != null)
            {
                // Builds a new int list from userInfo.enemySets on each read; missing data gives
                // an empty list.
                List<int> results = new List<uint>(userInfo.enemySets).ConvertAll(val => (int)val);
                return results;
            }
            return new List<int>();
        }
    }

    /// <summary>
    /// ステージデータのID
    /// </summary>
    public int stageTypeIndex
    {
        // This property, stageId and missionId read and write straight through to userInfo and
        // keep no copy here.
        get { return userInfo.stageTypeIndex; }
        set { userInfo.stageTypeIndex = value; }
    }
    /// <summary>
    /// ミッションとミッションライブラリの展開に使用
    /// </summary>
    public int stageId
    {
        get { return userInfo.stageId; }
        set { userInfo.stageId = value; }
    }

    /// <summary>
    /// ミッションID
    /// </summary>
    public uint missionId
    {
        get { return userInfo.missionId; }
        set { userInfo.missionId = value; }
    }

    /// <summary>
    /// PVPモードは、キャッシュされているいずれかのミッション情報から生成する。
    /// </summary>
    public uint getPvPMissionId
    {
        get
        {
            // Returns the first key of the mission cache in enumeration order, or 0 when nothing
            // is cached.
            if (playerMissions.Count > 0)
            {
                foreach (uint _missionId in playerMissions.Keys)
                {
                    return _missionId;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// 復習クエスト用のミッションIDのリスト
    /// </summary>
    public uint[] missionIds
    {
        get { return userInfo.missionIds; }
        set { userInfo.missionIds = value; }
    }

    public List<DropUnitData> missionDrops
    {
        get
        {
            // Falls back to a new empty list when userInfo is missing; missionGemDrops does the
            // same.
            if (userInfo != null)
            {
                return userInfo.dropUnitsData;
            }
            return new List<DropUnitData>();
        }
    }

    public List<DropGemData> missionGemDrops
    {
        get
        {
            if (userInfo != null)
            {
                return userInfo.dropGemsData;
            }
            return new List<DropGemData>();
        }
    }

    /// <summary>
    /// ゲーム初期化終了
    /// </summary>
    public bool isLoadGameDataFinished
    {
        get
        {
            // Finished means the load phase has reached End, while started means the phase is no
            // longer Start.
            return IsLoadGameDataPhase(LoadGameDataPhase.End);
        }
    }

    /// <summary>
    /// ゲーム初期化開始
    /// </summary>
    public bool isLoadGameDataStarted
    {
        get { return (!IsLoadGameDataPhase(LoadGameDataPhase.Start)); }
    }

    public uint GetMissionId(int battleType, int type, int stageIndex, int missionIndex)
    {
        // Delegates to stageInfo with the type, stage index and mission index.
        return stageInfo.GetMissionId(type, stageIndex, missionIndex);
    }
}
