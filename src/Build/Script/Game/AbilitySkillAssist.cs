/*
 * Turns ability-skill script text into buff records and renders them as display text. A script is
 * split on '/' by the CreateAssists overloads, and each piece goes through MakeAbilitySkillAssist.
 * That method fills the filter masks, the Param, the numeric value and the activation condition,
 * and marks the record enabled only when parsing succeeds. The Param, State, Limited and IconType
 * enums index the parallel string tables by ordinal, so their orders must stay in step. The text
 * methods and IsAssistable read only the fields the parser set.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilitySkillAssist
{
	/// <summary>
	/// Activation condition; ordinals line up with stateNameTable, and GetStateText shows how
	/// stateParam and stateParam2 are read for each one.
	/// </summary>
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
		Partner,
	};

	/// <summary>
	/// Effect kind; the ordinal is the index into paramKeys, which the parser uses, and into
	/// paramNames, so a new entry must be added at the same position in both tables.
	/// </summary>
	public enum Param
	{
		Atk,
		Def,
		Asp,
		Rsp,
		Range,
		Speed,
		Hp,
		Msp,
		LAtk,
		LDef,
		DisablePoison,
		DisableParalysis,
		DisableKnockback,
		DoubleSkillPoint,
		CostCut,
		StunHp,
		StunAtk,
		BoostSp,
		BoostItem,
		CharaDrop,
		AddHp,
		AddAtk,
		ResistPoison,
		ResistParalysis,
		StunTime,
		DisableCurse,
		DisableAspDown,
		DisableDefDown,
		DisableRangeDown,
		DisableAllParamDown,
		DisableAllDisease,
		SuperCompensation,
		AllAttack,
		GemDrop,
		Critical,
		DisableHate,
		DisableSeal,
		AllHeal,
		LimitPointUp,
	};

	/// <summary>
	/// Extra restriction copied onto each record; ordinals line up with limitedNameTable.
	/// </summary>
	public enum Limited
	{
		None,
		ToBoss,
		MapHeal,
	};
	
	/// <summary>
	/// Icon kinds; each entry before Count indexes spriteNames and iconNameTable, so Count equals
	/// the number of icons.
	/// </summary>
	public enum IconType
	{
		HpUp,
		AtkUp,
		SpeedUp,
		RangeUp,
		RecoverUp,
		FighterKiller,
		SniperKiller,
		TankerKiller,
		WizardKiller,
		HealerKiller,
		LoadKiller,
		FighterDef,
		SniperDef,
		TankerDef,
		WizardDef,
		HealerDef,
		LoadDef,
		PoisonDef,
		ParalyzeDef,
		KnockbackDef,
		StunHpUp,
		StunAtkUp,
		CostCut,
		BoostSp,
		DoubleSp,
		BoostItem,
		BoostDrop,
		RPoison,
		RParalyze,
		StunTime,
		CurseDef,
		DefenceUp,
		MoveSpeedUp,
		SuperComp,
		GemDrop,
		AttackAll,
		Critical,
		AbnormalStateDef,
		HealAll,
		ParamDownDef,
		SealDef,
		LpUp,
		Count
	};

	/// <summary>
	/// True once a script token has parsed fully; CreateAssists drops records left false, and the
	/// JP explanation shows an error text for them.
	/// </summary>
	public bool enabled;
	/// <summary>
	/// Filter letter 'A' sets bit 1, 'B' bit 2 and so on, so a letter never sets bit 0; both masks
	/// become -1 when the filter names nothing, so every unit matches.
	/// </summary>
	public int typeMask;
	/// <summary>
	/// Filter digit n, from 1 to 9, sets bit n.
	/// </summary>
	public int attrMask;
	public Param param;
	/// <summary>
	/// Parsed magnitude, negative when the token contains '-'; a flag param with no number gets 0.
	/// </summary>
	public float value;
	public string secondScript;
	public State state;
	/// <summary>
	/// Condition argument: a percentage, a count, seconds or a partner unit id, depending on state;
	/// stateParam2 is the upper count bound, where 0 means an exact count.
	/// </summary>
	public int stateParam;
	public int stateParam2;
	public Limited limited;

	public AbilitySkillAssist(AbilitySkill ability)
	{
		// Parses the whole script as one token; scripts holding several '/'-separated pieces go
		// through CreateAssists instead.
		MakeAbilitySkillAssist(ability.script, ability.secondScript, (AbilitySkillAssist.State)ability.state, ability.stateParam, ability.stateParam2, (AbilitySkillAssist.Limited)ability.limited);
	}

	public AbilitySkillAssist(string script, string secondScript, State state, int param1, int param2, Limited limited)
	{
		MakeAbilitySkillAssist(script, secondScript, state, param1, param2, limited);
	}

	/// <summary>
	/// Script keys in Param order; the parser turns the index of the matching key straight into a
	/// Param.
	/// </summary>
	public static string[] paramKeys = new string[]
	{
		"ATK",
		"DEF",
		"ASP",
		"RSP",
		"RNG",
		"SPD",
		"HP",
		"MSP",
		"LATK",
		"LDEF",
		"DPOISON",
		"DPARALYZE",
		"DKNOCKBACK",
		"DOUBLESP",
		"COSTCUT",
		"STUNHP",
		"STUNATK",
		"BOOSTSP",
		"BOOSTITEM",
		"CHARADROP",
		"ADDHP",
		"ADDATK",
		"RPOISON",
		"RPARALYZE",
		"STUNTIME",
		"DCURSE",
		"DASPDOWN",
		"DDEFDOWN",
		"DRNGDOWN",
		"DPARAMDOWN",
		"DDISEASE",
		"SUPERCOMP",
		"ALLATTACK",
		"GEMDROP",
		"CRITICAL",
		"DHATE",
		"DSEAL",
		"ALLHEAL",
		"LPUP",
	};

	/// <summary>
	/// Display names in Param order, read by GetAbilitySkillExplanationJP.
	/// </summary>
	public static string[] paramNames = new string[]
	{
		"攻撃力",
		"防御力",
		"攻撃速度",
		"回復速度",
		"射程",
		"移動速度",
		"HP",
		"MSP",
		"攻撃",
		"防御",
		"毒を無効化",
		"麻痺を無効化",
		"吹っ飛びを無効化",
		"獲得SPを2倍に",
		"デッキコスト",
		"スタンHP",
		"スタン攻撃力",
		"開始時SP",
		"回復アイテム効果",
		"ドロップ率",
		"HP",
		"攻撃力",
		"毒のダメージ",
		"麻痺",
		"スタン時間",
		"呪いを無効化",
		"攻撃速度ダウンを無効化",
		"防御力ダウンを無効化",
		"射程ダウンを無効化",
		"パラメータダウンを無効化",
		"状態異常を無効化",
		"マップクリア時にHP",
		"通常攻撃を全体化",
		"宝石ドロップ率",
		"クリティカル率",
		"挑発を無効化",
		"封印を無効化",
		"回復を全体化",
		"チームの獲得リミットポイント",
	};
	
	/// <summary>
	/// Sprite names in IconType order.
	/// </summary>
	private static string[] spriteNames = new string[]
	{
		"Ability01_HpUp",				// HpUp
		"Ability02_AttackUp",			// AtkUp
		"Ability03_SpeedUp",			// SpeedUp
		"Ability04_RangeUp",			// RangeUp
		"Ability05_HeartUp",			// RecoverUp
		"Ability06_FighterKiller",		// FighterKiller
		"Ability07_SniperKiller",		// SniperKiller
		"Ability08_TankerKiller",		// TankerKiller
		"Ability09_WizardKiller",		// WizardKiller
		"Ability10_HealerKiller",		// HealerKiller
		"Ability11_LordKiller",			// LoadKiller
		"Ability12_FighterTaisei",		// FighterDef
		"Ability13_SniperTaisei",		// SniperDef
		"Ability14_TankerTaisei",		// TankerDef
		"Ability15_WizardTaisei",		// WizardDef
		"Ability16_HealerTaisei",		// HealerDef
		"Ability17_LordTaisei",			// LoadDef
		"Ability18_PoisonNo",			// PoisonDef
		"Ability19_PalsyNo",			// ParalyzeDef
		"Ability20_FlyNo",				// KnockbackDef
		"Ability21_StanTaisei",			// StunHpUp
		"Ability22_StanUp",				// StunAtkUp
		"Ability23_CostCut",			// CostCut
		"Ability24_SpBoost",			// BoostSp
		"Ability25_SpIncrease",			// DoubleSp
		"Ability26_HealIncrease",		// BoostItem
		"Ability27_ItemDrop",			// BoostDrop
		"Ability28_PoisonDown",			// RPoison
		"Ability29_PalsyShort",			// RParalyze
		"Ability30_FlyLong",			// StunTime
		"Ability31_CurseNo",			// CurseDef
		"Ability32_DefendUp",			// DefenceUp
		"Ability33_MoveSpeedUp",		// MoveSpeedUp
		"Ability34_HpUltraUp",			// SuperComp
		"Ability35_JewelDrop",			// GemDrop
		"Ability36_AttackAll",			// AttackAll
		"Ability37_Criticall",			// Critical
		"Ability38_AllNo",				// AbnormalStateDef
		"Ability39_HeartAll",			// HealAll
		"Ability40_ParaDown",			// ParamDownDef
		"Ability41_SealedNo",			// SealDef
		"Ability42_LimitPointUp",		// LpUp
	};

	public static string[] iconNameTable = new string[]
	{
		"ＨＰアップ", 				// HpUp
		"攻撃アップ", 			// AtkUp
		"速さアップ", 			// SpeedUp
		"射程アップ", 			// RangeUp
		"回復アップ", 			// RecoverUp
		"ファイターキラー", 		// FighterKiller
		"スナイパーキラー", 		// SniperKiller
		"タンカーキラー", 		// TankerKiller
		"ウィザードキラー", 		// WizardKiller
		"ヒーラーキラー", 		// HealerKiller
		"ロードキラー", 		// LoadKiller
		"ファイター耐性", 		// FighterDef
		"スナイパー耐性", 		// SniperDef
		"タンカー耐性", 		// TankerDef
		"ウィザード耐性", 		// WizardDef
		"ヒーラー耐性", 		// HealerDef
		"ロード耐性", 			// LoadDef
		"毒無効", 				// PoisonDef
		"麻痺無効", 			// ParalyzeDef
		"吹っ飛び耐性", 		// KnockbackDef
		"スタン耐性", 			// StunHpUp
		"スタンアップ", 		// StunAtkUp
		"コストカット", 		// CostCut
		"ＳＰブースト", 		// BoostSp
		"ＳＰたまりやすい",		// DoubleSp
		"回復アイテム倍加",		// BoostItem
		"アイテムドロップ",		// BoostDrop
		"毒ダメージ軽減", 		// RPoison	
		"麻痺時間減少", 		// RParalyze
		"スタン時間延長", 		// StunTime	
		"呪い無効", 			// CurseDef	
		"防御アップ", 			// DefenceUp	
		"移動速度UP", 			// MoveSpeedUp
		"超回復", 				// SuperComp	
		"宝石ドロップアップ",	// GemDrop		
		"全体攻撃", 			// AttackAll	
		"クリティカル",			// Critical		
		"状態異常無効",			// AbnormalStateDef
		"全体回復",				// HealAll		
		"パラメータダウン無効", 	// ParamDownDef	
		"封印無効",				// SealDef		
		"リミットポイントアップ",	// LpUp			
	};

	public static string[] stateNameTable = new string[]
	{
		"条件なし", 				// State.None			
		"後衛HPがｘ％以上", 		// State.SelfHpOver		
		"後衛HPがｘ％以下", 		// State.SelfHpUnder	
		"前衛HPがｘ％以上", 		// State.PartnerHpOver	
		"前衛HPがｘ％以下", 		// State.PartnerHpUnder	
		"敵がｘ体", 			// State.AttackerCount	
		"味方がｘ体", 			// State.DefenderCount	
		"マップ開始ｘ秒", 		// State.MapTime		
		"前衛がｘ", 			// State.Partner		
	};

	public static string[] limitedNameTable = new string[]
	{
		"限定なし",			// Limited.None	
		"ボスに対して",		// Limited.ToBoss	
		"ﾏｯﾌﾟHP回復無効",	// Limited.MapHeal	
	};

	static public string GetIconSpriteMainName(IconType iconType)
	{
		// The enum ordinal indexes the table directly, so only values before Count are valid.
		int num = (int)iconType;
		return AbilitySkillAssist.spriteNames[num];
	}

	static public string GetIconSpriteRareName(int iconLevel)
	{
		// Levels below 1 have no rarity overlay.
		if (iconLevel < 1)
		{
			return string.Empty;
		}
		// Clamping to a single digit keeps the suffix two digits wide: level 3 gives
		// Ability_rare03 and level 12 gives Ability_rare09.
		iconLevel = UnityEngine.Mathf.Clamp(iconLevel, 1, 9);
		return "Ability_rare0" + iconLevel.ToString();
	}

	/// <summary>
	/// Formats value by param group: additive stats as a signed number, CostCut always with a minus
	/// sign, on/off flags as nothing, percentage params with a ％ sign, and all remaining params
	/// (Atk, Hp, Msp, LAtk, BoostItem, CharaDrop, ResistPoison, GemDrop) as a multiplier.
	/// </summary>
	public string GetParamValueText()
	{
		string result;
		switch (this.param)
		{
		case Param.Def:
		case Param.Asp:
		case Param.Rsp:
		case Param.Range:
		case AbilitySkillAssist.Param.Speed:
		case AbilitySkillAssist.Param.LDef:
		case AbilitySkillAssist.Param.StunHp:
		case AbilitySkillAssist.Param.StunAtk:
		case AbilitySkillAssist.Param.AddHp:
		case AbilitySkillAssist.Param.AddAtk:
		case AbilitySkillAssist.Param.ResistParalysis:
		case AbilitySkillAssist.Param.StunTime:
			// Negative values are printed with a single minus sign, so -3 gives "-3" rather than
			// "+-3".
			if (this.value >= 0f)
			{
				result = string.Format("+{0}", this.value);
			}
			else
			{
				result = string.Format("-{0}", -this.value);
			}
			break;
		case AbilitySkillAssist.Param.CostCut:
			// The sign of value is ignored, so 2 and -2 both print "-2".
			result = string.Format("-{0}", Mathf.Abs(this.value));
			break;
		case AbilitySkillAssist.Param.DisablePoison:
		case AbilitySkillAssist.Param.DisableParalysis:
		case AbilitySkillAssist.Param.DisableKnockback:
		case AbilitySkillAssist.Param.DoubleSkillPoint:
		case AbilitySkillAssist.Param.DisableCurse:
		case AbilitySkillAssist.Param.DisableAspDown:
		case AbilitySkillAssist.Param.DisableDefDown:
		case AbilitySkillAssist.Param.DisableRangeDown:
		case AbilitySkillAssist.Param.DisableAllParamDown:
		case AbilitySkillAssist.Param.DisableAllDisease:
		case AbilitySkillAssist.Param.AllAttack:
		case AbilitySkillAssist.Param.DisableHate:
		case AbilitySkillAssist.Param.DisableSeal:
		case AbilitySkillAssist.Param.AllHeal:
			result = string.Empty;
			break;
		case AbilitySkillAssist.Param.LimitPointUp:
			result = string.Format("+{0}％", Mathf.Abs(this.value));
			break;
		case AbilitySkillAssist.Param.BoostSp:
		case AbilitySkillAssist.Param.SuperCompensation:
		case AbilitySkillAssist.Param.Critical:
			if (this.value >= 0f)
			{
				result = string.Format("+{0}％", this.value);
			}
			else
			{
				result = string.Format("-{0}％", -this.value);
			}
			break;
		default:
			// For example, value 1.5 prints "1.5倍に".
			result = string.Format("{0}倍に", this.value);
			break;
		}
		return result;
	}

	/// <summary>
	/// Shorter form for deck icons: the signed group here also includes SuperCompensation, and
	/// every other param, flags and CostCut included, prints as x followed by value, e.g. x1.5.
	/// </summary>
	public string GetParamValueTextAtDeckIcon()
	{
		string result;
		switch (this.param)
		{
		case Param.Def:
		case Param.Asp:
		case Param.Rsp:
		case Param.Range:
		case AbilitySkillAssist.Param.Speed:
		case AbilitySkillAssist.Param.LDef:
		case AbilitySkillAssist.Param.StunHp:
		case AbilitySkillAssist.Param.StunAtk:
		case AbilitySkillAssist.Param.AddHp:
		case AbilitySkillAssist.Param.AddAtk:
		case AbilitySkillAssist.Param.ResistParalysis:
		case AbilitySkillAssist.Param.StunTime:
		case AbilitySkillAssist.Param.SuperCompensation:
			if (this.value >= 0f)
			{
				result = string.Format("+{0}", this.value);
			}
			else
			{
				result = string.Format("-{0}", -this.value);
			}
			break;
		default:
			result = string.Format("x{0}", this.value);
			break;
		}
		return result;
	}

	public static List<AbilitySkillAssist> CreateAssists(Net.CharaData unitData)
	{
		// Looks up the unit master by character id; ability_count sets how many ability slots take
		// effect.
		Unit unit = SingleObject<ExternalData>.instance.GetUnit(unitData.chara_id);
		return AbilitySkillAssist.CreateAssists(unit, unitData.ability_count);
	}

	/// <summary>
	/// Splits the skill's script on '/' and parses each piece with the skill's shared condition and
	/// limit, so "ATK+10/'DPOISON" yields two records. Empty pieces from "//" or a trailing '/' are
	/// skipped, and pieces that fail to parse are dropped.
	/// </summary>
	public static List<AbilitySkillAssist> CreateAssists(AbilitySkill ability)
	{
		List<AbilitySkillAssist> list = new List<AbilitySkillAssist>();
		string secondScript = ability.secondScript;
		string script = ability.script;
		AbilitySkillAssist.State state = (AbilitySkillAssist.State)ability.state;
		int stateParam = ability.stateParam;
		int stateParam2 = ability.stateParam2;
		AbilitySkillAssist.Limited limited = (AbilitySkillAssist.Limited)ability.limited;
		while (true)
		{
			// Each pass cuts off the first piece; the loop ends after the last piece, the one with
			// no '/' left in it.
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
				AbilitySkillAssist abilitySkillAssist = new AbilitySkillAssist(text, secondScript, state, stateParam, stateParam2, limited);
				if (abilitySkillAssist.enabled)
				{
					list.Add(abilitySkillAssist);
				}
			}
			if (num < 0)
			{
				break;
			}
		}
		return list;
	}

	/// <summary>
	/// Collects, in slot order, the records of the first abilityLevel entries of unit.abilityID,
	/// which must hold at least that many ids; ids with no skill data are skipped.
	/// </summary>
	public static List<AbilitySkillAssist> CreateAssists(Unit unit, uint abilityLevel)
	{
		List<AbilitySkillAssist> list = new List<AbilitySkillAssist>();
		for (int i = 0; i < (int)abilityLevel; i++)
		{
			AbilitySkill abilitySkill = SingleObject<ExternalData>.instance.GetAbilitySkill(unit.abilityID[i]);
			if (abilitySkill != null)
			{
				List<AbilitySkillAssist> list2 = AbilitySkillAssist.CreateAssists(abilitySkill);
				foreach (AbilitySkillAssist current in list2)
				{
					list.Add(current);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Same splitting as the AbilitySkill overload, for callers that hold the fields separately.
	/// </summary>
	public static List<AbilitySkillAssist> CreateAssists(string script, string secondScript, State state, int param1, int param2, Limited limited)
	{
		List<AbilitySkillAssist> list = new List<AbilitySkillAssist>();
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
				AbilitySkillAssist abilitySkillAssist = new AbilitySkillAssist(text, secondScript, state, param1, param2, limited);
				if (abilitySkillAssist.enabled)
				{
					list.Add(abilitySkillAssist);
				}
			}
			if (num < 0)
			{
				break;
			}
		}
		return list;
	}

	/// <summary>
	/// Parses one token of the form [filter']KEY[op number]. For "AB'ATK+10", filter "AB" sets
	/// typeMask bits 1 and 2 (value 6), KEY ATK gives Param.Atk, and value is 10. The value,
	/// condition and limit fields are written only on success, which is also when enabled becomes
	/// true.
	/// </summary>
	public void MakeAbilitySkillAssist(string script, string secondScript, AbilitySkillAssist.State state, int param1, int param2, AbilitySkillAssist.Limited limited)
	{
		// An empty token counts as enabled but leaves both masks at 0, so the JP explanation
		// renders nothing for it.
		if (script == string.Empty)
		{
			this.enabled = true;
			return;
		}
		int num = script.IndexOf('*');
		int num2 = script.IndexOf('+');
		int num3 = script.IndexOf('-');
		// The operator is whichever of the first '*', '+' and '-' positions comes last; the text
		// before it is filter and key, and the text after it is the number. With no operator the
		// number text stays "0".
		int num4 = Mathf.Max(new int[]
		{
			num,
			num2,
			num3
		});
		string text = script;
		string text2 = "0";
		if (num4 >= 0)
		{
			text = script.Substring(0, num4);
			text2 = script.Substring(num4 + 1);
		}
		// An apostrophe separates the filter letters from the key; without one, the whole left
		// part is the key.
		int num5 = text.IndexOf('\'');
		string text3;
		string text4;
		if (num5 < 0)
		{
			text3 = string.Empty;
			text4 = text;
		}
		else
		{
			text3 = text.Substring(0, num5);
			text4 = text.Substring(num5 + 1);
		}
		int num6 = 0;
		while (num6 < text3.Length)
		{
			char c = text3[num6++];
			if (c >= 'A' && c <= 'Z')
			{
				// 'A' maps to bit 1 and 'Z' to bit 26; the & 31 keeps the shift inside an int.
				this.typeMask |= 1 << (int)(1 + c - 'A' & '\u001f');
			}
			if (c >= '1' && c <= '9')
			{
				// '1' maps to bit 1 and '9' to bit 9.
				this.attrMask |= 1 << (int)(1 + c - '1' & '\u001f');
			}
		}
		// No filter means the effect applies to everyone, so all bits are set.
		if (this.typeMask == 0 && this.attrMask == 0)
		{
			this.typeMask = -1;
			this.attrMask = -1;
		}
		// -1 marks an unknown key; param keeps it, and enabled stays false, when no paramKeys
		// entry matches exactly.
		this.param = (AbilitySkillAssist.Param)(-1);
		for (int i = 0; i < AbilitySkillAssist.paramKeys.Length; i++)
		{
			if (AbilitySkillAssist.paramKeys[i] == text4)
			{
				this.param = (AbilitySkillAssist.Param)i;
				break;
			}
		}
		if ((int)this.param < 0)
		{
			return;
		}
		// On/off params need no number; every other param returns without enabling when the token
		// has no operator.
		switch (this.param)
		{
		case AbilitySkillAssist.Param.DisablePoison:
		case AbilitySkillAssist.Param.DisableParalysis:
		case AbilitySkillAssist.Param.DisableKnockback:
		case AbilitySkillAssist.Param.DoubleSkillPoint:
		case AbilitySkillAssist.Param.DisableCurse:
		case AbilitySkillAssist.Param.DisableAspDown:
		case AbilitySkillAssist.Param.DisableDefDown:
		case AbilitySkillAssist.Param.DisableRangeDown:
		case AbilitySkillAssist.Param.DisableAllParamDown:
		case AbilitySkillAssist.Param.DisableAllDisease:
		case AbilitySkillAssist.Param.AllAttack:
		case AbilitySkillAssist.Param.DisableHate:
		case AbilitySkillAssist.Param.DisableSeal:
		case AbilitySkillAssist.Param.AllHeal:
			break;
		default:
			if (num4 < 0)
			{
				return;
			}
			break;
		}
		float num7 = 0f;
		float num8 = 0f;
		// Reads the number by hand: digits build the integer part until a '.' switches to adding
		// tenths, hundredths and so on, and any other character is ignored. For "12.5", the
		// integer part reaches 12, then the 5 after '.' gives 12.5.
		for (int j = 0; j < text2.Length; j++)
		{
			if (text2[j] >= '0' && text2[j] <= '9')
			{
				int num9 = (int)(text2[j] - '0');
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
			else if (text2[j] == '.')
			{
				num8 = 0.1f;
			}
		}
		// A '-' anywhere in the token negates the value, whichever operator was picked; '*' and
		// '+' leave no trace in the record.
		if (num3 >= 0)
		{
			num7 = -num7;
		}
		this.value = num7;
		this.secondScript = secondScript;
		this.state = state;
		this.stateParam = param1;
		this.stateParam2 = param2;
		this.limited = limited;
		this.enabled = true;
	}

	/// <summary>
	/// Overload taking the condition as a raw int, in the form AbilitySkill stores it.
	/// </summary>
	public static string GetStateText(int stateType, int param1, int param2, Dictionary<uint, Unit> units)
	{
		return AbilitySkillAssist.GetStateText((AbilitySkillAssist.State)stateType, param1, param2, units);
	}

	/// <summary>
	/// Builds the condition phrase shown before the effect; None yields an empty string. The count
	/// states show a range when param2 is nonzero, e.g. 2 to 4 enemies. units is read only for
	/// Partner.
	/// </summary>
	public static string GetStateText(AbilitySkillAssist.State stateType, int param1, int param2, Dictionary<uint, Unit> units)
	{
		string result = string.Empty;
		switch (stateType)
		{
		case AbilitySkillAssist.State.None:
			break;
		case AbilitySkillAssist.State.SelfHpOver:
			result = string.Format("後衛HPが{0}%以上の時", param1);
			break;
		case AbilitySkillAssist.State.SelfHpUnder:
			result = string.Format("後衛HPが{0}%以下の時", param1);
			break;
		case AbilitySkillAssist.State.PartnerHpOver:
			result = string.Format("前衛HPが{0}%以上の時", param1);
			break;
		case AbilitySkillAssist.State.PartnerHpUnder:
			result = string.Format("前衛HPが{0}%以下の時", param1);
			break;
		case AbilitySkillAssist.State.AttackerCount:
			if (param2 == 0)
			{
				result = string.Format("敵が{0}体の時", param1);
			}
			else
			{
				result = string.Format("敵が{0}～{1}体の時", param1, param2);
			}
			break;
		case AbilitySkillAssist.State.DefenderCount:
			if (param2 == 0)
			{
				result = string.Format("味方が{0}体の時", param1);
			}
			else
			{
				result = string.Format("味方が{0}～{1}体の時", param1, param2);
			}
			break;
		case AbilitySkillAssist.State.MapTime:
			result = string.Format("マップ開始{0}秒まで", param1);
			break;
		case AbilitySkillAssist.State.Partner:
			// A partner id missing from units leaves the text empty, while an id mapped to null
			// prints ???.
			if (units.ContainsKey((uint)param1))
			{
				Unit unit = units[(uint)param1];
				if (unit != null)
				{
					result = string.Format("前衛が{0}の時", unit.nameJP);
				}
				else
				{
					result = string.Format("前衛が{0}の時", "???");
				}
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns the error text for a record that failed to parse, and an empty string for one whose
	/// masks are both 0. Otherwise it prefixes the condition phrase and, when MakeFilterText
	/// returns something, the filter text, then picks a sentence pattern by param.
	/// </summary>
	public string GetAbilitySkillExplanationJP(PlayerParamInfo playerParamInfo, Dictionary<uint, Unit> units)
	{
		if (!this.enabled)
		{
			return "スクリプトエラー";
		}
		if (this.typeMask == 0 && this.attrMask == 0)
		{
			return string.Empty;
		}
		string text = string.Empty;
		string stateText = AbilitySkillAssist.GetStateText(this.state, this.stateParam, this.stateParam2, units);
		string text2 = playerParamInfo.MakeFilterText(this.typeMask, this.attrMask);
		string text3 = AbilitySkillAssist.paramNames[(int)this.param];
		string paramValueText = this.GetParamValueText();
		if (stateText != string.Empty)
		{
			text = stateText + " ";
		}
		if (text2 != string.Empty)
		{
			text = text + text2 + "への";
		}
		string text4;
		switch (this.param)
		{
		case AbilitySkillAssist.Param.DisablePoison:
		case AbilitySkillAssist.Param.DisableParalysis:
		case AbilitySkillAssist.Param.DisableKnockback:
		case AbilitySkillAssist.Param.DoubleSkillPoint:
		case AbilitySkillAssist.Param.DisableCurse:
		case AbilitySkillAssist.Param.DisableAspDown:
		case AbilitySkillAssist.Param.DisableDefDown:
		case AbilitySkillAssist.Param.DisableRangeDown:
		case AbilitySkillAssist.Param.DisableAllParamDown:
		case AbilitySkillAssist.Param.DisableAllDisease:
		case AbilitySkillAssist.Param.AllAttack:
		case AbilitySkillAssist.Param.DisableHate:
		case AbilitySkillAssist.Param.DisableSeal:
		case AbilitySkillAssist.Param.AllHeal:
			text4 = string.Format("{1}する", text, text3);
			break;
		case AbilitySkillAssist.Param.ResistParalysis:
		case AbilitySkillAssist.Param.StunTime:
		{
			int num;
			// Reads the signed text from GetParamValueText back as an int. "+2" gives 2 and the
			// longer wording, zero or less gives the shorter wording, and the magnitude is shown
			// as seconds.
			int.TryParse(paramValueText, out num);
			text4 = string.Format((num <= 0) ? "{1}を{2}秒間短くする" : "{1}を{2}秒間長くする", text, text3, Mathf.Abs(num));
			break;
		}
		case AbilitySkillAssist.Param.SuperCompensation:
			// SuperCompensation uses the recovery wording together with the percentage text.
			text4 = string.Format("{0}{1}を{2}回復する", text, text3, paramValueText);
			break;
		default:
			text4 = string.Format("{0}{1}を{2}する", text, text3, paramValueText);
			break;
		}
		return text4;
	}

	public string GetAbilitySkillExplanationUS(PlayerParamInfo playerParamInfo)
	{
		if (!this.enabled)
		{
			return "Script Error";
		}
		return "Not implemented";
	}

	/// <summary>
	/// A unit qualifies when its attribute bit is in attrMask, its type bit is in typeMask, or its
	/// second type (when above 0) is in typeMask. Because letters start at bit 1, type 1 matches
	/// filter letter 'A'; with masks of -1, every unit matches.
	/// </summary>
	public static bool IsAssistable(AbilitySkillAssist assist, Unit unit)
	{
		bool flag = (assist.attrMask & 1 << unit.attr) != 0;
		bool flag2 = (assist.typeMask & 1 << unit.type) != 0;
		bool flag3 = unit.type2 > 0 && (assist.typeMask & 1 << unit.type2) != 0;
		return flag || flag2 || flag3;
	}
}
