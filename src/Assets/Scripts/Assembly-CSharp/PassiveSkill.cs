/*
 * Holds one passive skill's data for serialization. Clone makes an independent copy. The static
 * method builds a default explanation: it splits the script and conditions into assists and joins
 * each assist's Japanese text.
 */
using System.Collections.Generic;

/// <summary>
/// パッシブスキル(フィールドスキル・相棒スキル)
/// </summary>
[System.Serializable]
public class PassiveSkill
{
	public uint id;

	public string nameJP = string.Empty;

	public string nameLangId = string.Empty;

	public string script = string.Empty;

	public string secondScript = string.Empty;

	public string explanation = string.Empty;

	public string explanationLangId = string.Empty;

	public int state;

	public int stateParam;

	public int stateParam2;

	public int limited;

	public uint circleId;

	public PassiveSkill Clone()
	{
		// Every field is a value type or a string, so the member-wise copy shares nothing that can
		// change.
		return (PassiveSkill)MemberwiseClone();
	}

	/// <summary>
	/// スクリプトと条件からデフォルトの説明文を作る
	/// </summary>
	public static string GetPassiveSkillDefaultExplanation(string script, int stateType, int param1, int param2, int limitedType, PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
		// The same state, parameter and limit values go to CreateAssists, which decides how many
		// assists the script yields.
		List<PassiveSkillAssist> assists = PassiveSkillAssist.CreateAssists(script, stateType, param1, param2, limitedType);
		List<string> explanationList = new List<string>();
		foreach (PassiveSkillAssist assist in assists)
		{
			explanationList.Add(assist.GetPassiveSkillExplanationJP(playerParamInfo, units));
		}
		// Parts are joined with "/"; no assists gives an empty string.
		return string.Join("/", explanationList.ToArray());
	}
}
