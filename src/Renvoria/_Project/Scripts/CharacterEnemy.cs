/*
 * Drives an enemy battle unit: in PvP mode most behavior falls through to CharacterUnit, while
 * otherwise an AIPatternController picks each action, its countdown and the skill used. The
 * countdown attackTurn is set from the AI pattern in WaveTurn and AIRefresh and lowered in
 * TurnUpdate, and GetAIActionInfo only builds an action once it reaches zero. Each change of the
 * shown count arms a short label animation that BattleUpdate plays after StartAddAction, and
 * IsActionWait reports it while it runs. SetLabelCreateCall must run before any mount, update or
 * blind call, because the turn labels are used without null checks. SetAIList must run before
 * SetUnitData outside PvP, because that reads the AI skill ids.
 */
using System.Collections.Generic;
using GameBattle;
using UnityEngine;
using AIPattern;
public class CharacterEnemy : CharacterUnit
{
    /// <summary>
    /// Speed of the turn label animation: turnAddT falls from 1 to 0 at this rate per second, so
    /// one animation lasts 0.5 seconds.
    /// </summary>
    private const float cTurnAddTimeInv = 2.0f;

    /// <summary>
    /// Added to the HP bar's local position after it is placed on the shadow, so the bar sits below
    /// the unit's feet.
    /// </summary>
    public static readonly Vector3 cHpBarViewOffset = new Vector3(0.0f, -10.0f, 0.0f);
    private static readonly Vector3 cTurnLabelViewOffset = new Vector3(40.0f, -10.0f, 0.0f);

    /// <summary>
    /// Turns left before the next action; GetAIActionInfo returns null while it is above zero, and
    /// IsAITurn is true only at zero.
    /// </summary>
    private int attackTurn;
    /// <summary>
    /// Count the label shows: attackTurn plus remaining bind turns outside PvP, attackTurn alone in
    /// PvP; 1 or less turns the label red.
    /// </summary>
    private int attackViewTurn;
    private HpBar hpBar;
    /// <summary>
    /// Last HP pushed to the bar, so the bar is only updated when hp has changed since then.
    /// </summary>
    private int lastHP;
    private int currentTurn;
    /// <summary>
    /// turnLabel shows the current count, and turnAddLabel holds the new text that animates in over
    /// it.
    /// </summary>
    private UILabel turnLabel;
    private UILabel turnAddLabel;
    /// <summary>
    /// Animation progress, set to 1 by CheckLabel and run down to 0 by BattleUpdate, but only once
    /// turnAddStart is set.
    /// </summary>
    private float turnAddT;
    private bool turnAddStart;

    private AIPatternController aiController;
    /// <summary>
    /// aiSkillIds, aiSkills and aiSkillTexts are parallel lists: one index names the same skill in
    /// each, and useSkillIndex is such an index.
    /// </summary>
    private List<uint> aiSkillIds;
    private List<Skill> aiSkills;
    private List<string> aiSkillTexts;
    private int useSkillIndex;
    private AIType.Type defaultAI;
    private AIRange.Type rangeType;
    private AITurnType.Type aiTurnType;
    private bool isResurrected;

    public CharacterEnemy() { }

    /// <summary>
    /// Shorthand for the shared ExternalData instance that skill, language and PvP tables are read
    /// from.
    /// </summary>
    private static ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    /// <summary>
    /// The factory is kept, but it is only called here, once for each of the two labels.
    /// </summary>
    private System.Func<UILabel> labelCreate;
    public void SetLabelCreateCall(System.Func<UILabel> callback)
    {
        labelCreate = callback;
        this.turnLabel = this.labelCreate();
        this.turnLabel.text = string.Empty;
        this.turnAddLabel = this.labelCreate();
        this.turnAddLabel.text = string.Empty;
    }

