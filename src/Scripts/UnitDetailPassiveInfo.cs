/*
 * Writes the descriptions of a unit's field skill and buddy skill into two labels. Each
 * description is a localized template with parameters parsed from the skill's script.
 */
using UnityEngine;

public class UnitDetailPassiveInfo : MonoBehaviour
{
	public UILabel fieldSkillInfo;
	public UILabel buddySkillInfo;

	public ExternalData ed{ get { return SingleObject<ExternalData>.instance; } }

	public void Initialize (uint _fieldSkillId, uint _buddySkillId, System.Action _callback)
	{
		var fieldSkill = ed.GetFieldSkills (_fieldSkillId);
		string str = ed.GetLanguageData (fieldSkill.explanationLangId);

		string[] param = ed.GetScriptParams(fieldSkill.secondScript);
		try{
			// If formatting throws, for example because the template has more placeholders than
			// the parameter array, the raw template is shown instead.
			fieldSkillInfo.text = string.Format (str, param);
		}catch {
			int repCount = ed.GetReplaceTagCount (str);
			if (param.Length != repCount) {

			}
			fieldSkillInfo.text = str;
		}
		var buddySkill = ed.GetBuddySkill (_buddySkillId);
		str = ed.GetLanguageData (buddySkill.explanationLangId);

		param = ed.GetScriptParams(buddySkill.secondScript);
		try{
			buddySkillInfo.text = string.Format (str, param);
		}catch {
			int repCount = ed.GetReplaceTagCount (str);
			if (param.Length != repCount) {

			}
			buddySkillInfo.text = str;
		}
		// Runs after both labels are set, and _callback must not be null.
		_callback.Invoke ();
	}
}
