/*
 * Provides shared unit helpers: static lookups that forward IDs to the ExternalData singleton,
 * stat calculators, and formatters that turn numbers into label text with inline color tags. The
 * nested AssistParam accumulates bonuses from skills. GetAssistParam creates one and feeds it each
 * AbilitySkillAssist built from the character data, and ApplySupportSkill adds passive-skill
 * bonuses the same way. Multiplier fields compose by product, additive ones by sum, and immunities
 * are ORed into a bit mask. The Apply methods then fold those totals into a base stat and clamp
 * it, as GetHpWithAbility and GetAtkWithAbility do with level-based values. ResetAssists clears
 * the totals so accumulation can start over.
 */
using UnityEngine;

public abstract class UnitBase : MonoBehaviour {

	#region static member

	/// <summary>
	/// Read on every access, so each static helper uses whatever ExternalData singleton instance
	/// exists at call time.
	/// </summary>
	static private ExternalData externalData{
		get{ return SingleObject<ExternalData>.instance; }
	}

	static public PlayerParamInfo	UnitParam{
		get{ return externalData.playerParamInfo;}
	}
	
	static public PassiveSkill PassiveSkill( uint skillId ){
		return externalData.GetPassiveSkill (skillId);
	}
	
	static public Skill ActiveSkill( uint skillId ){
		return externalData.GetSkill (skillId);
	}

	static public Unit UnitStat( uint unitId ){
		return externalData.GetUnit (unitId);
	}

	/// <summary>
	/// Starts from a fresh AssistParam at its declared defaults and applies the assists in list
	/// order; multipliers compound, so two Hp assists of 1.1 give assistHP 1.21.
	/// </summary>
	static public AssistParam GetAssistParam( Net.CharaData unitData ){
		
		AssistParam assist = new AssistParam ();
	
	  	System.Collections.Generic.List <AbilitySkillAssist> assists = AbilitySkillAssist.CreateAssists( unitData );
		foreach( AbilitySkillAssist _assist in assists ){
			assist.ApplyAbilitySkill( _assist );
		}
		return assist;
	}

	static public int GetHp( Unit unit, uint lv ){
		return unit.GetHp( lv );
	}

	/// <summary>
	/// Takes the level-based HP from GetHp and passes it through ApplyHp, so flat and multiplied
	/// bonuses apply after leveling.
	/// </summary>
	static public int GetHpWithAbility( Unit unit, uint lv, AssistParam assistParam ){
		return assistParam.ApplyHp( GetHp (unit, lv) );
	}

	static public int GetAtk( Unit unit, uint lv ){
		return unit.GetAtk( lv );
	}

	static public int GetAtkWithAbility( Unit unit, uint lv, AssistParam assistParam ){
		return assistParam.ApplyAtk( GetAtk (unit, lv) );
	}

	static protected void SetNullRankParameter( UILabel label ){
		label.text = string.Empty;
		label.color = Color.white;
	}
	
	#endregion

	#region static Util

	/// <summary>
	/// Example: AttackNum(3) returns "[00ff00]x3[ffffff]", the hit count prefixed by x inside
	/// inline color tags.
	/// </summary>
	static public string AttackNum( int hit ){
		return string.Format ("[00ff00]x{0}[ffffff]", hit);
	}

	static public string Hp( int hp ){
		return hp.ToString();
	}

	/// <summary>
	/// The sub argument only picks the color and the shown number is hp unchanged, so Hp(1200, 200)
	/// gives "[72f6f6]1200[ffffff]".
	/// </summary>
	static public string Hp( int hp, int sub ){
		return AlterParameter( Hp (hp), sub );
	}

	static public string AttackPower( int atk ){
		return atk.ToString();
	}

	static public string AttackPower( int atk, int sub ){
		return AlterParameter( AttackPower (atk), sub );
	}

	static public string AttackPowerSum(  int atk, int hit ){
		// The \\n escape yields a literal backslash followed by n between the two values, not a
		// newline character.
		return string.Format ("{0}\\n{1}", atk, AttackNum (hit));
	}
	
	/// <summary>
	/// Same as AttackPowerSum with nothing between the values: (500, 3) gives
	/// "500[00ff00]x3[ffffff]".
	/// </summary>
	static public string AttackPowerSumOneLine(  int atk, int hit ){
		return string.Format ("{0}{1}", atk, AttackNum (hit));
	}

	static public string AttackSpeed( int atkSpeed ){
		return atkSpeed.ToString();
	}