    private static float halfPI = NTMath.halfPI;
    private static float ofstRad = 10.0f * Mathf.Deg2Rad; //10度
    /// <summary>
    /// Indexed [px, py] by which quarter column and row of the touch area a position falls in; x is
    /// a start angle and y an angular span, both in radians. The 10 degree margin trims edge spans;
    /// for example [0,0] gives 280 to 360 degrees, while the four middle cells span a full circle
    /// from 0.
    /// </summary>
    private static readonly Vector2[,] areaRadian = new Vector2[,] {
        {
            new Vector2(halfPI * 3 + ofstRad, halfPI * 1 - ofstRad),
            new Vector2(halfPI * 3 + ofstRad, halfPI * 2 - ofstRad),
            new Vector2(halfPI * 3 + ofstRad, halfPI * 2 - ofstRad),
            new Vector2(halfPI * 0 + ofstRad, halfPI * 1 - ofstRad),
        },
        {
            new Vector2(halfPI * 2 + ofstRad, halfPI * 2 - ofstRad),
            new Vector2(halfPI * 0, halfPI * 4),
            new Vector2(halfPI * 0, halfPI * 4),
            new Vector2(halfPI * 0 + ofstRad, halfPI * 2 - ofstRad),
        },
        {
            new Vector2(halfPI * 2 + ofstRad, halfPI * 2 - ofstRad),
            new Vector2(halfPI * 0, halfPI * 4),
            new Vector2(halfPI * 0, halfPI * 4),
            new Vector2(halfPI * 0 + ofstRad, halfPI * 2 - ofstRad),
        },
        {
            new Vector2(halfPI * 2 + ofstRad, halfPI * 1 - ofstRad),
            new Vector2(halfPI * 1 + ofstRad, halfPI * 2 - ofstRad),
            new Vector2(halfPI * 1 + ofstRad, halfPI * 2 - ofstRad),
            new Vector2(halfPI * 1 + ofstRad, halfPI * 1 - ofstRad),
        },
    };
    /// <summary>
    /// Set once per turn by SetAllCurrentDeck and handed to the AI pattern through _AllCurrentDeck.
    /// </summary>
    private IEnumerable<CharacterUnit> _allCurrentDeck;
    public IEnumerable<CharacterUnit> allCurrentDeck { get { return this._allCurrentDeck; } }

    /// <summary>
    /// 現ターン全ユニットを設定.
    /// </summary>
    public void SetAllCurrentDeck(IEnumerable<CharacterUnit> deck)
    {
        this._allCurrentDeck = deck;
    }

    /// <summary>
    /// Enemies always count as attackers and never as defenders, whatever the battle mode.
    /// </summary>
    public override bool isAttacker { get { return true; } }
    public override bool isDefender { get { return false; } }

    /// <summary>
    /// スキルテキストを取得.
    /// </summary>
    public override string skillText
    {
        // Outside PvP the text belongs to the AI skill last chosen in GetAIActionInfo, not to a
        // fixed unit skill.
        get
        {
            if (battleMode == GameConfig.BattleMode.PvP) {
                return base.skillText;
            }
            return this.aiSkillTexts[this.useSkillIndex];
        }
    }

    public void SetHpBar(System.Func<HpBar> hpBarCall)
    {
        // Caches hp first so BattleUpdate does not push the same value again on its first frame.
        this.lastHP = this.hp;
        this.hpBar = hpBarCall();
        // The bar takes a 0 to 1 ratio; for example 300 of 1200 HP gives 0.25.
        this.hpBar.SetProgress((float)this.lastHP / (float)this.maxHp);
        this.hpBar.SetAttributeName(this.info.unit.attr);
        this.hpBar.SetProgressColor(GameUtility.cOrange);
        if (battleMode == GameConfig.BattleMode.PvP) {
            // In PvP the gauge part is hidden while the bar object itself stays in use.
            this.hpBar.SetActiveGauge(false);
        }
    }

    public override bool isUseChakra(CharacterBase.UseAttackType uat) 
    {
        // Without a controller the unit can never use chakra, in any mode.
        if (!this.controller) {
            return false;
        }

        if (battleMode == GameConfig.BattleMode.PvP) {
            return base.isUseChakra(uat);
        }

        // Outside PvP the AI may always use its attacks, since no chakra is tracked.
        return true;
    }

    public override void ChakraConsumption()
    {
        // Outside PvP enemies spend and gain no chakra, so this and PileUpChakra do nothing there.
        if (battleMode == GameConfig.BattleMode.PvP) {
            base.ChakraConsumption();
        }
    }

    public override void PileUpChakra()
    {
        if (battleMode == GameConfig.BattleMode.PvP) {
            base.PileUpChakra();
        }
    }

    /// <summary>
    /// 行動選択タイプを追加.
    /// </summary>

    public override void AddReactiveType(AIReactiveType.Flag flag)
    {
        // The flags form a bit mask: setting one twice has no further effect, and nothing here
        // clears a flag.
        this.reactiveType |= (int)flag;
    }

