/*
 * Works out what one unit's action does to itself and its targets in battle: it reads a parsed
 * skill or script, rolls random values from the shared GameManager, and writes damage, buffs,
 * debuffs, push, heal, chakra, counters and absorption into each unit's computeResult and buff
 * state. DefaultSetting must run once before any calculation; then SetOwner and SetSkill or
 * SetScriptDetail prepare an instance, after which DamageComputes, ChainDamage or CounterCompute
 * fill in results and ComputeCommit applies them to the units that took part. The fields
 * buffTarget, targetBuff and targetPassive are rewritten for each unit in turn, and the Add
 * helpers and the protect and barrier steps read whichever target was set last. A share bind
 * amount collected across targets is turned into a bind on the owner at the end of each pass.
 */
using UnityEngine;
using GameBattle;
using System.Collections.Generic;

/// <summary>
/// プロパティは全部ゲッターにして値を変えれないように
/// </summary>
namespace BattleCompute
{
    public class CharacterUnitCompute
    {
        /// <summary>
        /// Shared by every instance; DamageCompute, DamageCalculate and the passive helpers read
        /// RandomValue through it, so DefaultSetting has to be called before any of them.
        /// </summary>
        private static GameManager gGm = null;
        public static void DefaultSetting()
        {
            gGm = GameManager.instance;
        }

        #region プロパティ
        /// <summary>
        /// Returns the first hit type other than Normal that ScriptCheck found across the script
        /// entries, or Normal when every entry is Normal.
        /// </summary>
        public BattleScript.ComHitType GetHitType()
        {
            return this.hitType;
        }

        /// <summary>
        /// True when the current script holds at least one entry of an attack or killer type listed
        /// in ScriptCheck; it is recomputed on every SetSkill or SetScriptDetail.
        /// </summary>
        public bool isChainBase()
        {
            return this.chain;
        }
        #endregion

        #region private
        /// <summary>
        /// The acting unit; DamageComputes, CounterCompute and ComputeCommit do nothing while it is
        /// null, so SetOwner has to run first.
        /// </summary>
        private CharacterUnit owner;
        /// <summary>
        /// buffTarget, targetBuff and targetPassive describe the unit currently being processed and
        /// are overwritten per target by DamageCompute, DamageCalculate and ChainDamage; the Add
        /// helpers, CalculateProtect and BarrierProtect read them instead of taking the target as a
        /// parameter.
        /// </summary>
        private CharacterUnit buffTarget;

        private Skill skill;
        private BattleScript.Param detail;
        /// <summary>
        /// Default duration for buffs and debuffs whose script entry leaves the turn parameter
        /// unchecked; only SetSkill assigns it, so SetScriptDetail keeps the earlier value.
        /// </summary>
        private int ownerTurn;//タイムゲージブレイク用
        private CharacterBase.UseAttackType atkType;

        private bool chain;         //連鎖技したか
        private bool share;         // 一斉射撃技したか
        private BattleScript.ComHitType hitType = BattleScript.ComHitType.Normal;
        /// <summary>
        /// Turn count returned by AddBind for a ShareBind entry; zero means no share bind landed.
        /// Each ShareBind result overwrites it, so ShareBindSet sees the value from the last entry
        /// processed in the pass.
        /// </summary>
        private int shareBind; // 一斉射撃
        /// <summary>
        /// Damage multiplier used by CounterCompute; CounterCheck writes it into the hit target's
        /// instance through attackInfo.compute, ready for when that target's CounterCompute runs.
        /// </summary>
        private float counterRate;   //カウンターダメージ

		/// <summary>
		/// Cached from the owner in SetOwner and used for attack up and down rates, critical rise,
		/// sensors and the owner's passive scripts.
		/// </summary>
		private BuffStatus ownerBuff;
		private BuffStatus targetBuff;
        private BattleScript.PassiveStatus ownerPassive;
		private BattleScript.PassiveStatus targetPassive;
        #endregion

        #region 攻撃スクリプト計算
        /// <summary>
        /// Caches the owner's buff and passive objects; atkType later picks the push rule in
        /// DamageCompute.
        /// </summary>
        public void SetOwner(CharacterUnit owner, CharacterBase.UseAttackType atkType) 
        {
            this.owner = owner;
            this.atkType = atkType;
            this.ownerBuff = owner.buff;
            this.ownerPassive = owner.passive;
        }
        /// <summary>
        /// Parses skill.script into detail and takes the default duration from skill.turn before
        /// rescanning flags; the skill also supplies the push distance and makes later reactive
        /// flags skill-based.
        /// </summary>
        public void SetSkill(Skill skill)
        {
            this.skill = skill;
            this.detail = new BattleScript.Param(skill.script);
            this.ownerTurn = skill.turn;
            ScriptCheck();
        }
        /// <summary>
        /// Replaces only the parsed script; skill and ownerTurn keep whatever an earlier SetSkill
        /// left, and that skill still drives push, the skill reactive flag and the Absorption
        /// passive check.
        /// </summary>
        public void SetScriptDetail(string source)
        {
            this.detail = new BattleScript.Param(source);
            ScriptCheck();
        }
        private void ScriptCheck()
        {
            // Clears chain, share and hitType before scanning, so flags from a previous script
            // never carry over.
            chain = false;
            share = false;
            this.hitType = BattleScript.ComHitType.Normal;
            // 攻撃
            foreach (var script in detail)
            {
                switch (script.type)
                {
                    case BattleScript.ScriptType.ProtectSensorAttack:
                    case BattleScript.ScriptType.AtkDownKiller:
                    case BattleScript.ScriptType.SlipKiller:
                    case BattleScript.ScriptType.HealBindKiller:
                    case BattleScript.ScriptType.BindKiller:
                    case BattleScript.ScriptType.SkillBindKiller:
                    case BattleScript.ScriptType.ChangeBindKiller:
                    case BattleScript.ScriptType.ChakraBindKiller:
                    case BattleScript.ScriptType.DebuffKiller:
                    case BattleScript.ScriptType.AtkDownAttack:
                    case BattleScript.ScriptType.SlipAttack:
                    case BattleScript.ScriptType.HealBindAttack:
                    case BattleScript.ScriptType.BindAttack:
                    case BattleScript.ScriptType.SkillBindAttack:
                    case BattleScript.ScriptType.ChangeBindAttack:
                    case BattleScript.ScriptType.ChakraBindAttack:
                    case BattleScript.ScriptType.Attack:
                    case BattleScript.ScriptType.AbsAttack:
                    case BattleScript.ScriptType.FixAttack:
                        // Any single entry of these types is enough to mark the action as
                        // chain-capable; entries of other types leave the flag as it is.
                        chain = true;
                        break;
                    case BattleScript.ScriptType.ShareBind:
                        // Marks that a ShareBind entry exists, which lets DamageComputes look for
                        // a unit to link with the owner.
                        share = true;
                        break;
                    default:
                        break;
                }
                // Only the first non-Normal hit type is kept: with entries Normal, X, Y in that
                // order the result is X.
                if (this.hitType == BattleScript.ComHitType.Normal)
                {
                    this.hitType = script.hitType;
                }
            }
        }
        // 対象ユニットの敵特技封印
        private void ShareBindReset()
        {
            // Zeroed at the start of each pass so a share bind from an earlier pass cannot bind
            // the owner again.
            this.shareBind = 0;
        }
        /// <summary>
        /// Binds the owner for the collected shareBind turns when AddBind accepts it, flags the
        /// owner's result as bound and debuffed, and, when a target is given, stores each unit's
        /// uniqueId on the other so the pair is linked. shareBind is cleared afterwards whether or
        /// not the bind took.
        /// </summary>
        private void ShareBindSet(CharacterUnit sharedIdTarget)
        {
            if (this.shareBind != 0 && this.owner.buff.AddBind(this.shareBind))
            {
                this.owner.computeResult.isBind = true;
                this.owner.computeResult.isDeBuff = true;
                if (sharedIdTarget)
                {
                    this.owner.buff.SetSharedId(sharedIdTarget.uniqueId);
                    sharedIdTarget.buff.SetSharedId(this.owner.uniqueId);
                }
            }
            ShareBindReset();
        }

