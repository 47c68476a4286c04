/*
 * Reads a tab-separated passive-skill table into PassiveSkill objects and builds asset paths for
 * the passive, buddy and field skill lists. The first line names the columns, and each later
 * non-empty line becomes one skill, its cells matched to headers by position. A row whose id
 * repeats an earlier one is reported in errorList and skipped, so the first row wins.
 */
using System.Collections.Generic;
using UnityEngine;

public enum PassiveSkillAssistType
{
	Attack,
	Guard,
	AttackSpeed,
	RecoverySpeed,
	Range,
	Speed,
	Hp,
	MpCost,
	/// <summary>
	/// Max equals 8, the count of the entries before it.
	/// </summary>
	Max
}

[System.Serializable]
public class PassiveSkillList : MonoBehaviour
{
	public List<PassiveSkill> passiveSkills;

	public static List<PassiveSkill> Import(string serial, ref List<string> errorList, bool circleId = false)
	{
		PlayerParamInfo playerParamInfo = null;
		Dictionary<uint, Unit> dictionary = null;
		List<PassiveSkill> list = new List<PassiveSkill>();
		string[] array = serial.Replace("\r", string.Empty).Split('\n');
		if (array.Length > 0)
		{
			string[] array2 = array[0].Split('\t');
			for (int i = 1; i < array.Length; i++)
			{
				if (!(array[i] == string.Empty))
				{
					string[] array3 = array[i].Split('\t');
					PassiveSkill passiveSkill = new PassiveSkill();
					for (int j = 0; j < array3.Length; j++)
					{
						// Cells beyond the header are ignored, as are headers the switch does not
						// know. A bad number makes int.Parse or uint.Parse throw, ending the whole
						// import.
						if (j >= array2.Length)
						{
							break;
						}
						string text = array3[j];
						switch (array2[j])
						{
						case "id":
							passiveSkill.id = uint.Parse(text);
							break;
						case "nameJP":
							passiveSkill.nameJP = text;
							break;
						case "nameLangId":
							passiveSkill.nameLangId = text;
							break;
						case "script":
							passiveSkill.script = text;
							break;
						case "secondScript":
							passiveSkill.secondScript = text;
							break;
						case "explanation":
						{
							// The default explanation is built from the fields parsed so far, so
							// the script, state and limit columns must come before explanation in
							// the header. Text equal to the default is stored as empty.
							string passiveSkillDefaultExplanation = PassiveSkill.GetPassiveSkillDefaultExplanation(passiveSkill.script, passiveSkill.state, passiveSkill.stateParam, passiveSkill.stateParam2, passiveSkill.limited, playerParamInfo, dictionary);
							passiveSkill.explanation = ((!(text == passiveSkillDefaultExplanation)) ? text : string.Empty);
							break;
						}
						case "explanationLangId":
							passiveSkill.explanationLangId = text;
							break;
						case "state":
							passiveSkill.state = int.Parse(text);
							break;
						case "stateParam":
							passiveSkill.stateParam = int.Parse(text);
							break;
						case "stateParam2":
							passiveSkill.stateParam2 = int.Parse(text);
							break;
						case "limited":
							passiveSkill.limited = int.Parse(text);
							break;
						case "circleId":
							// This column is read only when the caller asks for it; otherwise the
							// field keeps its initial value.
							if (circleId)
							{
								passiveSkill.circleId = uint.Parse(text);
							}
							break;
						}
					}
					// Find scans every kept skill, so each row costs time linear in the rows
					// before it.
					PassiveSkill passiveSkill2 = list.Find((PassiveSkill skill) => skill.id == passiveSkill.id);
					if (passiveSkill2 != null)
					{
						string item = $"スキル「{passiveSkill2.nameJP}」と「{passiveSkill.nameJP}」のスキルID「{passiveSkill2.id}」が重複しています\n\t{passiveSkill.nameJP}の登録をスキップします\n";
						errorList.Add(item);
					}
					else
					{
						list.Add(passiveSkill);
					}
				}
			}
		}
		return list;
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/UnitData/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/UnitDataBin/";
	}

	public static string GetPrefixPassive()
	{
		return "PassiveSkillList";
	}

	public static string GetPrefixBuddy()
	{
		return "BuddySkillList";
	}

	public static string GetPrefixField()
	{
		return "FieldSkillList";
	}

	/// <summary>
	/// Each path joins a directory, a prefix and an extension, giving
	/// "Assets/SourceResources/UnitData/PassiveSkillList.prefab" here.
	/// </summary>
	public static string GetAssetPathPassive()
	{
		return GetAssetDir() + GetPrefixPassive() + ".prefab";
	}

	public static string GetBinPathPassive()
	{
		return GetAssetBinDir() + GetPrefixPassive() + ".bytes";
	}

	public static string GetAssetPathBuddy()
	{
		return GetAssetDir() + GetPrefixBuddy() + ".prefab";
	}

	public static string GetBinPathBuddy()
	{
		return GetAssetBinDir() + GetPrefixBuddy() + ".bytes";
	}

	public static string GetAssetPathField()
	{
		return GetAssetDir() + GetPrefixField() + ".prefab";
	}

	public static string GetBinPathField()
	{
		return GetAssetBinDir() + GetPrefixField() + ".bytes";
	}
}