    public override void MountController()
    {
        base.MountController();
        // The HP bar is optional, while the two labels are assumed to exist.
        if (this.hpBar) {
            this.hpBar.cacheObject.SetActive(true);
        }
        this.turnLabel.cachedGameObject.SetActive(true);
        this.turnAddLabel.cachedGameObject.SetActive(true);
    }

    public override void UnMountController()
    {
        base.UnMountController();
        if (this.hpBar) {
            this.hpBar.cacheObject.SetActive(false);
        }
        this.turnLabel.cachedGameObject.SetActive(false);
        this.turnAddLabel.cachedGameObject.SetActive(false);
    }

    public override void RemoveSpriteController()
    {
        base.RemoveSpriteController();
        if (this.hpBar) {
            // Destroys the game objects, not just the components, so the HP bar and labels leave
            // the scene together with the sprite.
            Object.Destroy(this.hpBar.cacheObject);
        }
        if (this.turnLabel) {
            Object.Destroy(this.turnLabel.cachedGameObject);
        }
        if (this.turnAddLabel) {
            Object.Destroy(this.turnAddLabel.cachedGameObject);
        }
    }

    public override void BattleUpdate()
    {
        base.BattleUpdate();

        // HP bar and labels follow the shadow's world position each frame, then are moved by their
        // local offsets.
        Vector3 v = this.shadow.cacheTrans.position;
        if (this.hpBar) {
            this.hpBar.cacheTrans.position = v;
            this.hpBar.cacheTrans.localPosition += cHpBarViewOffset;
        }
        this.turnLabel.cachedTransform.position = v;
        this.turnLabel.cachedTransform.localPosition += cTurnLabelViewOffset;
        // Both labels share one spot so the new count appears over the old one.
        this.turnAddLabel.cachedTransform.localPosition = this.turnLabel.cachedTransform.localPosition;

        // Runs only after CheckLabel armed it and StartAddAction released it.
        if (0.0f < this.turnAddT && this.turnAddStart) {
            if (this.attackViewTurn <= 1) {
                this.turnAddLabel.color = this.turnLabel.color = Color.Lerp(Color.white, Color.red, GameUtility.EaseCircle(oneLoop * 2.0f));
            }
            // tg below goes from 0 to 1 as turnAddT runs down; for example after 0.25 seconds
            // turnAddT is 0.5 and tg is 0.5.
            this.turnAddT = Mathf.Max(this.turnAddT - Time.deltaTime * cTurnAddTimeInv, 0.0f);
            float tg = 1.0f - this.turnAddT;
            // A count of 0 means the action is due, so both labels fade and end with empty text
            // instead of showing a new number.
            if (this.attackViewTurn == 0) {
                // a stays at 0 until tg reaches 0.1 and saturates near tg 0.767; t's input
                // saturates at tg 0.8, so both settle before the end.
                float a = GameUtility.EaseInCubic(Mathf.Clamp01(tg * 1.5f - 0.15f));
                float t = 1.0f - GameUtility.EaseOutCubic(Mathf.Clamp01(tg * 1.25f));
                this.turnLabel.alpha = t;
                this.turnAddLabel.alpha = 1.0f - t;
                this.turnAddLabel.cachedTransform.localScale = Vector3.one * (3.0f - a * 3.0f);
                if (this.turnAddT <= 0.0f) {
                    this.turnAddLabel.text = this.turnLabel.text = string.Empty;
                    this.turnLabel.cachedTransform.localScale = Vector3.one;
                } else {
                    // Scale runs from 4 - 3t; it stays at 1 once the eased value of t is 0.
                    this.turnLabel.cachedTransform.localScale = Vector3.one * (4.0f - t * 3.0f);
                }

            } else {
                // Same timing as above, but the new label fades in and shrinks from scale 3 toward
                // 1 instead of vanishing.
                float a = GameUtility.EaseInCubic(Mathf.Clamp01(tg * 1.5f - 0.15f));
                float t = 1.0f - GameUtility.EaseOutCubic(Mathf.Clamp01(tg * 1.25f));
                this.turnLabel.alpha = t;
                this.turnAddLabel.alpha = a;
                this.turnAddLabel.cachedTransform.localScale = Vector3.one * (3.0f - a * 2.0f);
                if (this.turnAddT <= 0.0f) {
                    // At the end the new text moves onto turnLabel, and turnAddLabel is hidden
                    // again for the next change.
                    this.turnLabel.text = this.turnAddLabel.text;
                    this.turnLabel.alpha = 1.0f;
                    this.turnAddLabel.alpha = 0.0f;
                    this.turnLabel.cachedTransform.localScale = Vector3.one;
                } else {
                    this.turnLabel.cachedTransform.localScale = Vector3.one * (4.0f - t * 3.0f);
                }
            }
        } else if (this.attackViewTurn <= 1) {
            this.turnLabel.color = Color.Lerp(Color.white, Color.red, GameUtility.EaseCircle(oneLoop * 2.0f));
        }

        // The bar is refreshed only on an hp change; maxHp is used as the divisor.
        if (this.lastHP != this.hp) {
            this.lastHP = this.hp;
            if (this.hpBar) {
                this.hpBar.SetProgress((float)this.lastHP / (float)this.maxHp);
            }
        }
    }

