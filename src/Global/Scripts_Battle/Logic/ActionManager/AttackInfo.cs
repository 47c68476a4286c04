/*
 * Runs one attack as a state machine advanced by Update. The unit first moves to selectPos; then
 * targets in range are found, damage is computed and the motion plays. Once every animation has
 * stopped, results are committed, and result display runs before the action is marked ended.
 * Allies from the unit's deck can chain, adding their own damage and motions to the same attack,
 * and counter-attacks returned by the commit are inserted as separate actions. Subclasses can
 * replace the motion and add a start hook.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameBattle
{
    /// <summary>
    /// 攻撃の行動
    /// 選んだ位置へ移動し、探索範囲の相手にダメージを計算してから攻撃モーションを出し、終わったら結果を反映する
    /// 反撃を受けたら反撃の行動を差し込む
    /// </summary>
    public class AttackInfo : ActionManager.ActionInfo
    {
        public enum AttackPhase : int
        {
            Move,
            Attack,
            Result,
            End
        }

        /// <summary>移動先</summary>
        public Vector2 selectPos;
        /// <summary>探索範囲の中心</summary>
        public Vector2 searchPos;
        /// <summary>探索範囲の向き</summary>
        public float searchRot;
        /// <summary>攻撃対象になりうるキャラ</summary>
        public IEnumerable<CharacterUnit> targetDeck;
        /// <summary>攻撃のパラメータ (範囲・計算)</summary>
        public CharacterUnit.AttackParamInfo paramInfo;

        private AttackPhase phase;
        private CharacterUnit.MoveUnitData move;
        private ResultUpdate resultUpdater;
        private List<CharacterUnit> targets = new List<CharacterUnit>();
        /// <summary>
        /// Allies that joined as a chain; stays empty unless the attack is a chain base.
        /// </summary>
        private List<CharacterUnit> chains = new List<CharacterUnit>();

        /// <summary>
        /// 攻撃モーション (スキル・奥義は上書きする)
        /// </summary>
        protected virtual void PlayMotion()
        {
            this.unit.AnimAttack();
        }

        /// <summary>
        /// 攻撃を始める時の処理 (スキル・奥義は上書きする)
        /// </summary>
        protected virtual void OnAttackStart()
        {
        }

        protected override bool Start()
        {
            // Without attack parameters the action refuses to start.
            if (this.paramInfo == null)
            {
                return false;
            }
            this.phase = AttackPhase.Move;
            this.move = new CharacterUnit.MoveUnitData(this.unit, this.unit.viewPosition, this.selectPos, false, null);
            // The map position changes at once, while move animates the view position.
            this.unit.mapPosition = this.selectPos;
            return true;
        }

        protected override void Update()
        {
            switch (this.phase)
            {
                case AttackPhase.Move:
                    // Stays in Move while move.Update returns false.
                    if (this.move != null && !this.move.Update())
                    {
                        return;
                    }
                    this.move = null;
                    BeginAttack();
                    this.phase = AttackPhase.Attack;
                    break;

                case AttackPhase.Attack:
                    // Commits only after the attacker's and every chain unit's animations have
                    // stopped, so results don't appear before the hits play.
                    if (this.unit.isPlay() || this.chains.Exists(chain => chain.isPlay()))
                    {
                        return;
                    }
                    EndBlindScreen();
                    // ComputeCommit yields the units that counter; each gets a CounterInfo
                    // inserted as its own action.
                    foreach (CharacterUnit counter in this.paramInfo.compute.ComputeCommit())
                    {
                        InsertInfo(counter, new CounterInfo(counter.computeResult.counterList));
                    }
                    // Chain units commit after the main attack.
                    foreach (CharacterUnit chain in this.chains)
                    {
                        chain.ComputeCommit();
                    }
                    // Result display runs over the main targets only.
                    this.resultUpdater = new ResultUpdate(this.targets);
                    this.phase = AttackPhase.Result;
                    break;

                case AttackPhase.Result:
                    if (this.resultUpdater != null && !this.resultUpdater.Update())
                    {
                        return;
                    }
                    this.resultUpdater = null;
                    this.phase = AttackPhase.End;
                    SetEnd();
                    break;

                case AttackPhase.End:
                    // Any further Update in the End phase calls SetEnd again.
                    SetEnd();
                    break;
            }
        }

        /// <summary>
        /// 範囲内の相手を決めてダメージを計算し、攻撃モーションを出す
        /// </summary>
        private void BeginAttack()
        {
            // A null deck becomes an empty list, so the search finds no targets.
            IEnumerable<CharacterUnit> deck = this.targetDeck ?? new List<CharacterUnit>();
            this.targets = GameUtility.SearchUnit_Custom(this.paramInfo.circle, this.searchPos, this.searchRot, deck);
            // Destroyed or dead units are dropped before any damage is computed.
            this.targets.RemoveAll(target => !target || !target.isAlive);

            // 自分と相手の結果は空から計算する: 前の行動で反映済みの分は載せない
            this.unit.computeResult.Reset();
            this.targets.ForEach(target => target.computeResult.Reset());
            // Damage is computed here but only committed when the Attack phase finishes.
            this.paramInfo.compute.DamageComputes(this.targets);
            this.unit.SetUserSetting_Targets(this.targets.ToArray());
            if (this.paramInfo.compute.isChainBase())
            {
                BeginChain();
            }

            // Order: start hook, skill label, cut-in, blind screen, then motion; EndBlindScreen
            // runs when the Attack phase ends.
            OnAttackStart();
            StartSkillLabel();
            StartCutIn();
            BeginBlindScreen();
            PlayMotion();
        }

        /// <summary>
        /// 連鎖: 相手が自分の範囲にいる味方が追撃のダメージを計算して連鎖モーションを出し、カットインとコンボを出す
        /// </summary>
        private void BeginChain()
        {
            // Chain candidates come from the attacker's current deck, matched against the main
            // targets; the attacker itself is removed.
            this.chains = GameUtility.SearchChainUnit(this.unit.currentDeck, this.targets);
            this.chains.Remove(this.unit);
            foreach (CharacterUnit chain in this.chains)
            {
                // 連鎖したユニットの結果は攻撃と一緒に反映する: 前の行動で反映済みの分は載せない
                chain.computeResult.Reset();
                // Each chain unit hits only main targets inside its own attack circle, centred on
                // its map position.
                List<CharacterUnit> chainTargets = GameUtility.SearchUnit_Simple(chain.attackInfo.circle, chain.mapPosition, this.targets);
                foreach (CharacterUnit target in chainTargets)
                {
                    chain.attackInfo.compute.ChainDamage(target);
                }
                chain.SetUserSetting_Targets(chainTargets.ToArray());
                EmitChainEffect(chain);
                chain.AnimAttackChain();
            }
            this._noBlindTargets = this.chains;
            EmitChainCutInEffect(this.chains);
            // The combo count includes the attacker; e.g. two chain units give 3.
            ComboBonusCall(this.chains.Count + 1);
        }
    }
}
