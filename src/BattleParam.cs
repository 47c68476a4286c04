/*
 * PassiveStatus gathers one unit's resistance values, sensor and scapegoat values, multipliers,
 * buff lists and a per-unit counter table. ResetBuffResult returns all of them to a starting
 * baseline so they can be filled in again.
 */
using System.Collections.Generic;

namespace BattleScript
{
    public class PassiveStatus
    {
        public float resAtkDown;
        public float resSlip;
        public float resHealBind;
        public float resBind;
        public float resSkillBind;
        public float resChangeBind;
        public float resChakraBind;

        public float scapeGoat;
        public float attackCounterSensor;
        public float scapeGoatSensor;
        public bool protectSensor;
        public int atkRise;
        /// <summary>
        /// criticalRise and relief start at 1 rather than 0, and ResetBuffResult restores that same
        /// 1, while the other numeric fields reset to 0.
        /// </summary>
        public float criticalRise = 1f;
        public float relief = 1f;
        public float[] attrRelief;
        public List<DetailScript> atkBuffs = new List<DetailScript>();
        public List<DetailScript> chainBuffs = new List<DetailScript>();
        public Dictionary<CharacterUnit, CounterParam> attackCounter = new Dictionary<CharacterUnit, CounterParam>();

        /// <summary>
        /// The lists and the dictionary are emptied in place rather than replaced, so any reference
        /// to them held elsewhere keeps pointing at the same, now empty, objects.
        /// </summary>
        public void ResetBuffResult()
        {
            resAtkDown = 0;
            resSlip = 0;
            resHealBind = 0;
            resBind = 0;
            resSkillBind = 0;
            resChangeBind = 0;
            resChakraBind = 0;
            attackCounter.Clear();
            scapeGoat = 0;
            attackCounterSensor = 0;
            scapeGoatSensor = 0;
            protectSensor = false;
            atkRise = 0;
            criticalRise = 1f;
            relief = 1f;
            // attrRelief has no initializer, so the first reset allocates five entries. Later
            // resets reuse that array, and the loop sets exactly indices 0 to 4 to 1.
            if (attrRelief == null)
            {
                attrRelief = new float[5];
            }
            for (int i = 0; i < 5; i++)
            {
                attrRelief[i] = 1f;
            }
            atkBuffs.Clear();
            chainBuffs.Clear();
        }
        /// <summary>
        /// Holds the pair of values stored in attackCounter, one entry per CharacterUnit key.
        /// </summary>
        public class CounterParam
        {
            public float rate;
            public float rnd;
        }
    }
}
