/*
 * Shows one skill's name, description and chakura cost. The flag selects the normal skill or the
 * special skill.
 */
using Net;
using UnityEngine;

public class UnitDetailSkillInfo : MonoBehaviour
{
	public UILabel skillName;
	public UILabel skillInfo;
	public UILabel useChakura;

	public ExternalData ed{ get { return SingleObject<ExternalData>.instance; } }

	public void Initialize (Unit _unit, bool _isSSkill)
	{
		if (_isSSkill) {
			var skill = ed.GetSkill (_unit.sSkillId);
			skillName.text = ed.GetLanguageData (skill.langNameID);
			skillInfo.text = ed.GetSkillInfoText (_unit.sSkillId);
			// The special skill's cost is shown as twice chakuraMax. For example, a chakuraMax of
			// 4 shows 8.
			useChakura.text = (_unit.chakuraMax * 2).ToString ();
		} else {
			var skill = ed.GetSkill (_unit.skillId);
			skillName.text = ed.GetLanguageData (skill.langNameID);
			skillInfo.text = ed.GetSkillInfoText (_unit.skillId);
			useChakura.text = _unit.chakuraMax.ToString ();
		}
	}
}
