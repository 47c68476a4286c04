using System.Collections.Generic;

namespace BattleCompute
{
	/// <summary>
	/// Holds the outcome of one hit. The calculate flag turns off both its hit status and its
	/// damage total.
	/// </summary>
	public class DamageResult
	{
		public DamageResult() {}
		
		public bool calculate = true;
		/// <summary>
		/// A hit requires calculate to be set and neither the protect flag nor the barrier flag to
		/// be set.
		/// </summary>
		public bool	isHit				{ get { return calculate && ! isProtect && ! isBarrier;} }
		
		public int		mainS;			//威力上限
		public int		mainE;			//物理上限
		public int?		subS;			//威力下限
		public int?		subE;			//物理下限
		public bool		critical;		//クリティカルフラグ
		public bool		isView;			//演出表示フラグ
		public bool		isCombo;		//追撃フラグ
		public bool		isProtect;		//守護フラグ
		public bool		isBarrier;		//壁フラグ
		public int		attr;			//属性補正結果
		/// <summary>
		/// Adds subE to mainE only when subE is present, and ignores mainS and subS. For example,
		/// mainE 120 with subE 30 gives 150, and with subE null gives 120.
		/// </summary>
		public int		total	{ get { if( ! calculate ) return 0;
										int result = mainE;
										if( subE != null )
											result += (int)subE;
										return result; } }
	}
	
	public class ComputeResult
	{
		public CharacterUnit			attacker;		//攻撃者
		public DamageResult		damage;			//実際のダメージ
		public int						heal;			//実際の回復量
		public int						chakra;			//実際の増減チャクラ
		public bool						isPush;				//ノックバックかどうか
		public List<CharacterUnit>		viewUnit = new List<CharacterUnit>();			//最終的に演出表示するキャラ一覧
		public Dictionary<CharacterUnit, DamageResult>	chainDamage = new Dictionary<CharacterUnit, DamageResult>();	//追撃された相手とダメージ
		public Dictionary<CharacterUnit, int>			counterDmg = new Dictionary<CharacterUnit, int>();		//反撃された相手と反撃ダメージ
		public Dictionary<CharacterUnit, int>			absDmg = new Dictionary<CharacterUnit, int>();			//吸収された相手と吸収ダメージ
		public List<CharacterUnit>						buffProtect = new List<CharacterUnit>();		//護人が反応した相手
		public List<CharacterUnit>						counterList = new List<CharacterUnit>();		//反撃技を仕掛けてきた相手IDリスト
		public bool						isBuff;					//味方化フラグ
		public bool						isDeBuff;				//敵化フラグ
		public bool						isDeBuffAtk;			//敵化フラグ
		public bool						isReset;				//リセットフラグ
		public bool						isAtkUp;
		public bool 					isProtect;
		public bool						isBarrier;
		public bool						isAtkDown;
		public bool						isSlip;
		public bool						isHealBind;
		public bool						isBind;
		public bool						isSkillbind;
		public bool						isChangeBind;
		public bool						isChakraBind;
		
		/// <summary>
		/// Clears the collections in place and sets all flags false, so one instance can be reused
		/// for the next action.
		/// </summary>
		public void		Reset() {
			attacker = null;
			damage = null;
			heal = 0;
			chakra = 0;
			isPush = false;
			viewUnit.Clear();
			chainDamage.Clear();
			counterDmg.Clear();
			absDmg.Clear ();
			buffProtect.Clear ();
			counterList.Clear ();
			isBuff = isDeBuff = isDeBuffAtk = isReset = false;
			isAtkUp = isProtect = isBarrier = isAtkDown = isSlip
			= isHealBind = isBind = isSkillbind = isChangeBind = isChakraBind
			= false;
		}
		
		/// <summary>
		/// Returns the chained-attack result recorded for this unit if there is one, and otherwise
		/// the main damage result.
		/// </summary>
		public DamageResult			GetDamageResult( CharacterUnit chainAttacker ) {
			if( chainDamage.ContainsKey( chainAttacker ) )
				return chainDamage[chainAttacker];
			return damage;
		}
		
		/// <summary>
		/// Adds the main damage total, counted as 0 when damage is null, every chained total and
		/// every counter value. The absDmg values are not counted.
		/// </summary>
		public int		totalDamage {
			get {
				int result = damage == null ? 0 : damage.total;
				foreach( DamageResult val in chainDamage.Values )
					result += val.total;
				foreach(int val in counterDmg.Values)
					result += val;
				return result;
			}
		}

		/// <summary>
		/// Counts results whose isView is false. The main damage counts only when it is present and
		/// not viewed, and each unviewed chained result adds one. The result is true when that
		/// count is 0 or 1. For example, an unviewed main result plus one unviewed chain gives 2,
		/// so the result is false.
		/// </summary>
		public bool		lastView {
			get {
				int result =  damage == null || damage.isView ? 0 : 1;
				foreach( DamageResult val in chainDamage.Values )
					if( ! val.isView )
						++result;
				return (result <= 1);
			}
		}
	}
}