	static public string AttackSpeed( int atkSpeed, int sub ){
		return AlterParameter( AttackSpeed (atkSpeed), sub );
	}

	static public string AttackRange( int atkRange ){
		return atkRange.ToString();
	}

	static public string AttackRange( int atkRange, int sub ){
		return AlterParameter( AttackRange (atkRange), sub );
	}

	static public string RecoverSpeed( int recSpeed ){
		return recSpeed.ToString();
	}

	static public string RecoverSpeed( int recSpeed, int sub  ){
		return AlterParameter( RecoverSpeed (recSpeed), sub );
	}

	static public string DeckCost( int cost ){
		return cost.ToString();
	}

	static public string UnitType( int type ){
		return SingleObject<ExternalData>.instance.playerParamInfo.GetTypeName( type );
	}

	/// <summary>
	/// A positive sub selects the first tag, while zero or negative selects the second, so an
	/// unchanged value with sub 0 is colored like a decrease. The result always ends with the
	/// [ffffff] tag.
	/// </summary>
	static string AlterParameter( string _current, int sub ){

		string color = sub > 0 ? "[72f6f6]" : "[ff0000]";
		return string.Format ("{0}{1}{2}", color, _current, "[ffffff]");
	}

	#endregion


	public class AssistParam{

		/// <summary>
		/// Bit flags combined in assistAttribute; AllDisease and AllParam are unions of several
		/// single flags, so one ability can set them all at once.
		/// </summary>
		public enum Attribute{
			DisablePoison = 1 << 0
			,DisableParalysis = 1 << 1
			,DisableKnockback = 1 << 2
			,DoubleSkillPoint = 1 << 3
			,DisableCurse = 1 << 4
			,DisableAspDown = 1 << 5
			,DisableDefDown = 1 << 6
			,DisableRangeDown = 1 << 7
			,AllAttack = 1 << 8
			,DisableHate = 1 << 9
			,DisableSeal = 1 << 10
			,AllHeal = 1 << 11
			,DisableSpeedDown = 1 << 12
			,DisableRspDown = 1 << 13
			,DisableHpDown = 1 << 14
			,Count
			,AllDisease = DisablePoison | DisableParalysis | DisableSeal
			,AllParam = DisableCurse | DisableRangeDown | DisableDefDown | DisableAspDown | DisableSpeedDown | DisableRspDown | DisableHpDown
		};

		// base inialized
		public float	assistHP = 1.0f;
		public float	assistAtk = 1.0f;
		

		// inialize
		public float	assistDefMul = 1f;
		public float	resistPoison = 1f;

