/*
 * Fills a gasha character detail panel from a Unit. It builds a card texture under
 * textrueBaseParent and loads the card image in a coroutine, and it builds a background behind it.
 * It then writes the names, max-level stats, attribute icons, field skill, skill, attack range,
 * rarity stars and ability icons, all looked up through ExternalData. Initialize must be called
 * before the panel shows anything, and it reuses the same sprite lists on every call.
 */
using UnityEngine;
using System.Collections.Generic;

    public class GashaCharaDetail : LanguageUtil
    {
        // ユニットデータ
        private Unit unit;

        //テクスチャBase
        public GameObject unitCardBasePrefab;
        public GameObject unitGashaBgBasePrefab;
        public GameObject unitChakuraGaugePrefab;
        private UnitCardBase unitCardBase;
        private UnitGashaBgBase unitGashaBgBase;
        public Transform textrueBaseParent;
        public Transform gaugeParent;

        public UISprite attribute1;
        public UISprite attribute2;
        public UILabel charaName;
        public UILabel charaName2;
        public UILabel skillName;
        public UILabel skillInfo;

        public GameObject fieldHeader;        //　書式黒塗り用
        public UILabel fieldInfo;
        public UILabel hp;
        public UILabel attack;
        public UILabel range;
        public List<UISprite> rares;
        public List<UISprite> abilitys;

        public void Initialize(Unit _unit, DataCardTrimming trimming)
        {
            unit = _unit;
            // カードテクスチャ
            GameObject _prefab = null;
            Transform _base = null;
            _prefab = GameObject.Instantiate(this.unitCardBasePrefab) as GameObject;
            unitCardBase = _prefab.GetComponent<UnitCardBase>();
            // The object returned by CreateTrimmingStructure, not the instantiated prefab, is what
            // gets parented and positioned here.
            _prefab = unitCardBase.CreateTrimmingStructure();
            _base = _prefab.transform;
            _base.transform.parent = textrueBaseParent;
            _base.transform.localPosition = Vector3.zero;
            _base.transform.localScale = Vector3.one;
            // The callback runs when the coroutine supplies the texture. Trimming and a depth of
            // 10 are applied only then, while the labels below are filled without waiting for it.
            StartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(unit.cardImageId, (Texture2D textrue) =>
            {
                unitCardBase.Initialize(textrue);
                unitCardBase.ReflectTrimming(trimming);
                unitCardBase.cardTexture.depth = 10;
            }));

            // 背景
            _prefab = GameObject.Instantiate(this.unitGashaBgBasePrefab) as GameObject;
            _base = _prefab.transform;
            _base.transform.parent = this.textrueBaseParent;
            _base.transform.localScale = Vector3.one;
            // The background sits 80 units above the parent's origin, while the card sits at the
            // origin.
            _base.transform.localPosition = new Vector3(0, 80f);

            unitGashaBgBase = _prefab.GetComponent<UnitGashaBgBase>();
            unitGashaBgBase.Initialize(unit.gashaBgImageId);

            // ガチャ画面用の最大レベルを取得する
            uint maxLevel = unit.maxLevel;

            charaName.text = ed.GetLanguageData(unit.langId);
            charaName2.text = ed.GetLanguageData(unit.langId2);
            hp.text = unit.GetHp(maxLevel).ToString();
            attack.text = unit.GetAtk(maxLevel).ToString();


            // 属性1
            if (unit.attr > 0)
            {
                attribute1.enabled = true;
                attribute1.spriteName = GameConfig.mainAttrIconLargeNameList[unit.attr];
            }
            else
            {
                attribute1.enabled = false;
            }

            // 属性2
            if (unit.attr2 > 0)
            {
                attribute2.enabled = true;
                attribute2.spriteName = GameConfig.mainAttrIconLargeNameList[unit.attr2];
            }
            else
            {
                attribute2.enabled = false;
            }

            /// フィールドスキル
            fieldInfo.text = ed.GetFieldSkillInfoText(unit.fieldSkillId);

            // スキル
            Skill skill = ed.GetSkill(unit.skillId);
            // A missing skill or a skill id of 0 is treated as no skill, and both labels are
            // cleared.
            if ((skill != null) && (skill.id > 0))
            {
                skillName.text = ed.GetLanguageData(skill.langNameID);
                skillInfo.text = ed.GetSkillInfoText(skill.id);
            }
            else
            {
                skillName.text = string.Empty;
                skillInfo.text = string.Empty;
            }



            // 攻撃範囲
            CircleData circleData = ed.GetCircleData(unit.circleNormalId);
            // The same rule applies to the range: a null record or an id of 0 leaves an empty
            // label.
            if ((circleData != null) && (circleData.id > 0))
            {
                range.text = ed.GetLanguageData(circleData.langId);
            }
            else
            {
                range.text = string.Empty;
            }

            // Every star is hidden first and then the first unit.rare stars are shown. For
            // example, a rare of 3 enables rares[0], rares[1] and rares[2]. rares needs at least
            // unit.rare entries.
            foreach (UISprite rare in rares)
            {
                rare.enabled = false;
            }
            for (int idx = 0; idx < unit.rare; idx++)
            {
                rares[idx].enabled = true;
            }

            foreach (UISprite ability in abilitys)
            {
                ability.enabled = false;
            }
            // Icons are filled in the order of abilityID, one per entry, after all of them were
            // hidden. abilitys needs at least as many entries as abilityID.
            for (int idx = 0; idx < unit.abilityID.Length; idx++)
            {
                abilitys[idx].enabled = true;
                AbilitySkill abilitySkill = ed.GetAbilitySkill(unit.abilityID[idx]);

                // The sprite name comes from the ability skill's iconType, not from the ability id
                // itself.
                abilitys[idx].spriteName = ed.GetAbilityIconName(abilitySkill.iconType);
            }
        }
    }
