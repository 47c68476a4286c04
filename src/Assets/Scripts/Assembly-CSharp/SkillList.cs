/*
 * Builds Skill lists from either a packed binary asset or a tab-separated table, and gives the
 * asset path and bin name. The binary reader depends on the exact field order written into the
 * data. The text reader maps columns by header name and drops duplicate ids the same way
 * PassiveSkillList does.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkillList : MonoBehaviour
{
	public List<Skill> skills;

	public static List<Skill> Import(byte[] b)
	{
		List<Skill> list = new List<Skill>();
		BinDataImport binDataImport = new BinDataImport(b);
		while (!binDataImport.isEnd())
		{
			// Each pass reads one full record in a fixed order; changing the order or kind of any
			// read shifts every field after it.
			Skill skill = new Skill();
			skill.id = binDataImport.GetUInt();
			skill.nameJP = binDataImport.GetString();
			skill.rangeType = binDataImport.GetByte();
			skill.range1 = binDataImport.GetByte();
			skill.range2 = binDataImport.GetByte();
			// turn alone uses GetSByte, unlike the neighbouring GetByte fields.
			skill.turn = binDataImport.GetSByte();
			skill.push = binDataImport.GetByte();
			skill.type = binDataImport.GetByte();
			skill.filter = binDataImport.GetString();
			skill.skillBoneId = binDataImport.GetInt();
			skill.script = binDataImport.GetString();
			skill.secondScript = binDataImport.GetString();
			// langNameID has no slot in the binary record and keeps its empty default.
			skill.circleId = binDataImport.GetUInt();
			skill.explanationJP = binDataImport.GetString();
			skill.langInfoID = binDataImport.GetString();
			skill.effectExplanationJP = binDataImport.GetString();
			skill.langEffectInfo1ID = binDataImport.GetString();
			list.Add(skill);
		}
		return list;
	}

	public static List<Skill> Import(string serial, ref List<string> errorList)
	{
		List<Skill> list = new List<Skill>();
		string[] array = serial.Replace("\r", string.Empty).Split('\n');
		if (array.Length > 0)
		{
			string[] array2 = array[0].Split('\t');
			for (int i = 1; i < array.Length; i++)
			{
				// Blank lines, such as the one after a trailing newline, are skipped.
				if (array[i] == string.Empty)
				{
					continue;
				}
				string[] array3 = array[i].Split('\t');
				Skill skill = new Skill();
				for (int j = 0; j < array3.Length; j++)
				{
					if (j >= array2.Length)
					{
						break;
					}
					string text = array3[j];
					// Unknown headers are ignored. A bad number throws from int.Parse or
					// uint.Parse and aborts the import.
					switch (array2[j])
					{
					case "id":
						skill.id = uint.Parse(text);
						break;
					case "nameJP":
						skill.nameJP = text;
						break;
					case "langNameID":
						skill.langNameID = text;
						break;
					case "rangeType":
						skill.rangeType = int.Parse(text);
						break;
					case "range1":
						skill.range1 = int.Parse(text);
						break;
					case "range2":
						skill.range2 = int.Parse(text);
						break;
					case "turn":
						skill.turn = int.Parse(text);
						break;
					case "push":
						skill.push = int.Parse(text);
						break;
					case "type":
						skill.type = int.Parse(text);
						break;
					case "filter":
						skill.filter = text;
						break;
					case "skillBoneId":
						skill.skillBoneId = int.Parse(text);
						break;
					case "script":
						skill.script = text;
						break;
					case "secondScript":
						skill.secondScript = text;
						break;
					case "circleId":
						skill.circleId = uint.Parse(text);
						break;
					case "explanationJP":
						skill.explanationJP = text;
						break;
					case "langInfoID":
						skill.langInfoID = text;
						break;
					case "effectExplanationJP":
						skill.effectExplanationJP = text;
						break;
					case "langEffectInfo1ID":
						skill.langEffectInfo1ID = text;
						break;
					}
				}
				// On a repeated id the first skill is kept, and a message naming both skills is
				// added to errorList.
				Skill skill2 = list.Find((Skill _skill) => _skill.id == skill.id);
				if (skill2 != null)
				{
					string item = $"スキル「{skill2.nameJP}」と「{skill.nameJP}」のスキルID「{skill2.id}」が重複しています\n\t{skill.nameJP}の登録をスキップします\n";
					errorList.Add(item);
				}
				else
				{
					list.Add(skill);
				}
			}
		}
		return list;
	}

	public static string GetAssetPath()
	{
		return "Assets/SourceResources/UnitData/SkillList.prefab";
	}

	public static string GetBinName()
	{
		// Returned as is; unlike GetAssetPath it carries no folder root or extension.
		return "&UnitDataBin/SkillList";
	}
}