    public override void BlindBegin()
    {
        base.BlindBegin();
        if (this.hpBar) {
            this.hpBar.cacheObject.SetActive(false);
        }
        // Hides labels and bar together while blinded.
        this.turnAddLabel.cachedGameObject.SetActive(false);
        this.turnLabel.cachedGameObject.SetActive(false);
    }

    public override void BlindEnd()
    {
        // The HP bar comes back even for a dead unit, but the labels do so only if the unit is
        // alive.
        base.BlindEnd();
        if (this.hpBar) {
            this.hpBar.cacheObject.SetActive(true);
        }
        if (!this.isAlive) {
            return;
        }
        this.turnAddLabel.cachedGameObject.SetActive(true);
        this.turnLabel.cachedGameObject.SetActive(true);
    }

    public override void SetPlateSprite(System.Func<UISprite> spriteCreate)
    {
        // Only bosses get a plate icon; other enemies keep whatever hudSprite they have.
        if (!isBoss) {
            return;
        }
        // An existing sprite is reused, so repeated calls only restyle it.
        if (!this.hudSprite) {
            this.hudSprite = spriteCreate();
        }
        this.hudSprite.pivot = UIWidget.Pivot.Bottom;
        this.hudSprite.spriteName = "06_Icon_Boss";
        this.hudSprite.MakePixelPerfect();
        // Visibility follows the controller, so the icon hides with an inactive unit.
        this.hudSprite.cachedGameObject.SetActive(this.controller.isActive);
    }

    public override void SetUnitData(Net.CharaData unitData)
    {
		if (battleMode == GameConfig.BattleMode.PvP) {
            base.SetUnitData(unitData);
            // PvP stats are given as percentages; for example arenaAtk 120 yields an attack rate
            // of 1.2.
            this._atkRate = ed.PvPParamData.arenaAtk * 0.01f;
            this._defRate = ed.PvPParamData.arenaDef * 0.01f;
            return;
		}
		
        // PvE path: the AI skills replace the unit's own skills, and order matches aiSkillIds so
        // later index lookups line up.
        this.unitData = unitData;
        DefaultAttackPreset();
        aiSkills = new List<Skill>();
        aiSkillTexts = new List<string>();
        foreach (uint skillId in aiSkillIds) {
            Skill ai = ed.GetSkill(skillId);
            AddSkillParamInfo(ai, CharacterUnit.UseAttackType.Skill); // AIスキルは打撃ではないので常にCharacterUnit.UseAttackType.Skill
            aiSkills.Add(ai);
            aiSkillTexts.Add(ed.GetLanguageData(ai.langNameID));
        }
        // Built from the AI skills, not from unitData's skills.
        _order = GameUtility.OrderCreate(info.unit, aiSkills.ToArray());
    }

    public override void DeadUpdate()
    {
        base.DeadUpdate();
        // Keeps the bar draining after death, with the same change check as BattleUpdate.
        if (lastHP != this.hp) {
            this.lastHP = this.hp;
            if (this.hpBar) {
                this.hpBar.SetProgress((float)this.lastHP / (float)this.maxHp);
            }
        }
        
        if (this.turnLabel.cachedGameObject.activeInHierarchy) {
            this.turnLabel.cachedGameObject.SetActive(false);
        }
        if (this.turnAddLabel.cachedGameObject.activeInHierarchy) {
            this.turnAddLabel.cachedGameObject.SetActive(false);
        }
        // The bar is hidden only after its progress animation has ended, so the last drain stays
        // visible.
        if (this.hpBar && this.hpBar.cacheObject.activeInHierarchy && !this.hpBar.isUpdateProgress()) {
            this.hpBar.cacheObject.SetActive(false);
        }
    }

