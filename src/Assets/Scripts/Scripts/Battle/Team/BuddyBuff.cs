/*
 * Parses a buff script and, on AddBuff, passes each entry to BaseAddBuff, adding scapegoat rate to
 * the PassiveStatus itself for entries BaseAddBuff does not report as handled.
 */
using UnityEngine;

namespace BattleScript
{
    public class BuddyBuff : BaseBuff
    {
        public BuddyBuff(string[] commands)
            : this(string.Join("&", commands))
        {

        }

        public BuddyBuff(string command)
        {
            this._param = new Param(command);
        }

        //絆特性Buff計算
        public void AddBuff(PassiveStatus result)
        {
            foreach (var ds in this._param)
            {
                if (BaseAddBuff(ds, result))
                    continue;

                switch (ds.type)
                {
                    case ScriptType.ScapeGoat: result.scapeGoat += ds.Rate(0); break;
                }
            }
        }
    }
}
