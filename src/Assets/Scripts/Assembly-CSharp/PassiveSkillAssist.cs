/*
 * Turns a passive-skill script into stat changes for units picked by type and attribute bitmasks,
 * and renders them as Japanese text. CreateAssists splits the script on '/' and passes each piece
 * to the constructor. The constructor reads an optional filter prefix ending in an apostrophe,
 * then '&'-separated entries, each a key, an operator and a number. Only a piece that parses fully
 * becomes enabled, and only enabled pieces are kept. IsAssistable then tests units against the
 * masks.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassiveSkillAssist
{
	public enum Param
	{
		Atk,
		Def,
		Asp,
		Rsp,
		Range,
		Speed,
		Hp,
		Msp
	}

	public enum State
	{
		None,
		SelfHpOver,
		SelfHpUnder,
		PartnerHpOver,
		PartnerHpUnder,
		AttackerCount,
		DefenderCount,
		MapTime,
		Partner
	}

	public enum Limited
	{
		None,
		ToBoss,
		MapHeal
	}

	/// <summary>
	/// Set only after every entry parses, or for an empty script; the explanation method relies on
	/// it to skip half-built lists.
	/// </summary>
	public bool enabled;

	/// <summary>
	/// Letter n from 'A' in the prefix sets bit n+1, so 'C' sets bit 3 (value 8); digits fill
	/// attrMask the same way, starting from '1'. -1 means every bit.
	/// </summary>
	public int typeMask;

	public int attrMask;

	public State state;

	public int stateParam;

	public int stateParam2;

	public Limited limited;

	public List<Param> listParam = new List<Param>();

	public List<float> listValue = new List<float>();

	public static string[] paramKeys = new string[8]
	{
		"ATK",
		"DEF",
		"ASP",
		"RSP",
		"RNG",
		"SPD",
		"HP",
		"MSP"
	};

	public static string[] paramNames = new string[8]
	{
		"攻撃力",
		"防御力",
		"攻撃速度",
		"回復速度",
		"射程",
		"移動速度",
		"HP",
		"発動SP"
	};

	public static string[] spriteNames = new string[8]
	{
		"status_icon_s_2",
		"status_icon_s_6",
		"status_icon_s_3",
		"status_icon_s_5",
		"status_icon_s_4",
		"status_icon_s_7",
		"status_icon_s_1",
		"status_icon_s_8"
	};

	public static string[] stateNameTable = new string[9]
	{
		"条件なし",
		"後衛HPがｘ％以上",
		"後衛HPがｘ％以下",
		"前衛HPがｘ％以上",
		"前衛HPがｘ％以下",
		"敵がｘ体",
		"味方がｘ体",
		"マップ開始ｘ秒",
		"前衛がｘ"
	};

	public static string[] limitedNameTable = new string[3]
	{
		"限定なし",
		"ボスに対して",
		"ﾏｯﾌﾟHP回復無効"
	};

	public PassiveSkillAssist(string script, State state, int param1, int param2, Limited limited)
	{
		listParam.Clear();
		listValue.Clear();
		// An empty script is enabled with zero masks and no entries, which the JP explanation
		// turns into empty text.
		if (script == string.Empty)
		{
			enabled = true;
			return;
		}
		// The prefix ends at the furthest of the first '*', '+' and '-'. An apostrophe is only
		// looked for before that point, and a script with no operator at all is rejected.
		int num = script.IndexOf('*');
		int num2 = script.IndexOf('+');
		int num3 = script.IndexOf('-');
		int width = Mathf.Max(num, num2, num3);
		if (width < 0)
		{
			return;
		}
		string text = script.Substring(0, width);
		int num4 = text.IndexOf('\'');
		string text2;
		string text3;
		if (num4 < 0)
		{
			text2 = string.Empty;
			text3 = script;
		}
		else
		{
			text2 = text.Substring(0, num4);
			text3 = script.Substring(num4 + 1);
		}
		int num5 = 0;
		while (num5 < text2.Length)
		{
			char c = text2[num5++];
			if (c >= 'A' && c <= 'Z')
			{
				typeMask |= 1 << (1 + c - 65 & 0x1F);
			}
			if (c >= '1' && c <= '9')
			{
				attrMask |= 1 << (1 + c - 49 & 0x1F);
			}
		}
		// A prefix with no filter letters or digits turns on all 32 bits of both masks, so
		// IsAssistable accepts every unit.
		if (typeMask == 0 && attrMask == 0)
		{
			typeMask = -1;
			attrMask = -1;
		}
		while (true)
		{
			int num6 = text3.IndexOf('&');
			string text4;
			if (num6 < 0)
			{
				text4 = text3;
			}
			else
			{
				text4 = text3.Substring(0, num6);
				text3 = text3.Substring(num6 + 1);
			}
			if (text4 != string.Empty)
			{
				num = text4.IndexOf('*');
				num2 = text4.IndexOf('+');
				num3 = text4.IndexOf('-');
				width = Mathf.Max(num, num2, num3);
				if (width < 0)
				{
					listParam.Clear();
					listValue.Clear();
					return;
				}
				string text5 = text4.Substring(0, width);
				string text6 = text4.Substring(width + 1);
				int count = listParam.Count;
				// A -1 placeholder goes in first. An unknown key leaves it in place and breaks the
				// loop with enabled still false, so it is never rendered.
				listParam.Add((Param)(-1));
				listValue.Add(0f);
				listParam[count] = (Param)(-1);
				for (int i = 0; i < paramKeys.Length; i++)
				{
					if (paramKeys[i] == text5)
					{
						listParam[count] = (Param)i;
						break;
					}
				}
				if ((int)listParam[count] < 0)
				{
					break;
				}
				float num7 = 0f;
				float num8 = 0f;
				// Digits accumulate and '.' switches to tenths, hundredths and so on; other
				// characters are skipped. "1.25" gives 1, then 1.2, then 1.25.
				for (int j = 0; j < text6.Length; j++)
				{
					if (text6[j] >= '0' && text6[j] <= '9')
					{
						int num9 = text6[j] - 48;
						if (num8 == 0f)
						{
							num7 = num7 * 10f + (float)num9;
						}
						else
						{
							num7 += num8 * (float)num9;
							num8 *= 0.1f;
						}
					}
					else if (text6[j] == '.')
					{
						num8 = 0.1f;
					}
				}
				// Only a '-' negates the value; '*' and '+' store the number as is, so "DEF-10"
				// stores -10 and "ATK*1.5" stores 1.5.
				if (num3 >= 0)
				{
					num7 = 0f - num7;
				}
				listValue[count] = num7;
			}
			// Condition fields are stored and the assist enabled only once the final entry has
			// parsed.
			if (num6 < 0)
			{
				this.state = state;
				stateParam = param1;
				stateParam2 = param2;
				this.limited = limited;
				enabled = true;
				break;
			}
		}
	}

	public int GetParamCount()
	{
		return Mathf.Min(listParam.Count, listValue.Count);
	}

	public string GetParamValueText(int index = 0)
	{
		if (index >= listParam.Count || index >= listValue.Count)
		{
			return string.Empty;
		}
		string result;
		// Def, Asp, Range, Speed and Msp show as a signed offset, "+10" or "-5"; Atk, Rsp and Hp
		// show as a multiplier.
		switch (listParam[index])
		{
		case Param.Def:
		case Param.Asp:
		case Param.Range:
		case Param.Speed:
		case Param.Msp:
			result = ((!(listValue[index] >= 0f)) ? $"-{-listValue[index]}" : $"+{listValue[index]}");
			break;
		default:
			result = $"{listValue[index]}倍に";
			break;
		}
		return result;
	}

	public string GetParamValueTextAtDeckIcon(int index = 0)
	{
		if (index >= listParam.Count || index >= listValue.Count)
		{
			return string.Empty;
		}
		string result;
		switch (listParam[index])
		{
		case Param.Def:
		case Param.Asp:
		case Param.Range:
		case Param.Speed:
		case Param.Msp:
			result = ((!(listValue[index] >= 0f)) ? $"-{-listValue[index]}" : $"+{listValue[index]}");
			break;
		default:
			// Multipliers use the short "x1.5" form here; offsets match GetParamValueText.
			result = $"x{listValue[index]}";
			break;
		}
		return result;
	}

	public static List<PassiveSkillAssist> CreateAssists(string script, int state, int param1, int param2, int limited)
	{
		return CreateAssists(script, (State)state, param1, param2, (Limited)limited);
	}

	/// <summary>
	/// Pieces that fail to parse are dropped without error, so "ATK*1.2/FOO+3" yields one assist.
	/// All pieces share the same condition and limit.
	/// </summary>
	public static List<PassiveSkillAssist> CreateAssists(string script, State state, int param1, int param2, Limited limited)
	{
		List<PassiveSkillAssist> list = new List<PassiveSkillAssist>();
		while (true)
		{
			int num = script.IndexOf('/');
			string text;
			if (num < 0)
			{
				text = script;
			}
			else
			{
				text = script.Substring(0, num);
				script = script.Substring(num + 1);
			}
			if (text != string.Empty)
			{
				PassiveSkillAssist passiveSkillAssist = new PassiveSkillAssist(text, state, param1, param2, limited);
				if (passiveSkillAssist.enabled)
				{
					list.Add(passiveSkillAssist);
				}
			}
			if (num < 0)
			{
				break;
			}
		}
		return list;
	}

	public static string GetStateText(int stateType, int param1, int param2, Dictionary<uint, Unit> units)
	{
		return GetStateText((State)stateType, param1, param2, units);
	}

	/// <summary>
	/// Count states with a nonzero param2 show param1 to param2 as a range. Only Partner reads
	/// units, keyed by param1: a missing key gives empty text and a null unit gives a placeholder
	/// name.
	/// </summary>
	public static string GetStateText(State stateType, int param1, int param2, Dictionary<uint, Unit> units)
	{
		string result = string.Empty;
		switch (stateType)
		{
		case State.SelfHpOver:
			result = $"後衛HPが{param1}%以上の時";
			break;
		case State.SelfHpUnder:
			result = $"後衛HPが{param1}%以下の時";
			break;
		case State.PartnerHpOver:
			result = $"前衛HPが{param1}%以上の時";
			break;
		case State.PartnerHpUnder:
			result = $"前衛HPが{param1}%以下の時";
			break;
		case State.AttackerCount:
			if (param2 == 0)
			{
				result = $"敵が{param1}体の時";
			}
			else
			{
				result = $"敵が{param1}～{param2}体の時";
			}
			break;
		case State.DefenderCount:
			if (param2 == 0)
			{
				result = $"味方が{param1}体の時";
			}
			else
			{
				result = $"味方が{param1}～{param2}体の時";
			}
			break;
		case State.MapTime:
			result = $"マップ開始{param1}秒まで";
			break;
		case State.Partner:
			if (units.ContainsKey((uint)param1))
			{
				Unit unit = units[(uint)param1];
				if (unit != null)
				{
					result = $"前衛が{unit.nameJP}の時";
				}
				else
				{
					result = $"前衛が{"???"}の時";
				}
			}
			break;
		}
		return result;
	}

	public string GetPassiveSkillExplanationJP(PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
		if (!enabled)
		{
			return "スクリプトエラー";
		}
		// Zero masks arise only from an empty script, which has no entries to describe.
		if (typeMask == 0 && attrMask == 0)
		{
			return string.Empty;
		}
		string text = string.Empty;
		string stateText = GetStateText(state, stateParam, stateParam2, units);
		string text2 = playerParamInfo.MakeFilterText(typeMask, attrMask);
		if (stateText != string.Empty)
		{
			text = stateText;
		}
		if (text2 != string.Empty)
		{
			text = text + text2 + "の";
		}
		int paramCount = GetParamCount();
		for (int i = 0; i < paramCount; i++)
		{
			string text3 = paramNames[(int)listParam[i]];
			string paramValueText = GetParamValueText(i);
			// Entries are joined with a comma and the last one takes the closing verb, so two
			// entries read "AをX、BをYする".
			text = $"{text}{text3}を{paramValueText}{((i < paramCount - 1) ? "、" : "する")}";
		}
		return text;
	}

	public string GetPassiveSkillExplanationUS(PlayerParamInfo playerParamInfo)
	{
		if (!enabled)
		{
			return "Script Error";
		}
		return "Not implemented";
	}

	public static bool IsAssistable(PassiveSkillAssist assist, Unit unit)
	{
		// unit.attr 1 tests the bit set by '1' and unit.type 1 tests the bit set by 'A'; type2
		// counts only when it is positive.
		bool num = (assist.attrMask & (1 << unit.attr)) != 0;
		bool flag = (assist.typeMask & (1 << unit.type)) != 0;
		bool flag2 = unit.type2 > 0 && (assist.typeMask & (1 << unit.type2)) != 0;
		if (num || flag || flag2)
		{
			// A matching unit is still refused when the condition names a partner through a
			// positive stateParam.
			if (assist.state == State.Partner && assist.stateParam > 0)
			{
				return false;
			}
			return true;
		}
		return false;
	}
}