    public override ActionManager.ActionInfo GetAIActionInfo()
    {
        // No action while the countdown runs; callers receive null.
        if (0 < attackTurn) {
            return null;
        }

        line_marker.ClearPoint();

        // PvPモード
        if (battleMode == GameConfig.BattleMode.PvP) {
            // In PvP chakra builds up on each action turn, and a bound unit then skips its action.
            this.PileUpChakra();
            if (this.buff.isBind()) {
                return null;
            }
            return base.GetAIActionInfo();
        }

        AttackInfo info;
        AttackParamInfo pInfo;
        bool skillSealFlag = false;

        // Each case below either builds attack or skill info to be targeted after the switch, or
        // returns a finished info for a special action.
        switch (aiController.GetAction()) {
            case AIAction.Type.Attack:
            default:
                // Attack and any unknown action become a normal attack with extra index 0.
                this.lastPlateAtkType = this.atkType = UseAttackType.Normal;
                info = new AttackInfo();
                pInfo = this._attackInfo;
                this.controller.SetExIndex(0);
                break;
            case AIAction.Type.Skill:
                // A skill-sealed unit falls back to a normal attack, and skillSealFlag later
                // forces Target selection.
                if (this.buff.isSkillBind()) {
                    skillSealFlag = true;
                    goto default;
                }
                // The AI names a skill id; an id missing from aiSkillIds, or a skill with id 0,
                // also falls back to a normal attack.
                this.useSkillIndex = aiSkillIds.IndexOf(aiController.GetActionSkillId());
                if (this.useSkillIndex == -1) {
                    goto default;
                }
                if (this.aiSkills[this.useSkillIndex].id == 0) {
                    goto default;
                }
                this.lastPlateAtkType = this.atkType = UseAttackType.Skill;
                this.changeAtkType = true;
                info = new SkillInfo();
                // useSkillIndex also indexes _skillsInfo and the controller's extra index, so
                // those must follow the aiSkillIds order.
                pInfo = this._skillsInfo[this.useSkillIndex];
                this.controller.SetExIndex(this.useSkillIndex);
                break;
            case AIAction.Type.Escape:
                // Special actions return at once with the ids, levels and counts from the AI
                // pattern, skipping target search.
                this.hpBar.escape = true;
                EscapeInfo escapeInfo = new EscapeInfo();
                return escapeInfo;
            case AIAction.Type.Change:
                ChangeInfo chInfo = new ChangeInfo(aiController.GetCharacterId0(), aiController.GetLevel0());
                return chInfo;
            case AIAction.Type.Resurrect:
                ResurrectInfo rsInfo = new ResurrectInfo(aiController.GetCharacterId0());
                return rsInfo;
            case AIAction.Type.Create:
                CreateInfo crInfo = new CreateInfo(
                            aiController.GetCharacterId0(), aiController.GetLevel0(), aiController.GetMax0(),
                            aiController.GetCharacterId1(), aiController.GetLevel1(), aiController.GetMax1(),
                            aiController.GetCharacterId2(), aiController.GetLevel2(), aiController.GetMax2()
                        );
                return crInfo;
            case AIAction.Type.Split:
                SplitInfo spInfo = new SplitInfo(
                            aiController.GetCharacterId0(), aiController.GetLevel0(),
                            aiController.GetCharacterId1(), aiController.GetLevel1(), aiController.GetMax1(),
                            aiController.GetCharacterId2(), aiController.GetLevel2(), aiController.GetMax2()
                        );
                return spInfo;
            case AIAction.Type.Buff:
                BuffInfo bfInfo = new BuffInfo(
                            aiController.GetCharacterId0(), aiController.GetCharacterId1(), aiController.GetCharacterId2(),
                            aiController.GetBuffAtkUpValue(), aiController.GetBuffAtkUpTurn(),
                            aiController.GetBuffProtectValue(), aiController.GetBuffProtectTurn(),
                            aiController.GetBuffBarrierValue(), aiController.GetBuffBarrierTurn()
                        );

                return bfInfo;
        }

        // Only attack or skill actions reach here; search angle and target side come from the
        // chosen attack's parameters.
        info.searchRot = pInfo.circle.circleAngle;
        info.targetDeck = this.select(this, pInfo.targetType);
        info.paramInfo = pInfo;

        float range;
        // Range for the random point picked around a target: 0, 0.5 or 1 for Near, Center or Far;
        // any other type passes -1.
        switch (this.rangeType) {
            case AIRange.Type.Near:
                range = 0.0f;
                break;
            case AIRange.Type.Center:
                range = 0.5f;
                break;
            case AIRange.Type.Far:
                range = 1.0f;
                break;
            default:
                range = -1.0f;
                break;
        }

        AIType.Type type = aiController.GetAIType();
        if (skillSealFlag) {
            type = AIType.Type.Target;
        }
        CharacterUnit result, target;
        Vector2 targetPos;
        switch (type) {
            case AIType.Type.Target:
            default:
                // Target and any unknown type pick the nearest unit of the target deck.
                result = GameUtility.GetNearTarget(this.mapPosition, info.targetDeck, this);
                targetPos = this.GetAreaPointTarget(result, pInfo, range);
                break;
            case AIType.Type.LowHP:
                result = GameUtility.GetLowHPTarget(this.mapPosition, info.targetDeck);
                targetPos = this.GetAreaPointTarget(result, pInfo, range);
                break;
            case AIType.Type.LowMaxHP:
                result = GameUtility.GetLowMaxHPTarget(this.mapPosition, info.targetDeck);
                targetPos = this.GetAreaPointTarget(result, pInfo, range);
                break;
            case AIType.Type.Current:
                // Current aims at the unit's own position, and Floor aims at the map point set by
                // the AI pattern.
                targetPos = this.mapPosition;
                break;
            case AIType.Type.Floor:
                targetPos = Map.ToPosition(this.aiController.GetAttackPoint()) - this.gm.halfScreen;
                break;
            case AIType.Type.Attr1:
            case AIType.Type.Attr2:
            case AIType.Type.Attr3:
            case AIType.Type.Attr4:
            case AIType.Type.Attr5:
                result = GameUtility.GetAttrNearTarget(this.mapPosition, type, info.targetDeck, this);
                targetPos = this.GetAreaPointTarget(result, pInfo, range);
                break;
            case AIType.Type.MinRange:
            case AIType.Type.MaxRange:
                // Chooses between the two circle modes by whether type is MinRange.
                target = GameUtility.GetCircleTarget((type == AIType.Type.MinRange), info.targetDeck, this);
                targetPos = this.GetAreaPointTarget(target, pInfo, range);
                break;
        }

        // Boss parts do not move, so they act from their own position; others get a move spot from
        // moveAreaCall toward the target point.
        info.selectPos = this.isBossParts ? this.mapPosition : this.moveAreaCall(this, targetPos);
        // The search circle is shifted from the target point by the circle's own offset.
        info.searchPos = targetPos + new Vector2(pInfo.circle.circleOffsetX, pInfo.circle.circleOffsetY);

        return info;
    }

