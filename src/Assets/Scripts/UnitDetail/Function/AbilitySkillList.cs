/*
 * Defines the ability record and builds a list of them from tab-separated text whose first line
 * names the columns. Import parses each later row into an AbilitySkill by matching cells to header
 * names. It keeps the first record for each id and reports later duplicates in errorList. While
 * parsing, the explanation cell is compared with text from GetAbilitySkillDefaultExplanation,
 * which turns the script fields and state values into assist objects and joins their Japanese
 * explanations. The static path helpers return the fixed prefab asset path and its lowercased bin
 * name and path.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アビリティクラス
/// </summary>
[System.Serializable]
public class AbilitySkill {
	/// <summary>
	/// アビリティスキルの一意に決まるID
	/// </summary>
	public uint id;
	/// <summary>
	/// アビリティの日本語名称
	/// </summary>
	public string nameJP = string.Empty;
	/// <summary>
	/// 名称の多言語Index
	/// </summary>
	public string nameLangId = string.Empty;
	/// <summary>
	/// アビリティの説明文(スクリプト)
	/// </summary>
	public string script = string.Empty;
	/// <summary>
	/// アビリティの説明文(スクリプト)の第二のアビリティ
	/// </summary>
	public string secondScript = string.Empty;
	/// <summary>
	/// アビリティ文章(日本語表記)
	/// </summary>
	public string explanation = string.Empty;
	/// <summary>
	/// 説明文の多言語Index
	/// </summary>
	public string explanationLangId = string.Empty;
	/// <summary>
	/// アビリティ効果のState(条件)種別
	/// </summary>
	public int state;
	/// <summary>
	/// アビリティ効果のStateParam(パラメータ値)
	/// </summary>
	public int stateParam;
	/// <summary>
	/// アビリティ効果のstateParam2(パラメータ値)
	/// </summary>
	public int stateParam2;
	/// <summary>
	/// ステータスアップループ
	/// </summary>
	public int limited;
	/// <summary>
	/// アイコンの表示で使用する
	/// </summary>
	public int iconType;
	/// <summary>
	/// iconLevel
	/// </summary>
	public int iconLevel;
	/// <summary>
	///  AbilitySkillオブジェクトを複製する
	/// </summary>
	public AbilitySkill Clone() {
		// MemberwiseClone gives a shallow copy; every field here is a value type or an immutable
		// string, so the copy can be changed without affecting the source.
		AbilitySkill local_AbilitySkill = (AbilitySkill)base.MemberwiseClone();
		return local_AbilitySkill;
	}

	/// <summary>
	/// 説明文を取得する
	/// </summary>
	/// <returns>デフォルトの説明文</returns>
	public static string GetAbilitySkillDefaultExplanation(string script, string secondScript, int stateType, int param1, int param2, int limitedType, PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units) {
		// Casts the stored int state and limited codes to their enum types and forwards to the
		// enum overload, so both overloads produce the same text.
		return GetAbilitySkillDefaultExplanation(script, secondScript, (AbilitySkillAssist.State)stateType, param1, param2, (AbilitySkillAssist.Limited)limitedType, playerParamInfo, units);
	}

	/// <summary>
	/// 説明文を取得する
	/// </summary>
	/// <returns>デフォルトの説明文</returns>
	public static string GetAbilitySkillDefaultExplanation(string script, string secondScript, AbilitySkillAssist.State stateType, int param1, int param2, AbilitySkillAssist.Limited limitedType, PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units) {
		// Each assist built from the scripts and state values contributes one Japanese
		// explanation, in the order CreateAssists returns them.
		List<AbilitySkillAssist> assists = AbilitySkillAssist.CreateAssists(script, secondScript, stateType, param1, param2, limitedType);
		List<string> explanationList = new List<string>();
		foreach(AbilitySkillAssist assist in assists){
			explanationList.Add(assist.GetAbilitySkillExplanationJP(playerParamInfo, units));
		}

		// Joins the parts with a slash: parts "A" and "B" give "A/B", a single part is returned
		// unchanged, and no parts give an empty string.
		return string.Join("/", explanationList.ToArray());
	}
}

/// <summary>
/// アビリティリストクラス(tsvインポート用)
/// </summary>
[System.Serializable]
public class AbilitySkillList : MonoBehaviour {

	/// <summary>
	/// アビリティリスト情報
	/// </summary>
	public List<AbilitySkill> abilitySkills;

	/// <summary>
	/// 文字列からリストを作成する
	/// </summary>
	public static List<AbilitySkill> Import(
		string						serial,
		ref List<string>			errorList
	) {
		// Import has neither player info nor a unit table, so the default explanation is generated
		// with both passed as null.
		PlayerParamInfo				playerParamInfo	= null;
		Dictionary<uint, Unit>		unitGroupList	= null;
		List<AbilitySkill>			list			= new List<AbilitySkill>();
		// Null or empty input returns an empty list and adds nothing to errorList.
		if(string.IsNullOrEmpty(serial))
		{
			return list;
		}
		// Carriage returns are stripped so rows split cleanly on LF; row 0 is the header that
		// names the column of each cell.
		string[] dataLabel					= serial.Replace("\r", string.Empty).Split('\n');
		if (0 < dataLabel.Length)
		{
			string[] explode				= dataLabel[0].Split('\t');
			for (int i = 1; i < dataLabel.Length; ++i)
			{
				// 空白行無視
				if (dataLabel[i] == string.Empty)
				{
					continue;
				}
				string[] exp1 = dataLabel[i].Split('\t');
				AbilitySkill data = new AbilitySkill();
				// Cells are matched to header names by position; cells past the last header are
				// ignored, and unknown header names fall through the switch without effect.
				for (int ii = 0; ii < exp1.Length; ++ii)
				{
					if (ii >= explode.Length)
					{
						break;
					}
					string str = exp1[ii];
					switch (explode[ii])
					{
					// int.Parse and uint.Parse throw on non-numeric or out-of-range cells, which
					// aborts the whole import, not just the row.
					case "id":					data.id						= uint.Parse(str) ; break;
					case "nameJP":				data.nameJP					= str; break;
					case "nameLangId":			data.nameLangId				= str; break;
					case "script":				data.script					= str; break;
					case "secondScript":		data.secondScript			= str; break;
					case "explanation":
						// アセットから生成する場合はpo設定済みの場合があるので使用する
						string defExplanation = AbilitySkill.GetAbilitySkillDefaultExplanation(data.script, data.secondScript, data.state, data.stateParam, data.stateParam2, data.limited, playerParamInfo, unitGroupList);
						// A cell equal to the generated default is stored as empty, so only text
						// that differs from the default is kept.
						data.explanation		= str == defExplanation ? string.Empty : str; break;
					case "explanationLangId":	data.explanationLangId		= str; break;
					case "state":				data.state					= int.Parse(str); break;
					case "stateParam":			data.stateParam				= int.Parse(str); break;
					case "stateParam2":			data.stateParam2			= int.Parse(str); break;
					case "limited":				data.limited				= int.Parse(str); break;
					case "iconType":			data.iconType				= int.Parse(str); break;
					case "iconLevel":			data.iconLevel				= int.Parse(str); break;
					}
				}

				// Ids are checked against records already accepted, so the first row with an id
				// wins and each later row with that id is skipped and logged.
				AbilitySkill same = list.Find(skill => skill.id == data.id);
				if(same != null){
					string errMsg = string.Format("アビリティ「{0}」と「{1}」のアビリティID「{2}」が重複しています\n\t{1}の登録をスキップします\n",
						same.nameJP,
						data.nameJP,
						same.id
					);
					errorList.Add(errMsg);
				}else{
					list.Add(data);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// AssetPath取得
	/// </summary>
	/// <returns>PrefabのAssetPath</returns>
	public static string GetAssetPath() {
		return "Assets/SourceResources/UnitData/AbilitySkillList.prefab";
	}

	/// <summary>
	/// ファイル名取得
	/// </summary>
	/// <returns>PrefabのBinファイル名</returns>
	public static string GetBinName() {
		// Lowercased, this returns "abilityskilllist.prefab".
		return "AbilitySkillList.prefab".ToLower();
	}

	/// <summary>
	/// BinPath取得
	/// </summary>
	/// <returns>PrefabのBinPath</returns>
	public static string GetBinPath() {
		// Gives "unitdatabin/abilityskilllist.prefab".
		return ("UnitDataBin/" + GetBinName()).ToLower();
	}
}
