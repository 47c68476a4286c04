/*
 * Runs a counterattack inserted after an attack. Start drops fallen targets, clears their pending
 * results and has the acting unit's attack compute counter damage against them. It then sets them
 * as the unit's targets and starts its attack animation. Update waits until that animation stops,
 * commits each target's result and ends the action.
 */
using System.Collections.Generic;

namespace GameBattle
{
    /// <summary>
    /// 反撃の行動 (攻撃の後に差し込まれる)
    /// 反撃技の持ち主が攻撃してきた相手に反撃ダメージを計算して攻撃モーションを出し、終わったら相手に反映する
    /// </summary>
    public class CounterInfo : ActionManager.ActionInfo
    {
        private readonly List<CharacterUnit> targets;

        public CounterInfo(IEnumerable<CharacterUnit> targets)
        {
            // The list is copied, so RemoveAll in Start never edits the caller's collection.
            this.targets = new List<CharacterUnit>(targets);
        }

        protected override bool Start()
        {
            this.targets.RemoveAll(target => !target || !target.isAlive);
            if (this.targets.Count == 0)
            {
                return false;
            }
            // 相手の結果は自分の攻撃で反映済み: 反撃ダメージだけを載せる
            foreach (CharacterUnit target in this.targets)
            {
                target.computeResult.Reset();
            }
            this.unit.attackInfo.compute.CounterCompute(this.targets);
            this.unit.SetUserSetting_Targets(this.targets.ToArray());
            this.unit.AnimAttack();
            return true;
        }

        protected override void Update()
        {
            if (this.unit.isPlay())
            {
                return;
            }
            foreach (CharacterUnit target in this.targets)
            {
                target.ComputeCommit();
            }
            SetEnd();
        }
    }
}