    /// <summary>
    /// NearTargetのポイントを取得
    /// </summary>
    private Vector2 GetAreaPointTarget(CharacterUnit target, AttackParamInfo pInfo, float range)
    {
        // Without a target the point falls back to the unit's own position.
        return target ? GameUtility.GetAutoRangeRandomPoint(pInfo.circle, target.mapPosition, range) : this.mapPosition;
    }

    public override int _Turn
    {
        // Counts PvE turns since creation; TurnUpdate adds one per call outside PvP.
        get { return this.currentTurn; }
    }

    public override AIType.Type _DefaultAI
    {
        get { return this.defaultAI; }
    }

    public override bool _IsSkillSeal
    {
        // Always reports no seal to the AI pattern, whatever the buff state.
        get { return false; }
    }
    public override int _ReactiveType
    {
        get { return this.reactiveType; }
    }

    public override IEnumerable<CharacterUnit> _AllCurrentDeck { get { return this.allCurrentDeck; } }

    protected override void SetAIList(AIPatternList list)
    {
        // Only the skill ids are kept; SetUnitData turns them into skills later.
        aiSkillIds = list.FindSkillIds();
    }

    public override bool IsAITurn()
    {
        return attackTurn == 0;
    }
    public override bool IsResurrected()
    {
        return isResurrected;
    }

    public override bool IsActionWait()
    {
        // True as soon as CheckLabel arms the animation, even before StartAddAction lets it run.
        return 0.0f < this.turnAddT;
    }
    public override void StartAddAction()
    {
        this.turnAddStart = true;
    }