		/// <summary>
		/// Nine per-type multipliers, starting at 1, scaled by LAtk abilities for each type bit set
		/// in the ability's typeMask.
		/// </summary>
		public float[]	assistLimitAtk = new float[]{ 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
		/// <summary>
		/// Nine per-type additive values, starting at 0, raised by LDef abilities in the same way.
		/// </summary>
		public int[]	assistLimitDef = new int[ 9 ];

		// 0 initialized
		public int		assistMSP;
		public int		assistDef;
		public int		abilityDef;
		public int		assistAsp;
		public int		assistRsp;
		public int		assistRange;
		public int		assistSpeed;
		public int		assistAddHp;
		public int		assistAddAtk;
		public int		assistCritical;
		public bool		isNoDamage;
		public bool		isDamageReturn;
		public bool		isParalyzed;
		public bool		isStunned;
		public bool		isLastStunned;
		public bool		isSkillSeal;
		public int		cursedCount;
		public int		assistDefPlus;
		public int		resistParalyzed;
		public int		assistStunHP;
		public int		assistStunAtk;
		public int		assistStunFrame;
		public float	assistBoostSP;
		public int		assistResurrectRate;
		public int		assistAttribute;

		// 1 initialized
		public float	assistBoostItem = 1;

		/// <summary>
		/// True when any bit of the argument is set, so for AllDisease it returns true if even one
		/// of its three immunities is present.
		/// </summary>
		public bool IsAttribute( Attribute attribute ){
			return (assistAttribute & (int)attribute) != 0;
		}

		/// <summary>
		/// Restores the declared starting values so a new accumulation can begin. isLastStunned
		/// must copy isStunned before isStunned is cleared, otherwise the previous stun state would
		/// be lost.
		/// </summary>
		public void ResetAssists(){
			assistHP = 1;
			assistMSP = 0;
			assistAtk = 1;
			assistDef = 0;
			abilityDef = 0;
			assistAsp = 0;
			assistRsp = 0;
			assistRange = 0;
			assistSpeed = 0;
			assistAddHp = 0;
			assistAddAtk = 0;
			assistCritical = 0;
			isNoDamage = false;
			isDamageReturn = false;
			isParalyzed = false;
			isLastStunned = isStunned; //bug2249
			isStunned = false;
			isSkillSeal = false;
			cursedCount = 0;
			assistDefPlus = 0;

			assistDefMul = 1f;
			resistPoison = 1f;

			resistParalyzed = 0;
			assistResurrectRate = 0;
			assistAttribute = 0;
			
			for( int i = 0; i < assistLimitAtk.Length; ++i )assistLimitAtk[i] = 1f;
			for( int i = 0; i < assistLimitDef.Length; ++i )assistLimitDef[i] = 0;
			
			assistStunHP = 0;
			assistStunAtk = 0;
			assistStunFrame = 0;
			assistBoostSP = 0;

			assistBoostItem = 1;
		}

		/// <summary>
		/// Reads listParam and listValue in parallel up to GetParamCount entries. Hp and Atk
		/// multiply, and the rest add after truncation to int. Def goes to assistDef, kept apart
		/// from the abilityDef used by ability skills. Other params are ignored.
		/// </summary>
		public void ApplySupportSkill( PassiveSkillAssist assist ){

			int count = assist.GetParamCount ();
			
			for( int i = 0; i < count; i ++ ){

				PassiveSkillAssist.Param param = assist.listParam[i];
				float value = assist.listValue[i];
				
				switch( param ){
				case PassiveSkillAssist.Param.Hp:       assistHP *= value; break;
				case PassiveSkillAssist.Param.Msp:      assistMSP += (int)value; break;
				case PassiveSkillAssist.Param.Atk:      assistAtk *= value; break;
				case PassiveSkillAssist.Param.Def:      assistDef += (int)value; break;
				case PassiveSkillAssist.Param.Asp:      assistAsp += (int)value; break;
				case PassiveSkillAssist.Param.Rsp:      assistRsp += (int)value; break;
				case PassiveSkillAssist.Param.Range:    assistRange += (int)value; break;
				case PassiveSkillAssist.Param.Speed:    assistSpeed += (int)value; break;
				default:
					break;
				}
			}
		}

		public void ApplyAbilitySkill( AbilitySkillAssist assist ){

			// Each ability contributes one param: rates multiply, flat bonuses add after the value
			// is truncated to int, and immunities OR a flag into assistAttribute, so applying the
			// same immunity twice changes nothing.
			switch (assist.param) {
				case AbilitySkillAssist.Param.Hp:		assistHP *= assist.value; break;
				case AbilitySkillAssist.Param.Msp:		assistMSP += (int)assist.value; break;
				case AbilitySkillAssist.Param.Atk:		assistAtk *= assist.value; break;
				case AbilitySkillAssist.Param.Def:		abilityDef += (int)assist.value; break;
				case AbilitySkillAssist.Param.Asp:		assistAsp += (int)assist.value; break;
				case AbilitySkillAssist.Param.Rsp:		assistRsp += (int)assist.value; break;
				case AbilitySkillAssist.Param.Range:	assistRange += (int)assist.value; break;
				case AbilitySkillAssist.Param.Speed:	assistSpeed += (int)assist.value; break;
				case AbilitySkillAssist.Param.LAtk:
				{
					
					// Only type bits set in typeMask are scaled: a mask of 5 (binary 101)
					// multiplies entries 0 and 2.
					for (int i = 0; i < 8; ++i) {
						if ((assist.typeMask & (1 << i)) != 0) {
							assistLimitAtk[i] *= assist.value;
						}
					}
					break;
				}
				case AbilitySkillAssist.Param.LDef:
				{
					for (int i = 0; i < 8; ++i) {
						if ((assist.typeMask & (1 << i)) != 0) {
							assistLimitDef[i] += (int)assist.value;
						}
					}
					break;
				}
				case AbilitySkillAssist.Param.DisablePoison:			assistAttribute |= (int)Attribute.DisablePoison; break;
				case AbilitySkillAssist.Param.DisableParalysis:			assistAttribute |= (int)Attribute.DisableParalysis; break;
				case AbilitySkillAssist.Param.DisableKnockback:			assistAttribute |= (int)Attribute.DisableKnockback; break;
				case AbilitySkillAssist.Param.DoubleSkillPoint:			assistAttribute |= (int)Attribute.DoubleSkillPoint; break;
				case AbilitySkillAssist.Param.DisableCurse:				assistAttribute |= (int)Attribute.DisableCurse; break;
				case AbilitySkillAssist.Param.DisableAspDown:			assistAttribute |= (int)Attribute.DisableAspDown; break;
				case AbilitySkillAssist.Param.DisableDefDown:			assistAttribute |= (int)Attribute.DisableDefDown; break;
				case AbilitySkillAssist.Param.DisableRangeDown:			assistAttribute |= (int)Attribute.DisableRangeDown; break;
				case AbilitySkillAssist.Param.DisableAllDisease:		assistAttribute |= (int)Attribute.AllDisease; break;
				case AbilitySkillAssist.Param.DisableAllParamDown:		assistAttribute |= (int)Attribute.AllParam; break;
				case AbilitySkillAssist.Param.StunHp:					assistStunHP += (int)assist.value; break;
				case AbilitySkillAssist.Param.StunAtk:					assistStunAtk += (int)assist.value; break;
				// assistBoostSP is a float but receives the truncated value, so 2.7 adds 2.
				case AbilitySkillAssist.Param.BoostSp:					assistBoostSP += (int)assist.value; break;
				case AbilitySkillAssist.Param.BoostItem:				assistBoostItem *= assist.value; break;
				case AbilitySkillAssist.Param.AddHp:					assistAddHp += (int)assist.value; break;
				case AbilitySkillAssist.Param.AddAtk:					assistAddAtk += (int)assist.value; break;
				case AbilitySkillAssist.Param.ResistPoison:				resistPoison *= assist.value; break;
				case AbilitySkillAssist.Param.ResistParalysis:			resistParalyzed += (int)assist.value; break;
				// The cast binds before the multiply: a value of 1.5 truncates to 1 and adds 60 to
				// assistStunFrame.
				case AbilitySkillAssist.Param.StunTime:					assistStunFrame += (int)assist.value * 60; break;
				case AbilitySkillAssist.Param.SuperCompensation:		assistResurrectRate += (int)assist.value; break;
				case AbilitySkillAssist.Param.AllAttack:				assistAttribute |= (int)Attribute.AllAttack; break;
				case AbilitySkillAssist.Param.Critical:					assistCritical += (int)assist.value; break;
				case AbilitySkillAssist.Param.DisableHate:				assistAttribute |= (int)Attribute.DisableHate; break;
				case AbilitySkillAssist.Param.AllHeal:					assistAttribute |= (int)Attribute.AllHeal; break;
				default:
					break;
			}
		}

		public int ApplyHp( int hp ){
			// Flat bonus first, then the multiplier, truncated toward zero: hp 1000, assistAddHp
			// 50 and assistHP 1.2 give 1260.
			return (int)((hp + assistAddHp) * assistHP);
		}

		public int ApplyAtk( int atk ){
			// Same order as ApplyHp but floored and clamped to 0..9999999: atk 100 with
			// assistAddAtk -150 yields 0.
			return Mathf.Clamp( Mathf.FloorToInt((atk + assistAddAtk) * assistAtk), 0, 9999999 );
		}

		public int ApplyAsp( int asp ){
			// The upper bound is the last index of aspFrames, so a 31-entry table allows 1..30;
			// asp 5 with assistAsp -10 clamps to 1.
			int max = (SingleObject<ExternalData>.instance.playerParamInfo.aspFrames.Length - 1);
			return Mathf.Clamp( asp + assistAsp, 1, max );
		}

		public int ApplyRsp( int rsp ){
			return Mathf.Clamp( rsp + assistRsp, 0, 9999 );
		}

		public int ApplyRange( int range ){
			// The range stays within 1..9 whatever the bonus.
			return Mathf.Clamp( range + assistRange, 1, 9 );
		}

		public int ApplyCritical( int critical ){
			return Mathf.Clamp( critical + assistCritical, 0, 100 );
		}

		/// <summary>
		/// Both resurrect-rate methods add assistResurrectRate and clamp to 0..100, so they return
		/// the same result for the same rate.
		/// </summary>
		public int ApplyResurrectRateDying( int rate ){
			return Mathf.Clamp( rate + assistResurrectRate, 0, 100 );
		}

		public int ApplyResurrectRateAlive( int rate ){
			return Mathf.Clamp( rate + assistResurrectRate, 0, 100 );
		}
	}

}
