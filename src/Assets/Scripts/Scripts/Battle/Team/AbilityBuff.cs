/*
 * Parses an ability buff script into per-type totals exposed as read-only properties, and
 * separately feeds the same entries into a PassiveStatus. The constructor sums every matching
 * entry, so repeated entries stack. AddBuff walks the entries again. It lets BaseAddBuff take the
 * entries it reports as handled, adds scapegoat rate itself, and leaves the types the constructor
 * already totals out of the result.
 */
using UnityEngine;

namespace BattleScript
{
    public class AbilityBuff : BaseBuff
    {
        int _heal, _hpRise, _chakraRise, _startUpChakra;
        float _atkDownUp, _slipUp, _healBindUp, _bindUp, _skillBindUp;
        int _nextMapHeal, _nextMapChakra;
        bool _nextMapDispel;
        /// <summary>
        /// Five slots indexed by attribute minus one; an entry naming an attribute outside 1 to 5
        /// is ignored.
        /// </summary>
        float[] _attrAbs = new float[5];
        float[] _attrCounter = new float[5];
        bool _barrierPass, _barrierBreak;

        /// <summary>
        /// Joining with '&amp;' makes this constructor equivalent to the string one, so {"heal:10",
        /// "hprise:5"} parses exactly like "heal:10&amp;hprise:5".
        /// </summary>
        public AbilityBuff(string[] commands)
            : this(string.Join("&", commands))
        {
            
        }

        public AbilityBuff(string command)
        {
            this._param = new Param(command);
            foreach (var ds in this._param)
            {
                switch (ds.type)
                {
                    case ScriptType.Heal: this._heal += ds.Fix(0); break;
                    case ScriptType.HpRise: this._hpRise += ds.Fix(0); break;
                    // Subtracts the magnitude of the value, so _chakraRise only moves down. A
                    // first argument read as 10 and one read as -10 both lower it by 10.
                    case ScriptType.ChakraRise: this._chakraRise -= Mathf.Abs(ds.Fix(0)); break;
                    case ScriptType.StartUpChakra: this._startUpChakra += ds.Fix(0); break;
                    case ScriptType.AtkDownRiseUp: this._atkDownUp += ds.Rate(0); break;
                    case ScriptType.SlipRiseUp: this._slipUp += ds.Rate(0); break;
                    case ScriptType.HealBindRiseUp: this._healBindUp += ds.Rate(0); break;
                    case ScriptType.BindRiseUp: this._bindUp += ds.Rate(0); break;
                    case ScriptType.SkillBindRiseUp: this._skillBindUp += ds.Rate(0); break;
                    case ScriptType.NextMapHeal: this._nextMapHeal += ds.Fix(0); break;
                    case ScriptType.NextMapChakra: this._nextMapChakra += ds.Fix(0); break;
                    // Flags are set, not counted: one entry is enough and duplicates change
                    // nothing.
                    case ScriptType.NextMapDispel: this._nextMapDispel = true; break;
                    case ScriptType.AttrAbs:
                        {
                            var attr = ds.Fix(0);
                            // Comparing with the clamped value is a range check for 1 to 5. For an
                            // entry whose first argument reads 3, the rate of the second argument
                            // adds to slot 2.
                            if (attr == Mathf.Clamp(attr, 1, 5))
                                this._attrAbs[attr - 1] += ds.Rate(1);
                            break;
                        }
                    case ScriptType.AttrCounter:
                        {
                            var attr = ds.Fix(0);
                            if (attr == Mathf.Clamp(attr, 1, 5))
                                this._attrCounter[attr - 1] += ds.Rate(1);
                            break;
                        }
                    case ScriptType.BarrierPass: this._barrierPass = true; break;
                    case ScriptType.BarrierBreak: this._barrierBreak = true; break;
                }
            }
        }

        public int heal { get { return this._heal; } }
        public int hpRise { get { return this._hpRise; } }
        public int chakraRise { get { return this._chakraRise; } }
        public int startUpChakra { get { return this._startUpChakra; } }
        public float atkDownUp { get { return this._atkDownUp; } }
        public float slipUp { get { return this._slipUp; } }
        public float healBindUp { get { return this._healBindUp; } }
        public float bindUp { get { return this._bindUp; } }
        public float skillBindUp { get { return this._skillBindUp; } }
        public int nextMapHeal { get { return this._nextMapHeal; } }
        public int nextMapChakra { get { return this._nextMapChakra; } }
        public bool nextMapDispel { get { return this._nextMapDispel; } }
        /// <summary>
        /// The arrays themselves are returned, so a caller writing into them changes this buff's
        /// totals.
        /// </summary>
        public float[] attrAbs { get { return this._attrAbs; } }
        public float[] attrCounter { get { return this._attrCounter; } }
        public bool barrierPass { get { return _barrierPass; } }
        public bool barrierBreak { get { return _barrierBreak; } }

        public void AddBuff(PassiveStatus result)
        {
            foreach (var ds in this._param)
            {
                // When BaseAddBuff returns true, the entry has been dealt with there and the
                // switch below is skipped.
                if (BaseAddBuff(ds, result))
                    continue;

                switch (ds.type)
                {
                    // These types add nothing to result here, and several are already summed into
                    // the properties by the constructor. Any type not listed falls through the
                    // switch with the same effect.
                    case ScriptType.HpRise:
                    case ScriptType.ChakraRise:
                    case ScriptType.StartUpChakra:
                    case ScriptType.AtkDownRiseUp:
                    case ScriptType.SlipRiseUp:
                    case ScriptType.HealBindRiseUp:
                    case ScriptType.BindRiseUp:
                    case ScriptType.SkillBindRiseUp:
                    case ScriptType.Absorption:
                    case ScriptType.NextMapHeal:
                    case ScriptType.NextMapChakra:
                    case ScriptType.NextMapDispel:
                    case ScriptType.AttrAbs:
                    case ScriptType.AttrCounter:
                    case ScriptType.BarrierPass:
                    case ScriptType.BarrierBreak:
                    case ScriptType.Heal:
                    case ScriptType.AtkDown:
                    case ScriptType.Slip:
                    case ScriptType.HealBind:
                    case ScriptType.Bind:
                    case ScriptType.ShareBind:
                    case ScriptType.SkillBind:
                    case ScriptType.ChangeBind:
                    case ScriptType.ChakraBind:
                        break;

                    // Adds onto whatever scapegoat rate result already holds, so entries and other
                    // buffs writing to the same result stack.
                    case ScriptType.ScapeGoat: result.scapeGoat += ds.Rate(0); break;
                }
            }
        }
    }
}