    public override void WaveTurn()
    {
        if (battleMode == GameConfig.BattleMode.PvP) {
            // In PvP the first countdown is the player number, so units act one after another.
            this.attackTurn = this._playerNumber;
            this.UpdatePvPTurnLabel();
			this.StartAddAction();
            return;
        }

        // Order matters: sub-state, then state, then turn and turn type are read from the updated
        // pattern.
        this.aiController = this.info.pattern;
        this.aiController.UpdateSubState();
        this.aiController.UpdateState();
        this.attackTurn = this.aiController.GetTurn();
        this.aiTurnType = this.aiController.GetAITurnType();
        // A pattern already in its current state is told its action is finished.
        if (this.aiController.IsCurrentState()) {
            this.aiController.OnFinishAction();
        }

        this.UpdateTurnLabel();
        this.StartAddAction();
    }

    public override void TurnUpdate()
    {
        if (battleMode == GameConfig.BattleMode.PvP) {

            // In PvP the countdown falls each turn even while bound, and it never goes below 0.
            if (0 < this.attackTurn) {
                this.attackTurn--;
            }
            base.TurnUpdate();
            this.UpdatePvPTurnLabel();
            return;
        }

        // Outside PvP a bound unit's countdown pauses; the bind turns are shown in the label
        // instead.
        if (!this.buff.isBind() && 0 < this.attackTurn) {
            this.attackTurn--;
        }
        base.TurnUpdate();
        ++this.currentTurn;
        this.UpdateTurnLabel();
    }

    public override void AIPreRefresh()
    {
        if (battleMode == GameConfig.BattleMode.PvP) {
            this.UpdatePvPTurnLabel();
            return;
        }

        // Only the sub-state and turn type are refreshed; the countdown is left as it is.
        this.aiController.UpdateSubState();
        this.aiTurnType = this.aiController.GetAITurnType();
        this.UpdateTurnLabel();
    }

    public override void AIRefresh()
    {
        if(battleMode == GameConfig.BattleMode.PvP){
            // In PvP a spent countdown restarts at the PvP unit count, so each unit acts once per
            // round.
            if (this.attackTurn == 0) {
                this.attackTurn = gm.unitPvPLength;
            }
            this.UpdatePvPTurnLabel();
            this.StartAddAction();
            return;
        }

        // At zero the unit has just acted: skill use is counted, the action is finished, and the
        // next state sets a new countdown.
        if (this.attackTurn == 0) {
            if (this.aiController.GetAction() == AIAction.Type.Skill) {
                this.aiController.IncrementSkillCount();
            }
            if (this.aiController.IsCurrentState()) {
                this.aiController.OnFinishAction();
            }
            this.aiController.UpdateState();
            this.attackTurn = this.aiController.GetTurn();
            this.aiTurnType = this.aiController.GetAITurnType();
        }
        else if (this.aiController.UpdateSubState()) {
            this.attackTurn = this.aiController.GetTurn();
            this.aiTurnType = this.aiController.GetAITurnType();
        }
        this.UpdateTurnLabel();
        this.StartAddAction();
    }

    public void WaveSetUp(WaveInfo waveInfo)
    {
        // Wave values are cast straight to enums; no range check is made here.
        this.bossId = waveInfo.bossId;
        this.bossParts = (BossBase.Parts)waveInfo.bossParts;
        this.defaultAI = (AIType.Type)waveInfo.aiType;
        this.rangeType = (AIRange.Type)waveInfo.rangeType;
    }

    private void UpdateTurnLabel()
    {
        // Shown count adds remaining bind turns; for example attackTurn 2 with 1 bind turn shows
        // 3.
        this.attackViewTurn = this.attackTurn + this.buff.GetBind();
        string tag;
        // Non-normal turn types put a name line above the number, warning what the coming action
        // is.
        switch (this.aiTurnType) {
            case AITurnType.Type.Normal:
                tag = string.Empty;
                break;
            case AITurnType.Type.Danger:
                tag = GameUtility.AIName1 + "\n";
                break;
            case AITurnType.Type.Heal:
                tag = GameUtility.AIName2 + "\n";
                break;
            case AITurnType.Type.Buff:
                tag = GameUtility.AIName3 + "\n";
                break;
            case AITurnType.Type.Debuff:
                tag = GameUtility.AIName4 + "\n";
                break;
            case AITurnType.Type.Escape:
                tag = GameUtility.AIName5 + "\n";
                break;
            case AITurnType.Type.Change:
                tag = GameUtility.AIName6 + "\n";
                break;
            case AITurnType.Type.Ressurect:
                tag = GameUtility.AIName7 + "\n";
                break;
            case AITurnType.Type.Summon:
                tag = GameUtility.AIName8 + "\n";
                break;
            case AITurnType.Type.Divide:
                tag = GameUtility.AIName9 + "\n";
                break;
            default:
                tag = string.Empty;
                break;
        }
        // The new text goes to turnAddLabel; turnLabel keeps the old text until the animation
        // hands it over.
        this.turnAddLabel.text = tag + this.attackViewTurn.ToString();

        this.CheckLabel();
    }