        private IEnumerable<CharacterUnit> targets;
        /// <summary>
        /// Runs two passes over the script: entries whose current flag is set are applied to the
        /// owner, then the others to each unit, and the return value counts units whose damage
        /// result is a hit. Three units with two hit returns 2; without an owner nothing is
        /// computed and 0 is returned. The units stay in targets for push direction and
        /// ComputeCommit.
        /// </summary>
        public int DamageComputes(IEnumerable<CharacterUnit> units)
        {
            if (this.owner == null)
            {
                return 0;
            }
            ShareBindReset();
            this.targets = units;
            // The owner pass comes first, so self buffs and heals are in place before targets are
            // processed; a ShareBind entry marked current would roll against the owner itself.
            DamageCompute(this.owner, true);
            int dmgCnt = 0;
            CharacterUnit sharedIdTarget = null;
            foreach (var unit in this.targets)
            {
                DamageCompute(unit, false);
				DamageResult _dr = unit.computeResult.damage;
				// A null damage result, from a script with no attack entry or from attribute
				// absorption, counts as a miss.
				dmgCnt += _dr != null && _dr.isHit ? 1 : 0;

                // 飛ぶさくらなどのため
                if (this.share && this.shareBind != 0 && !sharedIdTarget)
                {
                    // Only the first unit seen while shareBind is nonzero is kept, so the owner is
                    // linked to a single unit even when several were bound.
                    sharedIdTarget = unit;
                }
            }
            // Runs after all units so the owner's bind depends on the final shareBind value.
            ShareBindSet(sharedIdTarget);
            return dmgCnt;
        }
        #endregion

        #region 連鎖
        /// <summary>
        /// Adds one chain hit from the owner to target, at most once per owner: a second call for
        /// the same pair returns false without computing. Damage starts from owner.chainRate, is
        /// adjusted by the owner's chain passives, passes protectBreak as false, and is stored in
        /// the target's chainDamage keyed by the owner, flagged as a combo when not null.
        /// </summary>
        public bool ChainDamage(CharacterUnit target)
        {
            if (target.computeResult.chainDamage.ContainsKey(this.owner))
            {
                return false;
			}
			this.buffTarget = target;
            this.targetBuff = target.buff;
            this.targetPassive = target.passive;
            // 飛ぶさくらなどのためのInitだが初回動作時はされてるからいるかな。わからん
            ShareBindReset();
            // A critical multiplier of 1 keeps the base critical chance unless ChainCritical
            // scales it, and absorption stays off unless ChainAbsorption adds to it.
            float dmgRate = owner.chainRate;
            float absRate = 0f;
            float criticalRate = 1f;
            bool noAttribute = false;
            AddChainPassiveStatus(target, ref dmgRate, ref absRate
                , ref criticalRate, ref noAttribute);
            DamageResult _dr = DamageCalculate(target, dmgRate, absRate
                , false, criticalRate, noAttribute);
            if (_dr != null)
            {
                _dr.isCombo = true;
            }
            // A null result from attribute absorption is still added, so the ContainsKey guard
            // above also blocks a repeat chain for that pair.
            target.computeResult.chainDamage.Add(this.owner, _dr);
            ShareBindSet(null);
            return true;
        }
        #endregion

        #region カウンター
        /// <summary>
        /// Deals counter damage to each unit with counterRate as the damage multiplier, no
        /// absorption rate, no protect break and the base critical chance; no script entries are
        /// applied, only the owner's attack passives inside DamageCalculate. Each unit's previous
        /// damage result is replaced.
        /// </summary>
        public void CounterCompute(IEnumerable<CharacterUnit> units)
        {
            if (this.owner == null)
            {
                return;
            }
            this.targets = units;
            ShareBindReset();
            foreach (var unit in this.targets)
            {
                unit.computeResult.attacker = this.owner;
                unit.computeResult.damage = DamageCalculate(unit, counterRate, 0f, false, 1f, false);

            }
            ShareBindSet(null);
        }
        #endregion

