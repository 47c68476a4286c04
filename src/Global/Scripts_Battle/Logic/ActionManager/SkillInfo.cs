/*
 * Skill attack. At attack start it spends the unit's chakra and, for a defender unit, adds one use
 * of usedType to the sub-mission count. The motion played is AnimEx_Action.
 */
namespace GameBattle
{
    /// <summary>
    /// スキルの行動 (チャクラを使い、スキルのモーションで攻撃する)
    /// </summary>
    public class SkillInfo : AttackInfo
    {
        /// <summary>
        /// サブミッションで数える使用回数の種類
        /// </summary>
        protected virtual GameConfig.SubMissionConditionType usedType
        {
            get { return GameConfig.SubMissionConditionType.SkillUsed; }
        }

        protected override void OnAttackStart()
        {
            this.unit.ChakraConsumption();
            if (this.unit.isDefender)
            {
                GameManager.instance.AddSubAchivement(usedType, 1);
            }
        }

        protected override void PlayMotion()
        {
            this.unit.AnimEx_Action();
        }
    }
}
