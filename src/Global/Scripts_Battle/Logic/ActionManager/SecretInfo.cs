namespace GameBattle
{
    /// <summary>
    /// 奥義の行動 (暗転・カットインは ActionInfo が attackType で出し分ける)
    /// </summary>
    public class SecretInfo : SkillInfo
    {
        protected override GameConfig.SubMissionConditionType usedType
        {
            get { return GameConfig.SubMissionConditionType.SSkillUsed; }
        }
    }
}
