/*
 * Fills the battle detail panel for one character: name and code name, level, skill, secret skill,
 * and active buffs. Names and skill text come from the ExternalData singleton through ed. A null
 * input blanks only its own labels. A label left unset in the inspector is skipped.
 */
using System.Collections.Generic;
using GameBattle;
using UnityEngine;

/// <summary>
/// バトル中のキャラ詳細 (名前・レベル・スキル・奥義・かかっているバフ)
/// </summary>
public class BattleCharaDetail : MonoBehaviour
{
	public UILabel charaName;
	public UILabel codeName;
	public UILabel level;
	public UILabel skillName;
	public UILabel skillInfo;
	public UILabel secretName;
	public UILabel secretInfo;
	public UILabel buffInfo;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public void SetCharaData(Net.CharaData charaData, BattleCompute.BuffStatus buff, Skill skill, Skill secret)
	{
		// A null charaData or an unknown chara_id blanks both names.
		Unit unit = charaData != null ? ed.GetUnit(charaData.chara_id) : null;
		SetText(charaName, unit != null ? ed.GetLanguageData(unit.langId) : string.Empty);
		SetText(codeName, unit != null ? ed.GetLanguageData(unit.langId2) : string.Empty);
		// The level is blanked only when charaData is null, e.g. level 35 shows "Lv.35".
		SetText(level, charaData != null ? "Lv." + charaData.chara_level : string.Empty);
		SetSkill(skillName, skillInfo, skill);
		SetSkill(secretName, secretInfo, secret);
		SetText(buffInfo, GetBuffText(buff));
	}

	void SetSkill(UILabel nameLabel, UILabel infoLabel, Skill skill)
	{
		// A skill with ID 0 is treated the same as no skill and blanks both labels.
		bool use = skill != null && skill.id != 0;
		SetText(nameLabel, use ? ed.GetLanguageData(skill.langNameID) : string.Empty);
		SetText(infoLabel, use ? ed.GetSkillInfoText(skill.id) : string.Empty);
	}

	/// <summary>
	/// かかっているバフ・デバフを1行ずつ (残りターン付き)
	/// </summary>
	static string GetBuffText(BattleCompute.BuffStatus buff)
	{
		if (buff == null)
		{
			return string.Empty;
		}
		List<string> lines = new List<string>();
		// Lines come in this fixed order, one per active status, each as label plus turns, e.g.
		// "label (3)".
		AddBuff(lines, buff.isAtkUp(), GameUtility.AtkUpLabel, buff.GetAtkUpTurn());
		AddBuff(lines, buff.isProtect(), GameUtility.ProtectLabel, buff.GetProtectTurn());
		AddBuff(lines, buff.isBarrier(), GameUtility.BarrierLabel, buff.GetBarrierTurn());
		AddBuff(lines, buff.isAtkDown(), GameUtility.AtkDownLabel, buff.GetAtkDownTurn());
		AddBuff(lines, buff.isSlip(), GameUtility.SlipLabel, buff.GetSlipTurn());
		AddBuff(lines, buff.isHealBind(), GameUtility.HealBindLabel, buff.GetHealBind());
		AddBuff(lines, buff.isBind(), GameUtility.BindLabel, buff.GetBind());
		AddBuff(lines, buff.isSkillBind(), GameUtility.SkillBindLabel, buff.GetSkillBind());
		AddBuff(lines, buff.isChangeBind(), GameUtility.ChangeBindLabel, buff.GetChangeBind());
		AddBuff(lines, buff.isChakraBind(), GameUtility.ChakraBindLabel, buff.GetChakraBind());
		// No active status gives an empty string.
		return string.Join("\n", lines.ToArray());
	}

	static void AddBuff(List<string> lines, bool active, string label, int turn)
	{
		if (active)
		{
			lines.Add(string.Format("{0} ({1})", label, turn));
		}
	}

	static void SetText(UILabel label, string text)
	{
		// The Unity object test also skips a label that has been destroyed.
		if (label)
		{
			label.text = text;
		}
	}
}