    private void UpdatePvPTurnLabel()
    {
        this.attackViewTurn = this.attackTurn;
        this.turnAddLabel.text = this.attackViewTurn.ToString();
        this.CheckLabel();
    }

    private void CheckLabel()
    {
        // Only a changed text starts an animation; it then waits for StartAddAction.
        if (this.turnLabel.text != this.turnAddLabel.text) {
            this.turnLabel.color = Color.white;
            // The new label starts invisible, and BattleUpdate fades it in.
            this.turnAddLabel.color = GameUtility.cClearWhite;
            this.turnAddT = 1.0f;
            this.turnAddStart = false;
        }
    }

    public void Change(CharacterEnemy parent)
    {
        // The replacement takes over the parent's place, HP, wave slot, boss data, drops and buff.
        this.isMounted = parent.isMounted;
        this.hp = parent.hp;
        this.wIndex = parent.wIndex;
        this.enemyType = parent.enemyType;
        // Zero radii ask for no offset from the parent's position.
        this.mapPosition = this.GetRandomMapPosition(parent.mapPosition, 0.0f, 0.0f);
        this.enterPosition = parent.enterPosition;
        this.dir = parent.dir;
        this.bossId = parent.bossId;
        this.bossParts = parent.bossParts;
        this.dropCoin = parent.dropCoin;
        this.isDropCard = parent.isDropCard;
        this.dropGemRarity = parent.dropGemRarity;
        this._buff = parent.buff;
        // Called last, after all parent fields have been read.
        parent.EscapeSet();
    }

    public void Ressurect()
    {
        // The flag is read back through IsResurrected; HP is restored to full.
        this.isResurrected = true;
        this.hp = this.maxHp;
    }

    public void Create(CharacterEnemy parent, float minRadius, float maxRadius)
    {
        this.wIndex = parent.wIndex;
        // Spawned units are plain units with no boss role and no coin, card or gem drops.
        this.enemyType = WaveInfo.Type.Unit;

        // 生成時の座標はランダムで出現する
        this.mapPosition = this.GetRandomMapPosition(parent.mapPosition, minRadius, maxRadius);
        this.enterPosition = parent.enterPosition;
        this.dir = parent.dir;
        this.bossId = 0;
        this.bossParts = BossBase.Parts.Invalid;
        this.dropCoin = 0;
        this.isDropCard = false;
        this.dropGemRarity = DropGem.Rarity.None;
    }

    public void Buff(int atkUpValue, int atkUpTurn, int protectValue, int protectTurn, int barrierValue, int barrierTurn)
    {
        // Each buff gets its own value and turn count from the AI pattern.
        this.buff.AddAtkUp(atkUpValue, atkUpTurn);
        this.buff.AddProtect(protectValue, protectTurn);
        this.buff.AddBarrier(barrierValue, barrierTurn);
    }

    private Vector2 GetRandomMapPosition(Vector2 mapPosition, float minRadius, float maxRadius)
    {
        GameManager gm = GameManager.instance;

        // Works in screen space: halfScreen is added here and removed again before returning.
        mapPosition += gm.halfScreen;

        int touchWidthQuarter = (int)(gm.touchArea.width / 4);
        int touchHeightQuarter = (int)(gm.touchArea.height / 4);

        // Integer division finds the quarter cell, clamped to 0..3; for example a 640 wide area
        // gives 160 wide cells, so x 500 falls in column 3.
        int px = Mathf.Clamp((int)mapPosition.x / touchWidthQuarter, 0, 3);
        int py = Mathf.Clamp((int)(mapPosition.y - gm.touchArea.y) / touchHeightQuarter, 0, 3);
        // A random angle inside the cell's span; the middle cells may point any way.
        float rad = areaRadian[px, py].x + gm.RandomRange(0.0f, areaRadian[px,py].y);
        float dist = gm.RandomRange(minRadius, maxRadius);
        float posX = Mathf.Cos(rad) * dist;
        // Sine is negated, so positive angles move the point toward smaller y.
        float posY = -Mathf.Sin(rad) * dist;

        return mapPosition - gm.halfScreen + new Vector2(posX, posY);
    }
}
