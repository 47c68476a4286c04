/*
 * Models a field skill centred on its owner's map position. The constructor loads the skill, its
 * circle and its script, and records whether any entry is support, non-support or level-based. A
 * level-based field grades a point by its distance from the owner into levels 0 to 5, and
 * interpolates fixed damage, heal and chakra across the ranges read from the script. AddBuff
 * applies the entries for one side to another unit after setting each entry to that unit's level.
 */
using UnityEngine;

namespace BattleScript
{
	public class FieldBuff : BaseBuff 
	{
		CharacterUnit	_owner;
		CircleData		_circle;
		PassiveSkill	_passive;
		string			_passiveName = string.Empty;
		bool			_friendSupport;
		bool			_enemySupport;
		bool			_levelField;
		/// <summary>
		/// Reciprocal of the circle width, so distance times this value gives distance in widths.
		/// It stays 1 when the field is not level-based.
		/// </summary>
		float			_levelInv = 1f;
		int				_fromFix, _toFix;
		int				_fromHeal, _toHeal;
		int				_fromChakra, _toChakra;
		
		public FieldBuff(CharacterUnit owner)
		{
			var data = SingleObject<ExternalData>.instance;
			this._owner = owner;
			this._passive = data.GetFieldSkills(owner.fieldSkillId);
			this._circle = data.GetCircleData(this._passive.circleId);
			this._param = new Param(this._passive.script);
			if (this._passive.id != 0)
				this._passiveName = data.GetLanguageData(this._passive.nameLangId);

			foreach (var ds in this._param)
			{
				this._friendSupport |= ds.support;
				this._enemySupport |= (ds.support == false);
				this._levelField |= ds.isLevel;

				switch (ds.type)
				{
				// If the script repeats one of these types, the later entry's range replaces the
				// earlier one.
				case ScriptType.FixAttack: ds.GetLevelT(0, out this._fromFix, out this._toFix); break;
				case ScriptType.Heal: 	ds.GetLevelT(0, out this._fromHeal, out this._toHeal); break;
				case ScriptType.ChakraHeal: ds.GetLevelT(0, out this._fromChakra, out this._toChakra); break;
					
				default: break;
				}
			}
			if (this._levelField)
				this._levelInv = (this._circle.width <= 0) ? 1f : 1f / this._circle.width;
		}
		public CharacterUnit owner { get { return this._owner; } }
		public CircleData circle { get { return this._circle; } }
		public PassiveSkill passive { get { return this._passive; } }
		public string passiveName { get { return this._passiveName; } }
		public bool friendSupport { get { return this._friendSupport; } }
		public bool enemySupport { get { return this._enemySupport; } }
		public bool levelField { get { return this._levelField; } }
		public int GetFixDamage(Vector2 point)
		{
			// Level 1, nearest the owner, yields _toFix and level 0 yields _fromFix. With a range
			// of 10 to 50 at level 0.4, the result is 26.
			if (this._levelField) return Mathf.RoundToInt(Mathf.Lerp(this._fromFix, this._toFix, GetLevel(point)));
			
			return this._fromFix;
		}
		public void AddBuffPoint(Vector2 point, ref int heal, ref int chakra)
		{
			if (this._levelField)
			{
				var level = GetLevel(point);
				heal += Mathf.RoundToInt(Mathf.Lerp(this._fromHeal, this._toHeal, level));
				chakra += Mathf.RoundToInt(Mathf.Lerp(this._fromChakra, this._toChakra, level));
			}
			else
			{
				heal += this._fromHeal;
				chakra += this._fromChakra;
			}
		}
		/// <summary>
		/// Maps the 0 to 5 grade onto 0 to 1 for use with Lerp.
		/// </summary>
		public float GetLevel(Vector2 mapPoint) { return GetLevelInt(mapPoint) * 0.2f; }
		public int GetLevelInt(Vector2 mapPoint)
		{
			if (this._levelField == false) return 0;
			var distance = (mapPoint - this._owner.mapPosition).magnitude;
			var level = distance * this._levelInv;
			// Worked example with width 4: distance 2 gives 0.5 and level 5. Distance 3 gives
			// 0.75, grade ceil(2.5) = 3 and level 2. Distance 4 or more gives level 0.
			if (level <= 0.5f) return 5;
			var grade = Mathf.CeilToInt(((level - 0.5f) * 2f) * 5f);
			return Mathf.Clamp(5 - grade, 0, 5);
		}
		public string GetLevelLabel(Vector2 mapPoint, ref float level)
		{
			// Only the first level-based entry sets level and supplies the text. With no such
			// entry, level is left unchanged and the label is empty.
			foreach (var ds in this._param) {
				if (ds.isLevel == false) continue;
				level = GetLevel(mapPoint);
				return ds.GetLevelText(level);
			}
			return string.Empty;
		}
		public void AddBuff(CharacterUnit unit, PassiveStatus result, bool support)
		{
			// The owner never receives its own field's buff.
			if (this._owner == unit) return;

			// Despite its name, this holds the 0 to 1 level, not a raw distance.
			var distance = GetLevel(unit.mapPosition);
			foreach (var ds in this._param)
			{
				if (ds.support != support) continue;
				ds.SetLevel(distance);

				if (BaseAddBuff(ds, result)) continue;
				
				switch (ds.type)
				{
					// These are handed out through GetFixDamage and AddBuffPoint instead of
					// through result.
					case ScriptType.FixAttack: case ScriptType.Heal: case ScriptType.ChakraHeal:
						break;
						
					case ScriptType.AttackCounter:
					{
						PassiveStatus.CounterParam counter;
						// Counters are kept per field owner, so entries from the same field
						// accumulate into one CounterParam while different owners get separate
						// ones.
						if (result.attackCounter.ContainsKey(this._owner) == false)
						{
							counter = new PassiveStatus.CounterParam();
							result.attackCounter.Add(this._owner, counter);
						}
						else counter = result.attackCounter[this._owner];
						
						counter.rnd += ds.Rate(0);
						counter.rate += ds.Rate(1);
						break;
					}
					default: break;
					}
				}
		}
	}
}