        #region コミット作業
        /// <summary>
        /// Commits the owner and every unit stored by the last DamageComputes or CounterCompute,
        /// returning only units whose own commit reported true; the owner's commit result is not
        /// collected. targets is cleared afterwards, and without an owner an empty array is
        /// returned.
        /// </summary>
        public CharacterUnit [] ComputeCommit()
        {
            var list = new List<CharacterUnit>();

            if (this.owner == null)
            {
                return list.ToArray();
            }

            this.owner.ComputeCommit();

            foreach(var unit in this.targets)
            {
                if (unit.ComputeCommit())
                {
                    list.Add(unit);
                }
            }

            this.targets = null;

            return list.ToArray();
        }
        #endregion

        #region メイン計算機

        /// <summary>
        /// Applies the script entries whose current flag equals current to one unit, then works out
        /// damage, push, heal, chakra, reactive flags and counters for it. Entries are read in
        /// order, so later attack entries overwrite earlier rates, and reset entries clear statuses
        /// before any killer entry after them checks the target's buffs.
        /// </summary>
        private void DamageCompute(CharacterUnit target, bool current)
        {
            ComputeResult crrResult = target.computeResult;
            crrResult.attacker = this.owner;
            this.buffTarget = target;
            this.targetBuff = target.buff;
            this.targetPassive = target.passive;

            float rand = gGm.RandomValue; // これ行動で使うので削らないで

            // Left null unless an attack entry sets them; when both are set the rate-based attack
            // wins over the fixed one. absRate adds up over every AbsAttack entry, e.g. two
            // entries of 0.1 give 0.2.
            float? atkForceRate = null;
            int? atkForceFix = null;
            bool ptSensor = false;
            float absRate = 0;
            int? heal = null;
            int? chakra = null;

            foreach (var script in detail)
            {
                if (script.current != current)
                {
                    continue;
                }

                // Pure buff or debuff entries start their parameters at index 0; the combined
                // attack variants keep their damage rate at index 0, so their debuff parameters
                // start at index 1.
                switch ( script.type )
                {
                    case BattleScript.ScriptType.Attack:
                        atkForceRate = script.Rate(0);
                        break;
                    case BattleScript.ScriptType.AbsAttack:
                        atkForceRate = script.Rate(0);
                        absRate += script.Rate(1);
                        break;
                    case BattleScript.ScriptType.FixAttack:
                        atkForceFix = script.Fix(0);
                        break;
                    case BattleScript.ScriptType.Heal:
                        heal = script.Fix(0);
                        break;
                    case BattleScript.ScriptType.ChakraHeal:
                        chakra = script.Fix(0);
                        break;
                    case BattleScript.ScriptType.AtkUp:
                        AddAtkUp(script, 0, crrResult);
                        break;
                    case BattleScript.ScriptType.Protect:
                        AddProtect(script, 0, crrResult);
                        break;
                    case BattleScript.ScriptType.Barrier:
                        AddBarrier(script, 0, crrResult);
                        break;
                    case BattleScript.ScriptType.AtkDown:
                        AddAtkDown(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.Slip:
                        AddSlip(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.HealBind:
                        AddHealBind(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.Bind:
                        AddBind(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.ShareBind:
                        // ShareBind rolls like Bind and keeps the returned turn count, zero when
                        // the bind did not land, for ShareBindSet.
                        this.shareBind = AddBind(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.SkillBind:
                        AddSkillBind(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.ChangeBind:
                        AddChangeBind(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.ChakraBind:
                        AddChakraBind(script, 0, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.AtkUpReset:
                        // Reset entries flag the result and call the reset on the target's buff at
                        // this point, before any damage is computed.
                        crrResult.isReset = true;
                        target.buff.AtkUpReset();
                        break;
                    case BattleScript.ScriptType.ProtectReset:
                        crrResult.isReset = true;
                        target.buff.ProtectReset();
                        break;
                    case BattleScript.ScriptType.BarrierReset:
                        crrResult.isReset = true;
                        target.buff.BarrierReset();
                        break;
                    case BattleScript.ScriptType.AllUpReset:
                        crrResult.isReset = true;
                        target.buff.BuffReset();
                        break;
                    case BattleScript.ScriptType.AtkDownReset:
                        crrResult.isReset = true;
                        target.buff.AtkDownReset();
                        break;
                    case BattleScript.ScriptType.SlipReset:
                        crrResult.isReset = true;
                        target.buff.SlipReset();
                        break;
                    case BattleScript.ScriptType.HealBindReset:
                        crrResult.isReset = true;
                        target.buff.HealBindReset();
                        break;
                    case BattleScript.ScriptType.BindReset:
                        crrResult.isReset = true;
                        target.buff.BindReset();
                        break;
                    case BattleScript.ScriptType.SkillBindReset:
                        crrResult.isReset = true;
                        target.buff.SkillBindReset();
                        break;
                    case BattleScript.ScriptType.ChangeBindReset:
                        crrResult.isReset = true;
                        target.buff.ChangeBindReset();
                        break;
                    case BattleScript.ScriptType.ChakraBindReset:
                        crrResult.isReset = true;
                        target.buff.ChakraBindReset();
                        break;
                    case BattleScript.ScriptType.AllDownReset:
                        crrResult.isReset = true;
                        target.buff.DebuffReset();
                        break;
                    case BattleScript.ScriptType.AtkDownAttack:
                        atkForceRate = script.Rate(0);
                        AddAtkDown(script, 1, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.SlipAttack:
                        atkForceRate = script.Rate(0);
                        AddSlip(script, 1, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.HealBindAttack:
                        atkForceRate = script.Rate(0);
                        AddHealBind(script, 1, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.BindAttack:
                        atkForceRate = script.Rate(0);
                        AddBind(script, 1, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.SkillBindAttack:
                        atkForceRate = script.Rate(0);
                        AddSkillBind(script, 1, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.ChangeBindAttack:
                        atkForceRate = script.Rate(0);
                        AddChangeBind(script, 1, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.ChakraBindAttack:
                        atkForceRate = script.Rate(0);
                        AddChakraBind(script, 1, crrResult, rand, true);
                        break;
                    case BattleScript.ScriptType.ProtectSensorAttack:
                        atkForceRate = script.Rate(0);
                        // ptSensor is passed later as protectBreak, so this hit skips the target's
                        // Protect.
                        ptSensor = true;
                        break;
                    case BattleScript.ScriptType.AtkDownKiller:
                        // Killer entries use Rate(1) when the target already has the status and
                        // Rate(0) otherwise: with Rate(0) 1.0 and Rate(1) 2.0 against a target
                        // under attack down, the rate is 2.0.
                        atkForceRate = target.buff.isAtkDown() ? script.Rate(1) : script.Rate(0);
                        break;
                    case BattleScript.ScriptType.SlipKiller:
                        atkForceRate = target.buff.isSlip() ? script.Rate(1) : script.Rate(0);
                        break;
                    case BattleScript.ScriptType.HealBindKiller:
                        atkForceRate = target.buff.isHealBind() ? script.Rate(1) : script.Rate(0);
                        break;
                    case BattleScript.ScriptType.BindKiller:
                        atkForceRate = target.buff.isBind() ? script.Rate(1) : script.Rate(0);
                        break;
                    case BattleScript.ScriptType.SkillBindKiller:
                        atkForceRate = target.buff.isSkillBind() ? script.Rate(1) : script.Rate(0);
                        break;
                    case BattleScript.ScriptType.ChangeBindKiller:
                        atkForceRate = target.buff.isChangeBind() ? script.Rate(1) : script.Rate(0);
                        break;
                    case BattleScript.ScriptType.ChakraBindKiller:
                        atkForceRate = target.buff.isChakraBind() ? script.Rate(1) : script.Rate(0);
						break;
					case BattleScript.ScriptType.DebuffKiller:
						atkForceRate = target.buff.isDebuff() ? script.Rate(1) : script.Rate(0);
                        break;
                    default:
                        break;
                }
            }

            // ダメージ
            if (atkForceRate != null)
			{
                // Rate-based damage with a critical multiplier of 1 and attributes on, though the
                // owner's passives may still turn attributes off.
                crrResult.damage = DamageCalculate(target, (float)atkForceRate, absRate, ptSensor, 1, false);
			}
			else if (atkForceFix != null)
			{
                // Fixed damage runs only when no entry set a rate.
                crrResult.damage = FixDamageCalculate(target, (int)atkForceFix, ptSensor);
			}

			// タゲ変え
			if (crrResult.damage != null && crrResult.damage.calculate && 0 < crrResult.damage.mainE)
			{
				// Push is considered only for a result still marked calculate whose main damage is
				// above zero after protect and barrier.
				float push;
				bool rApp = false;
				float verticallyRot = 0;
				// Attack and any type other than Skill or Secret use a push of 0, so they never
				// set isPush; skills and secrets take push from the skill, or 0 without one.
				switch (atkType)
				{
					case CharacterBase.UseAttackType.Attack:
					default:
						push = 0;
						verticallyRot = 0;
						if (0 < push)
                        {
                            float ownX = owner.mapPosition.x;
                            float tgtrX = target.mapPosition.x;

                            rApp = ownX == tgtrX ? ownX < 0 : 0 < tgtrX - ownX;
                        }
						break;
					case CharacterBase.UseAttackType.Skill:
					case CharacterBase.UseAttackType.Secret:
						push = skill != null ? skill.push : 0;
						verticallyRot = 0;
						if (0 < push)
						{
							float ownX = owner.mapPosition.x;
							// Direction for skills is measured against the average position of all
							// stored targets, not this target, so every unit in one action is
							// pushed the same way.
							float targetX = GameUtility.GetAveragePoint(this.targets).x;

							// rApp is true for a rightward push when the average lies right of the
							// owner; on equal x it goes right only when the owner stands left of
							// 0. Owner at 2 with average 5 gives right; owner at 3 with average 3
							// gives left.
							rApp = ownX == targetX ? ownX < 0 : 0 < targetX - ownX;
						}
						break;
				}
				if (0 < push)
				{
					crrResult.isPush = true;
					// verticallyRot is 0 on both branches, so the vector stays horizontal with
					// length push.
					target.push = GameUtility.VectorRotate(push * (rApp ? Vector2.right : Vector2.left), -verticallyRot);
				}
			}

            // 確定回復
            if (heal != null)
            {
                // Heal and chakra add to what the result already holds, so amounts from absorption
                // or chain passives written earlier are kept.
                crrResult.heal += this.HealCalculate(target, (int)heal);
            }
            // 確定チャクラ
            if (chakra != null)
            {
                crrResult.chakra += this.ChakraCulculate(target, (int)chakra);
            }

            // 反応種別計算(ジェムの有利不利、ジェムの技を受けた時反応する奴ら
            this.ReactiveTypeCalculate(target, !(skill == null));

            // カウンターチェック
            // ここでrandの値が変わってしまうから新たに取得
            rand = gGm.RandomValue;
            // Runs even for the owner pass and for a null damage result; with no damage neither
            // the counter nor the dodge branch acts. The push block above has already run, so a
            // dodge here does not undo isPush.
            CounterCheck(crrResult.damage, target, rand);
        }

        /// <summary>
        /// Share of the base damage dealt through the owner's second attribute, 30 percent.
        /// </summary>
        private const float SUB_ATTR = 0.3f;

        /// <summary>
        /// ダメージ計算
        /// </summary>
        private DamageResult DamageCalculate(CharacterUnit target, float dmgRate, float absRate
            , bool protectBreak, float criticalRate, bool noAttribute)
		{
            // Builds one damage result: owner passives adjust the rates, a critical roll is made,
            // main and sub attribute damage are computed after defence, then attribute counter,
            // attribute absorption, Protect, Barrier and owner absorption apply in that order.
            // Returns null when the target absorbs the owner's main attribute.
            this.buffTarget = target;
            this.targetBuff = target.buff;
            this.targetPassive = target.passive;

            DamageResult _result = new DamageResult();
            // Runs before the critical roll, so killer passives, Absorption and NoAttrAttack
            // affect this hit, and their debuff rolls draw a random value first.
            AddPassiveStatus(target, ref dmgRate, ref absRate, ref noAttribute);
            criticalRate *= ownerPassive.criticalRise;
            // Base critical chance is 0.03125, one in 32, scaled by criticalRate; a criticalRise
            // of 2 gives 0.0625. The roll is drawn even when the isAttacker check below then
            // cancels it.
            bool crt = gGm.RandomValue < (0.03125f * criticalRate);
            if (this.owner.isAttacker)
            {
                crt = false;
            }
            float atkRate = crt ? GameUtility.CriticalUp : 1f;

            // A null conflict means no damage is computed for that attribute: mainS and mainE keep
            // their defaults, while subS and subE stay null, which the later steps test for.
            float? attr = GameUtility.AttributeConflict(owner.attribute, target.attribute);
            float? attr2 = GameUtility.AttributeConflict(owner.attribute2, target.attribute);
			float atkUp = BuffStatus.gGetAtkUpRate(ownerBuff.GetAtkUpIdx());
			float atkDn = BuffStatus.gGetAtkDownRate(ownerBuff.GetAtkDownIdx());
			// Defence after its rate, truncated to an int and subtracted from every damage figure.
			int def = (int)(target.def * target.defRate);



			// Base damage before attribute: power 100 with atkRise 20, atkRate 1, dmgRate 1.5,
			// atkUp 1.2 and every other factor 1 gives 216.
			float dmg = (owner.power + ownerPassive.atkRise) * owner.atkRate * dmgRate * atkUp * atkDn * atkRate * this.targetPassive.relief;

			if (attr != null)
			{
                if (noAttribute)
                {
                    attr = 1f;
                }
				float atr = (float)attr;
				// attrRelief and the ability arrays are indexed by attribute minus 1, so
				// attributes start at 1.
				float rel = this.targetPassive.attrRelief[owner.attribute - 1];
				// mainS leaves out the attribute multiplier and mainE includes it: with dmg 216,
				// relief 1, multiplier 1.5 and def 50, mainS is 166 and mainE is 274. The attr
				// flag is set only for a multiplier below or above 1, so a forced neutral
				// attribute sets none.
				_result.mainS = Mathf.Max(0, Mathf.CeilToInt(dmg * rel) - def);
				_result.mainE = Mathf.Max(0, Mathf.CeilToInt(dmg * rel * atr) - def);
				if (atr < 1f) _result.attr = -1;
				else if (1f < atr) _result.attr = 1;
			}

			if (attr2 != null)
			{
                if (noAttribute)
                {
                    attr2 = 1f;
                }
				float rel = this.targetPassive.attrRelief[owner.attribute2 - 1];
				// The second attribute deals 30 percent of the base: 216 times 0.3 is 64.8,
				// rounded up to 65, minus def 50 leaves 15.
				_result.subS = Mathf.Max(0, Mathf.CeilToInt(dmg * ((float)SUB_ATTR) * rel) - def);
				_result.subE = Mathf.Max(0, Mathf.CeilToInt(dmg * ((float)SUB_ATTR) * rel * (float)attr2) - def);
			}
            _result.critical = crt;

            float rate;
            if (attr != null)
            {
                // When the target counters the owner's main attribute, floor(mainE times rate) is
                // recorded as counter damage to the owner from this target, taken before main
                // damage is zeroed.
                rate = target.ability.attrCounter[owner.attribute - 1];
                if (0 < rate)
                {
                    owner.computeResult.counterDmg.Add(target, Mathf.FloorToInt(_result.mainE * rate));
                    _result.mainS = 0;
                    _result.mainE = 0;
                }
            }
            if (attr2 != null)
            {
                rate = target.ability.attrCounter[owner.attribute2 - 1];
                if (0 < rate)
                {
                    // The second attribute counter adds to any counter already recorded for this
                    // target, and subS and subE are left as computed. subE is not null here
                    // because attr2 was not null above.
                    int cntrDmg = Mathf.FloorToInt(_result.subE.Value * rate);
                    if (owner.computeResult.counterDmg.ContainsKey(target))
                    {
                        owner.computeResult.counterDmg[target] += cntrDmg;
                    }
                    else
                    {
                        owner.computeResult.counterDmg.Add(target, cntrDmg);
                    }
                }
            }
            // Absorption checks only the owner's main attribute: the target records ceil((mainE
            // plus subE) times rate) as absorbed from the owner, e.g. 274 plus 15 at 0.5 gives
            // 145, and null is returned, so Protect, Barrier and absorption healing are skipped.
            rate = target.ability.attrAbs[owner.attribute - 1];
            if (0 < rate)
            {
                int val = _result.mainE;
                if (_result.subE != null)
                {
                    val += _result.subE.Value;
                }
                target.computeResult.absDmg.Add(owner, Mathf.CeilToInt(val * rate));
                return null;
            }

            // プロテクト
            CalculateProtect(_result, protectBreak);

            // バリア
            BarrierProtect(_result);

            // The owner heals from what is left after Protect and Barrier, so blocked damage heals
            // nothing: mainE 100 and subE 20 at rate 0.25 heals 30.
            if (0f < absRate)
            {
                int val = _result.mainE;
                if (_result.subE != null)
                {
                    val += _result.subE.Value;
                }
                owner.computeResult.heal += Mathf.CeilToInt(val * absRate);
            }

            // 反応種別計算(ジェムの有利不利、ジェムの技を受けた時反応する奴ら
            this.ReactiveTypeCalculate(target, !(skill == null));

			return _result;
		}

        /// <summary>
        /// Fixed damage scaled only by the owner's passive dmgRate, e.g. 500 with a killer
        /// multiplier of 1.5 gives 750; attribute, defence, critical, counters and attribute
        /// absorption are not applied and subE stays null. It relies on targetBuff and
        /// targetPassive already pointing at target, as DamageCompute sets them just before.
        /// </summary>
        private DamageResult FixDamageCalculate(CharacterUnit target, int fix, bool protectBreak)
		{
            DamageResult _result = new DamageResult();
            float dmgRate = 1;
            float absRate = 0;
            bool noAttribute = false;
            AddPassiveStatus(target, ref dmgRate, ref absRate, ref noAttribute);


            // mainS and mainE are equal because there is no attribute multiplier here, so
            // NoAttrAttack passives have no effect on this result.
            _result.mainS = _result.mainE = Mathf.Max(0, Mathf.CeilToInt(fix * dmgRate));
			_result.critical = false;

            // プロテクト
            CalculateProtect(_result, protectBreak);

            // バリア
            BarrierProtect(_result);

			// Same absorption healing rule as DamageCalculate, applied after Protect and Barrier.
			if (0f < absRate)
			{
				int val = _result.mainE;
				if (_result.subE != null)
				{
					val += _result.subE.Value;
				}
				owner.computeResult.heal += Mathf.CeilToInt(val * absRate);
			}
			return _result;
		}

        /// <summary>
        /// When the target holds Protect and this hit does not break it, ExecProtect is called even
        /// if the owner's protectSensor lets the damage through. Without the sensor, mainE and any
        /// subE become 0 while mainS and subS stay as computed.
        /// </summary>
        private void CalculateProtect(DamageResult result, bool protectBreak)
        {
            // プロテクト
            if (this.targetBuff.isProtect() && !protectBreak)
            {
                this.targetBuff.ExecProtect();
                if (!this.ownerPassive.protectSensor)
                {
                    result.mainE = 0;
                    if (result.subE != null)
                    {
                        result.subE = 0;
                    }
                    result.isProtect = true;
                }
            }
        }

        /// <summary>
        /// barrierPass skips the barrier entirely and barrierBreak calls BarrierReset before the
        /// check. Otherwise the barrier soaks main damage first, then sub damage if it remains,
        /// each figure reduced by the value read before ExecBarrier: barrier 100 against mainE 70
        /// leaves mainE 0, and subE uses whatever GetBarrier reports afterwards. A hit whose mainE
        /// is already 0, such as one stopped by Protect, leaves the barrier untouched.
        /// </summary>
        private void BarrierProtect(DamageResult result)
        {
            if (owner.ability.barrierPass) return;
            if (owner.ability.barrierBreak)
            {
                targetBuff.BarrierReset();
            }
            if (this.targetBuff.isBarrier() && result.mainE != 0)
            {
                int bEffe = targetBuff.GetBarrier();
                targetBuff.ExecBarrier(result.mainE);
                result.mainE = Mathf.Max(result.mainE - bEffe, 0);

                if (this.targetBuff.isBarrier() && result.subE != null)
                {
                    bEffe = targetBuff.GetBarrier();
                    targetBuff.ExecBarrier((int)result.subE);
                    result.subE = Mathf.Max((int)result.subE - bEffe, 0);
                }
                result.isBarrier = true;
            }


        }

        /// <summary>
        /// Heal and chakra amounts are returned unchanged; target is not used.
        /// </summary>
        private int HealCalculate(CharacterUnit target, int heal)
        {
            return heal;
        }

        private int ChakraCulculate(CharacterUnit target, int chakra)
        {
            return chakra;
        }

        /// <summary>
        /// Builds a flag with bit (attribute minus 1) and bit (attribute2 minus 1), shifted up by
        /// skillStartIndex for skills: attributes 1 and 3 give 0b101, i.e. 5, for a normal attack.
        /// Hitting the owner itself adds nothing.
        /// </summary>
        private void ReactiveTypeCalculate(CharacterUnit target, bool isSkill)
        {
            if (this.owner == target)
            {
                return;
            }
            target.AddReactiveType((AIPattern.AIReactiveType.Flag)((
                (1 << (this.owner.attribute - 1))
                | (1 << (this.owner.attribute2 - 1))) 
                << (isSkill ? AIPattern.Params.skillStartIndex : 0)));
        }

        /// <summary>
        /// A target under Bind neither counters nor dodges. The owner's attackCounter entry for
        /// this target triggers a counter when rnd is below its chance minus attackCounterSensor,
        /// e.g. 0.3 minus 0.1 gives 20 percent, and then skips the dodge check; otherwise the same
        /// rnd is tested against the target's scapeGoat minus scapeGoatSensor, and a dodge sets
        /// calculate false on the damage.
        /// </summary>
        private void CounterCheck(DamageResult damage, CharacterUnit target, float rnd)
        {
            if (target.buff.isBind())
            {
                return;
            }
            
            BattleScript.PassiveStatus enemyPassive = target.passive;
            ComputeResult result = target.computeResult;

            // サンクარカータイプ
            if (this.ownerPassive.attackCounter.ContainsKey(target))
            {
                BattleScript.PassiveStatus.CounterParam cp = this.ownerPassive.attackCounter[target];
                if (damage != null)
                {
                    // ここの条件式の後ろの部分はセンサー
                    if (rnd < cp.rnd - this.ownerPassive.attackCounterSensor)
                    {
                        result.counterList.Add(this.owner); //カウンターA(メロン)
                        target.attackInfo.compute.counterRate = cp.rate; //カウンターB(球磨川)
                        return;
                    }
                }
            }
            // 敵側が回避パッシブ
            if (damage != null && rnd < (enemyPassive.scapeGoat - this.ownerPassive.scapeGoatSensor))
            {
                damage.calculate = false;
            }
        }
        #endregion

        #region キャラパッシブ
        /// <summary>
        /// Applies the owner's attack passives on every damage calculation, including chain,
        /// counter and fixed damage: debuffs roll against one shared rnd without flagging
        /// isDeBuffAtk, killers multiply dmgRate, NoAttrAttack sets noAttribute, and Absorption
        /// adds to absRate only when no skill is set.
        /// </summary>
        private void AddPassiveStatus(CharacterUnit target, ref float dmgRate, ref float absRate, ref bool noAttribute) 
        {
            ComputeResult result = target.computeResult;
            float rnd = gGm.RandomValue;// こっから下は使ってないrndで！！

            foreach (var script in this.ownerPassive.atkBuffs) 
            {
                switch (script.type)
                {
                    case BattleScript.ScriptType.AtkDown:
                        AddAtkDown(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.Slip:
                        AddSlip(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.HealBind:
                        AddHealBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.Bind:
                        AddBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.SkillBind:
                        AddSkillBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChangeBind:
                        AddChangeBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChakraBind:
                        AddChakraBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.NoAttrAttack:
                        noAttribute = true;
                        break;
                    case BattleScript.ScriptType.AtkDownKiller:
                        if (target.buff.isAtkDown())
                        {
                            // Killer passives act only when the target has the status; with
                            // Check(1) the larger of the two rates is used, otherwise Rate(0). A
                            // slipped target with rates 1.2 and 1.5 multiplies by 1.5, and several
                            // matching killers multiply together.
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.SlipKiller:
                        if (target.buff.isSlip())
                        {
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.HealBindKiller:
                        if (target.buff.isHealBind())
                        {
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.BindKiller:
                        if (target.buff.isBind())
                        {
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.SkillBindKiller:
                        if (target.buff.isSkillBind())
                        {
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.ChangeBindKiller:
                        if (target.buff.isChangeBind())
                        {
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.ChakraBindKiller:
                        if (target.buff.isChakraBind())
                        {
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.DebuffKiller:
                        if (target.buff.isDebuff())
                        {
                            dmgRate *= script.Check(1) ? Mathf.Max(script.NoCheckRate(0)
                                , script.NoCheckRate(1)) : script.Rate(0);
                        }
                        break;
                    case BattleScript.ScriptType.Absorption:
                        if (this.skill == null) absRate += script.Rate(0);
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Applies the owner's chain passives before a chain hit: rate and critical multipliers
        /// scale the hit, heal and chakra add fixed amounts to the owner's result on every chain
        /// call, absorption adds to absRate, and chain debuffs roll against one fresh random value.
        /// </summary>
        private void AddChainPassiveStatus(CharacterUnit target, ref float dmgRate, ref float absRate
            , ref float criticalRate, ref bool noAttribute) 
        {
            ComputeResult result = target.computeResult;
            float rnd = gGm.RandomValue;

            foreach (var script in this.ownerPassive.chainBuffs) 
            {
                switch (script.type)
                {
                    case BattleScript.ScriptType.ChainAtkUp:
                        dmgRate *= script.Rate(0);
                        break;
                    case BattleScript.ScriptType.ChainCritical:
                        criticalRate *= script.Rate(0);
                        break;
                    case BattleScript.ScriptType.ChainHeal:
                        owner.computeResult.heal += script.Fix(0);
                        break;
                    case BattleScript.ScriptType.ChainChakraHeal:
                        owner.computeResult.chakra += script.Fix(0);
                        break;
                    case BattleScript.ScriptType.ChainAbsorption:
                        absRate += script.Rate(0);
                        break;
                    case BattleScript.ScriptType.ChainNoAttrAttack:
                        noAttribute = true;
                        break;
                    case BattleScript.ScriptType.ChainAtkDown:
                        AddAtkDown(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChainSlip:
                        AddSlip(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChainHealBind:
                        AddHealBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChainBind:
                        AddBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChainSkillBind:
                        AddSkillBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChainChangeBind:
                        AddChangeBind(script, 0, result, rnd, false);
                        break;
                    case BattleScript.ScriptType.ChainChakraBind:
                        AddChakraBind(script, 0, result, rnd, false);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 各パッシブ判定
        /// <summary>
        /// Buff entries use Fix(sIdx) as the amount and Fix(sIdx+1) as the duration when that
        /// parameter is checked, else ownerTurn. isBuff is set even when AddAtkUp reports false,
        /// and |= keeps isAtkUp true once any entry succeeds.
        /// </summary>
        private void AddAtkUp(BattleScript.DetailScript ds, int sIdx, ComputeResult result)
        {
            result.isBuff = true;
            result.isAtkUp |= targetBuff.AddAtkUp(ds.Fix(sIdx)
                , ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn);
        }

        private void AddProtect(BattleScript.DetailScript ds, int sIdx, ComputeResult result)
        {
            result.isBuff = true;
            result.isProtect |= targetBuff.AddProtect(ds.Fix(sIdx)
                , ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn);
        }

        private void AddBarrier(BattleScript.DetailScript ds, int sIdx, ComputeResult result)
        {
            result.isBuff = true;
            result.isBarrier |= targetBuff.AddBarrier(ds.Fix(sIdx)
                , ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn);
        }

        /// <summary>
        /// Returned by the debuff helpers when nothing was applied; DamageCompute stores it as the
        /// share bind amount, where 0 means no bind.
        /// </summary>
        private const int Def_Int = 0;
        /// <summary>
        /// Parameters are chance at sIdx, amount at sIdx+1 and duration at sIdx+2; an unchecked
        /// amount skips the debuff. The returned value is the duration applied, or 0.
        /// </summary>
        private int AddAtkDown(BattleScript.DetailScript ds, int sIdx, ComputeResult result, float rnd, bool atkBuff)
        {
            if (atkBuff)
            {
                // isDeBuffAtk marks a script-driven debuff attempt and is set before any roll,
                // even when the roll then fails.
                result.isDeBuffAtk = true;
            }
            if (!ds.Check(sIdx + 1)) return Def_Int;
            // 状態異常耐性(50% ±0%)−成功機能耐性±{ポイント効果}
            if (ds.NoCheckRate(sIdx) - targetPassive.resAtkDown + owner.ability.atkDownUp <= rnd) return Def_Int;
            // Protect blocks the debuff unless the owner has protectSensor; the target is recorded
            // once in buffProtect, and Protect is only checked here, not executed.
            if (this.targetBuff.isProtect() && !this.ownerPassive.protectSensor)
            {
                if (!result.buffProtect.Contains(this.buffTarget))
                {
                    result.buffProtect.Add(this.buffTarget);
                }
                return Def_Int;
            }
            result.isDeBuff = true;
            int _turn = ds.Check(sIdx + 2) ? ds.NoCheckFix(sIdx + 2) : ownerTurn;
            result.isAtkDown |= this.targetBuff.AddAtkDown(ds.Fix(sIdx + 1), _turn);
            return _turn;
        }

        /// <summary>
        /// Same parameter layout and checks as AddAtkDown, using slip resistance and the owner's
        /// slip bonus.
        /// </summary>
        private int AddSlip(BattleScript.DetailScript ds, int sIdx, ComputeResult result, float rnd, bool atkBuff)
        {
            if (atkBuff)
            {
                result.isDeBuffAtk = true;
            }
            if (!ds.Check(sIdx + 1)) return Def_Int;
            if (ds.NoCheckRate(sIdx) - targetPassive.resSlip + owner.ability.slipUp <= rnd) return Def_Int;
            if (this.targetBuff.isProtect() && !this.ownerPassive.protectSensor)
            {
                if (!result.buffProtect.Contains(this.buffTarget))
                {
                    result.buffProtect.Add(this.buffTarget);
                }
                return Def_Int;
            }
            result.isDeBuff = true;
            int _turn = ds.Check(sIdx + 2) ? ds.NoCheckFix(sIdx + 2) : ownerTurn;
            result.isSlip |= this.targetBuff.AddSlip(ds.Fix(sIdx + 1), _turn);
            return _turn;
        }

        /// <summary>
        /// Bind-style entries have no amount: chance at sIdx, which must be checked, and duration
        /// at sIdx+1.
        /// </summary>
        private int AddHealBind(BattleScript.DetailScript ds, int sIdx, ComputeResult result, float rnd, bool atkBuff)
        {
            if (atkBuff)
            {
                result.isDeBuffAtk = true;
            }
            if (!ds.Check(sIdx)) return Def_Int;
            if (ds.NoCheckRate(sIdx) - targetPassive.resHealBind + owner.ability.healBindUp <= rnd) return Def_Int;
            if (this.targetBuff.isProtect() && !this.ownerPassive.protectSensor)
            {
                if (!result.buffProtect.Contains(this.buffTarget))
                {
                    result.buffProtect.Add(this.buffTarget);
                }
                return Def_Int;
            }
            result.isDeBuff = true;
            int _turn = ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn;
            result.isHealBind |= this.targetBuff.AddHealBind(_turn);
            return _turn;
        }

        /// <summary>
        /// A target that is already bound still gets isDeBuff but no new bind, and 0 is returned,
        /// so a ShareBind against it never binds the owner.
        /// </summary>
        private int AddBind(BattleScript.DetailScript ds, int sIdx, ComputeResult result, float rnd, bool atkBuff)
        {
            if (atkBuff)
            {
                result.isDeBuffAtk = true;
            }
            if (!ds.Check(sIdx)) return Def_Int;
            if (ds.NoCheckRate(sIdx) - targetPassive.resBind + owner.ability.bindUp <= rnd) return Def_Int;
            if (this.targetBuff.isProtect() && !this.ownerPassive.protectSensor)
            {
                if (!result.buffProtect.Contains(this.buffTarget))
                {
                    result.buffProtect.Add(this.buffTarget);
                }
                return Def_Int;
            }
            result.isDeBuff = true;
            if (this.targetBuff.isBind()) return Def_Int;
            int _turn = ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn;
            result.isBind |= this.targetBuff.AddBind(_turn);
            return _turn;
        }

        /// <summary>
        /// Same layout as AddHealBind, rolling against skill bind resistance plus the owner's skill
        /// bind bonus.
        /// </summary>
        private int AddSkillBind(BattleScript.DetailScript ds, int sIdx, ComputeResult result, float rnd, bool atkBuff)
        {
            if (atkBuff)
            {
                result.isDeBuffAtk = true;
            }
            if (!ds.Check(sIdx)) return Def_Int;
            if (ds.NoCheckRate(sIdx) - targetPassive.resSkillBind + owner.ability.skillBindUp <= rnd) return Def_Int;
            if (this.targetBuff.isProtect() && !this.ownerPassive.protectSensor)
            {
                if (!result.buffProtect.Contains(this.buffTarget))
                {
                    result.buffProtect.Add(this.buffTarget);
                }
                return Def_Int;
            }
            result.isDeBuff = true;
            int _turn = ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn;
			result.isSkillbind |= targetBuff.AddSkillBind(_turn);
            return _turn;
        }

        /// <summary>
        /// Change and chakra binds subtract only the target's resistance; no owner ability bonus is
        /// added to the chance.
        /// </summary>
        private int AddChangeBind(BattleScript.DetailScript ds, int sIdx, ComputeResult result, float rnd, bool atkBuff)
        {
            if (atkBuff)
            {
                result.isDeBuffAtk = true;
            }
            if (!ds.Check(sIdx)) return Def_Int;
            if (ds.NoCheckRate(sIdx) - targetPassive.resChangeBind <= rnd) return Def_Int;
            if (this.targetBuff.isProtect() && !this.ownerPassive.protectSensor)
            {
                if (!result.buffProtect.Contains(this.buffTarget))
                {
                    result.buffProtect.Add(this.buffTarget);
                }
                return Def_Int;
            }
            result.isDeBuff = true;
            int _turn = ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn;
            result.isChangeBind |= this.targetBuff.AddChangeBind(_turn);
            return _turn;
        }

        private int AddChakraBind(BattleScript.DetailScript ds, int sIdx, ComputeResult result, float rnd, bool atkBuff)
        {
            if (atkBuff)
            {
                result.isDeBuffAtk = true;
            }
            if (!ds.Check(sIdx)) return Def_Int;
            if (ds.NoCheckRate(sIdx) - targetPassive.resChakraBind <= rnd) return Def_Int;
            if (this.targetBuff.isProtect() && !this.ownerPassive.protectSensor)
            {
                if (!result.buffProtect.Contains(this.buffTarget))
                {
                    result.buffProtect.Add(this.buffTarget);
                }
                return Def_Int;
            }
            result.isDeBuff = true;
            int _turn = ds.Check(sIdx + 1) ? ds.NoCheckFix(sIdx + 1) : ownerTurn;
            result.isChakraBind |= this.targetBuff.AddChakraBind(_turn);
            return _turn;
        }
        #endregion
    }




}
