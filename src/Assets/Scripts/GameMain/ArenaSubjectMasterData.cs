/*
 * ArenaSubjectMasterTable holds subject master rows and looks them up by m_SeqId. Subject turns a
 * row into explanation text. A non-empty m_Explanation is returned as it is; otherwise the text is
 * assembled from a condition template, a parameter, a comparison suffix and a phrase for the
 * required count. MAX_REWARD_DATA sets the number of unit slots in subject rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Arena;

[System.Serializable]
public class ArenaSubjectMasterTable
{
	public List<SubjectMasterData> m_DB = new List<SubjectMasterData>();

	public static string GetBinLoadPath()
	{
		return "ArenaDataBin/ArenaSubject";
	}

	public SubjectMasterData this[int indexer]
	{
		get { return m_DB[indexer]; }
		private set { m_DB[indexer] = value; }
	}

	public IList<SubjectMasterData> GetDB()
	{
		return m_DB;
	}

	/// <summary>
	/// Linear search. It returns null when no row has the given sequence id, and the first row when
	/// ids are duplicated.
	/// </summary>
	public SubjectMasterData FindDB(int subjectId)
	{
		return m_DB.Find(db => (db.m_SeqId == subjectId));
	}
}

namespace Arena
{
public static class Subject
{
	public const int MAX_REWARD_DATA = 5;

	/// <summary>
	/// One format template per DeckCondition, in enum order, each with a {0} slot for the parameter
	/// and the sign suffix.
	/// </summary>
	private static readonly string[] EXP_SUBJECT_DECKCONDITON = new string[]
	{
		"★{0}", "図鑑ナンバー：{0}", "タイプ：{0}",
		"念系統：{0}", "コスト：{0}", "レベル：{0}",
		"アビリティを{0}発現済み", "スキルレベルが{0}"
	};

	public enum Category
	{
		Deck,		// デッキ編成
	}

	public enum DeckCondition
	{
		Rare,						// 指定レアリティ
		CharaID,					// 指定キャラクター
		Type,						// 指定タイプ
		Attr,						// 指定属性
		Cost,						// 指定コスト
		Level,						// 指定レベル
		Ability,					// アビリティ進化済
		Skill,						// スキルレベル下限
		Max,
	}

	public enum Sign
	{
		Equal,						// ==
		AndLess,					// ≦
		AndOver,					// ≧
		Max,
	}

	/// <summary>
	/// Suffixes indexed by Sign. Equal adds nothing.
	/// </summary>
	public readonly static string[] EXP_SUBJECT_SIGN = new string[]
	{
		string.Empty, "以下", "以上",
	};

	public static string GetExplanation(SubjectMasterData smd, PlayerParamInfo paramInfo)
	{
		if(!string.IsNullOrEmpty(smd.m_Explanation))
		{
			return smd.m_Explanation;
		}

		return CreateExplanation(smd, paramInfo);
	}

	/// <summary>
	/// The theme template is filled with the parameter followed by the sign suffix, and then a
	/// second sentence with the count phrase is appended. Example: Cost with param 3 and sign
	/// AndLess puts "3" plus the AndLess suffix into the Cost template.
	/// </summary>
	public static string CreateExplanation(SubjectMasterData subjectMasterData, PlayerParamInfo paramInfo)
	{
		StringBuilder builder = new StringBuilder();

		Subject.DeckCondition condition = (Subject.DeckCondition)subjectMasterData.m_Condition;
		string theme = CreateExplanationTheme(condition);
		string param = CreateExplanationParam(condition, subjectMasterData.m_ConditionParam, paramInfo);
		string sign = CreateExplanationSign((Subject.Sign)subjectMasterData.m_ConditionSign);

		builder.Append(string.Format(theme, param + sign));
		builder.Append(string.Format("のキャラクターを\n{0}勝とう！", CreateExplanationNeedNumber(subjectMasterData.m_NeedNumber)));

		return builder.ToString();
	}

	public static string GetExpSubjectDeckCondition(int condition)
	{
		// Out-of-range conditions are clamped onto the first or last template instead of throwing.
		int index = Mathf.Clamp(condition, 0, EXP_SUBJECT_DECKCONDITON.Length-1);
		return EXP_SUBJECT_DECKCONDITON[index];
	}

	private static string CreateExplanationTheme(Subject.DeckCondition condition)
	{
		return GetExpSubjectDeckCondition((int)condition);
	}

	/// <summary>
	/// Type and Attr use the parameter as an index into the player info's name tables, so it must
	/// be within those arrays. Rare shows the parameter minus one, so a stored 5 is displayed as 4.
	/// All other conditions print the number unchanged.
	/// </summary>
	private static string CreateExplanationParam(Subject.DeckCondition condition, int param, PlayerParamInfo paramInfo)
	{
		switch(condition)
		{
		case Subject.DeckCondition.Type:
			return paramInfo.typeNamesJP[param];
		
		case Subject.DeckCondition.Attr:
			return paramInfo.attrNamesJP[param];
		
		case Subject.DeckCondition.Rare:
			return (param - 1).ToString();

		default:
			return param.ToString();
		}
	}

	/// <summary>
	/// Unlike the condition lookup, this one is not clamped, so the sign must be 0..2.
	/// </summary>
	private static string CreateExplanationSign(Subject.Sign sign)
	{
		return EXP_SUBJECT_SIGN[(int)sign];
	}

	/// <summary>
	/// Zero chooses a separate phrase about leaving the characters out of the team. Any other count
	/// is formatted into a phrase about putting that many in.
	/// </summary>
	private static string CreateExplanationNeedNumber(int needNumber)
	{
		if(needNumber == 0)
		{
			return "チームに入れずに";
		}
		else
		{
			return string.Format("チームに{0}体入れて", needNumber);
		}
	}
}

// サブジェクトマスタの各ライン
[System.Serializable]
public class SubjectMasterData
{
	public int			m_SeqId = 0;
	public int			m_Condition = 0;
	public int			m_ConditionParam = 0;
	public int			m_ConditionSign = 0;
	public int			m_NeedNumber = 0;
	public string		m_Name = string.Empty;
	public string		m_Explanation = string.Empty;
}
}
