/*
 * Abstract base for buffs that folds one DetailScript at a time into a shared PassiveStatus
 * accumulator. BaseAddBuff dispatches on the script type and applies one of several rules:
 * resistance and sensor rates are summed, attack rise is summed, critical and relief values are
 * multiplied, and attack-time and chain effects are queued whole in lists. It returns false for
 * types it does not handle, so the caller can treat them separately.
 */
using UnityEngine;

namespace BattleScript
{
    public abstract class BaseBuff
    {
        protected Param _param;

        protected BaseBuff() { }

        /// <summary>
        /// Mutates result in place and reports whether ds.type was recognised; calling it once per
        /// script accumulates the effects of all of them.
        /// </summary>
        protected bool BaseAddBuff(DetailScript ds, PassiveStatus result)
        {
            switch (ds.type)
            {
                // Rates add linearly, so two ResAtkDown entries of 0.2 each give resAtkDown 0.4
                // more than before.
                case ScriptType.ResAtkDown: result.resAtkDown += ds.Rate(0); break;
				case ScriptType.ResSlip: result.resSlip += ds.Rate(0); break;
				case ScriptType.ResHealBind: result.resHealBind += ds.Rate(0); break;
				case ScriptType.ResBind: result.resBind += ds.Rate(0); break;
				case ScriptType.ResSkillBind: result.resSkillBind += ds.Rate(0); break;
				case ScriptType.ResChangeBind: result.resChangeBind += ds.Rate(0); break;
				case ScriptType.ResChakraBind: result.resChakraBind += ds.Rate(0); break;
                case ScriptType.AttackCounterSensor: result.attackCounterSensor += ds.Rate(0); break;
                case ScriptType.ScapeGoatSensor: result.scapeGoatSensor += ds.Rate(0); break;
                // A flag rather than a sum, so duplicate ProtectSensor entries have the same
                // effect as one.
                case ScriptType.ProtectSensor: result.protectSensor = true; break;
				case ScriptType.AtkRise: result.atkRise += ds.Fix(0); break;
				// Multiplicative stacking: two entries with rates 1.1 and 1.2 scale criticalRise
				// by 1.32.
				case ScriptType.CriticalRise: result.criticalRise *= ds.Rate(0); break;
				case ScriptType.AtkFall: result.atkRise += ds.Fix(0); break;
				case ScriptType.CriticalFall: result.criticalRise *= ds.Rate(0); break;
				// Each relief scales by the remaining fraction, so reliefs of 0.2 and 0.3 give 0.8
				// × 0.7 = 0.56, not 0.5.
				case ScriptType.Relief: result.relief *= (1f - ds.Rate(0)); break;
                case ScriptType.AttrRelief:
                    {
                        var attr = ds.Fix(0);
                        // The Clamp equality test accepts only attributes 1 to 5; attribute 3
                        // scales attrRelief[2] by 1 - Rate(1), and out-of-range values are
                        // silently ignored.
                        if (attr == Mathf.Clamp(attr, 1, 5))
                            result.attrRelief[attr - 1] *= (1f - ds.Rate(1));
                        break;
                    }

                // Stored as the whole DetailScript rather than reduced to a number.
                case ScriptType.AtkDown: result.atkBuffs.Add(ds); break;
                case ScriptType.Slip: result.atkBuffs.Add(ds); break;
                case ScriptType.HealBind: result.atkBuffs.Add(ds); break;
                case ScriptType.Bind: result.atkBuffs.Add(ds); break;
                case ScriptType.SkillBind: result.atkBuffs.Add(ds); break;
                case ScriptType.ChangeBind: result.atkBuffs.Add(ds); break;
                case ScriptType.ChakraBind: result.atkBuffs.Add(ds); break;
                case ScriptType.AtkDownKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.SlipKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.HealBindKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.BindKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.SkillBindKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.ChangeBindKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.ChakraBindKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.DebuffKiller: result.atkBuffs.Add(ds); break;
                case ScriptType.Absorption: result.atkBuffs.Add(ds); break;
                case ScriptType.NoAttrAttack: result.atkBuffs.Add(ds); break;

                // Chain effects go to a separate list from attack effects.
                case ScriptType.ChainAtkUp: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainCritical: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainHeal: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainChakraHeal: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainAbsorption: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainNoAttrAttack: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainAtkDown: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainSlip: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainHealBind: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainBind: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainSkillBind: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainChangeBind: result.chainBuffs.Add(ds); break;
                case ScriptType.ChainChakraBind: result.chainBuffs.Add(ds); break;

                // Unhandled types leave result untouched.
                default: return false;
            }
            return true;
        }
    }
}
