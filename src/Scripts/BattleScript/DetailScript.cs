/*
 * Turns an array of command strings into numbers, each of which is either a fixed value or a
 * "from/to" pair interpolated by a level. The constructor parses each entry once through Parse and
 * stores a start value, the span to the end value and a display mode. SetLevel sets the level that
 * Rate, Fix and their NoCheck forms apply. GetLevelText formats one pair for display, and
 * GetLevelT returns a raw range.
 */
using System;
using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// スクリプトの生解析と分配
	/// </summary>
	public class DetailScript
	{
		/// <summary>
		/// レベル計算データのモード
		/// </summary>
		public enum TextType
		{
			/// <summary>
			/// レベル計算データではないか、それ以外にとられる値
			/// </summary>
			Normal,
			/// <summary>
			/// +
			/// </summary>
			Plus,
			/// <summary>
			/// x
			/// </summary>
			Multi,
			/// <summary>
			/// %
			/// </summary>
			Percent,
		}

		private ScriptType _type;
		private ComHitType _hitType;
		private bool _support;
		private bool _current;

		/// <summary>
		/// Index of the first command holding '/'. The loop runs from the end, so each earlier
		/// match overwrites it; -1 means there is none. GetLevelText reads only this entry.
		/// </summary>
		private bool _isLevel;
		private int _lvIdx;

		private TextType[] _txtTypes;
		private float[] _values;
		/// <summary>
		/// For '/' entries this is the span to the end value, not the end value itself; for plain
		/// entries it is 0.
		/// </summary>
		private float[] _levels;
		private int _length;

		private float _level;

		public DetailScript(string[] commands, ComHitType _hitType, ScriptType _type, bool _support, bool _current)
		{
			this._type = _type;
			this._hitType = _hitType;
			this._support = _support;
			this._current = _current;
			_isLevel = false;
			_length = commands.Length;
			_lvIdx = -1;
			// With no commands the arrays stay null. Check then rejects every index, so Rate, Fix
			// and GetLevelT give 0, and GetLevelText gives an empty string because _lvIdx is -1.
			if ( _length == 0 )
				return;

			_values = new float[_length];
			_levels = new float[_length];
			_txtTypes = new TextType[_length];
			for ( int i = _length - 1; 0 <= i; i -- )
			{
				int idx = commands[i].IndexOf('/');
				if ( idx < 0 )
				{
					// 数値単体解析
					_values[i] = Parse(commands[i], out _txtTypes[i]);
					_levels[i] = 0;
				}
				else
				{
					// 計算式解析
					_lvIdx = i;
					_isLevel = true;
					_values[i] = Parse(commands[i].Substring(0, idx), out _txtTypes[i]);
					// Both halves write _txtTypes[i], so the type of the part after '/' wins.
					// Example: "10%/30%" stores 0.1 and a span of 0.3 - 0.1 = 0.2; at level 0.5,
					// Rate gives 0.1 + 0.2 * 0.5 = 0.2.
					_levels[i] = Parse(commands[i].Substring(idx + 1, commands[i].Length - idx - 1), out _txtTypes[i]) - _values[i];
				}
			}
		}

		/// <summary>
		/// コマンドタイプ
		/// </summary>
		public ScriptType type { get { return _type; } }

		/// <summary>
		/// ヒットタイプ
		/// </summary>
		public ComHitType hitType { get { return _hitType; } }

		/// <summary>
		/// サポータースキルかどうか
		/// </summary>
		public bool support { get { return _support; } }

		/// <summary>
		/// カレントスキルで発動しているかどうか
		/// </summary>
		public bool current { get { return _current; } }

		/// <summary>
		/// レベルスキルかどうか
		/// </summary>
		public bool isLevel { get { return _isLevel; } }

		/// <summary>
		/// 値が有効な値かを確認する
		/// </summary>
		public bool Check(int i)
		{
			return 0 <= i && i < _length;
		}

		/// <summary>
		/// 正しい整確で値を取得する
		/// </summary>
		public int Fix(int i) { return Mathf.RoundToInt(Rate(i)); }
	
		/// <summary>
		/// 正しいレベル、正しい理の元で値を取得する
		/// </summary>
		public float Rate(int i)
		{
			// Once any entry has '/', every index uses the level formula. Plain entries still
			// return their value because their span is 0.
			return Check(i) ? isLevel ? _values[i] + _levels[i] * _level : _values[i] : 0;
		}

		/// <summary>
		/// 値の有効性判定を行わずに正しい整確で値を取得する
		/// </summary>
		public int NoCheckFix(int i) { return Mathf.RoundToInt(isLevel ? _values[i] + _levels[i] * _level : _values[i]); }

		/// <summary>
		/// 値の有効性判定を行わずに正しいレベル、正しい理の元で値を取得する
		/// </summary>
		public float NoCheckRate(int i) { return isLevel ? _values[i] + _levels[i] * _level : _values[i]; }

		/// <summary>
		/// スキルレベルを設定する
		/// </summary>
		public void SetLevel(float level)
		{
			_level = level;
		}

		/// <summary>
		/// レベル情報をテキスト化する
		/// </summary>
		public string GetLevelText(float level)
		{
			if ( _lvIdx < 0 ) return string.Empty;
			// Example: a Percent pair of 0.1 with a span of 0.2 at level 1 gives 0.3, shown as
			// ":30%". A Multi pair "x1/x2" at level 0.5 gives ":x1.5".
			if ( _txtTypes[_lvIdx] == TextType.Percent )
				return string.Format(":{0}%", Mathf.RoundToInt((_values[_lvIdx] + _levels[_lvIdx] * level) * 100));
			else if ( _txtTypes[_lvIdx] == TextType.Multi )
				return string.Format(":x{0:0.#}", (_values[_lvIdx] + _levels[_lvIdx] * level));
			else if ( _txtTypes[_lvIdx] == TextType.Plus )
				return string.Format(":+{0:0.#}", (_values[_lvIdx] + _levels[_lvIdx] * level));
			else if ( _txtTypes[_lvIdx] == TextType.Normal )
				return string.Format(":{0:0.#}", (_values[_lvIdx] + _levels[_lvIdx] * level));

			return string.Empty;
		}

		/// <summary>
		/// 補助効果のレベル効果幅を生値で取得する(float)
		/// </summary>
		public void GetLevelT(int i, out float from, out float to)
		{
			if ( Check(i) )
			{
				from = _values[i];
				to = from + _levels[i];
			}
			else
			{
				from = to = 0f;
			}
		}

		/// <summary>
		/// 補助効果のレベル効果幅を生値で取得する(int)
		/// </summary>
		public void GetLevelT(int i, out int from, out int to)
		{
			if ( Check(i) )
			{
				from = Mathf.RoundToInt(_values[i]);
				to = Mathf.RoundToInt(_values[i] + _levels[i]);
			}
			else
			{
				from = to = 0;
			}
		}

		/// <summary>
		/// 整形式を解析する
		/// </summary>
		protected float Parse(string command, out TextType txt)
		{
			float ret = 0;
			// Strips '%', 'x', '+' and spaces before parsing, so "+5" and "x1.5" read as 5 and
			// 1.5. Text that TryParse cannot read gives Normal and 0.
			if ( !float.TryParse(command.Replace("%", string.Empty).Replace("x", string.Empty).Replace("+", string.Empty).Replace(" ", string.Empty), out ret) )
			{
				txt = TextType.Normal;
				return 0;
			}

			// '%' is checked before 'x' and '+', and only its value is scaled, so "150%" becomes
			// 1.5.
			if ( command.Contains("%") )
			{
				txt = TextType.Percent;
				return ret * 0.01f;
			}
			else if ( command.Contains("x")) txt = TextType.Multi;
			else if ( command.Contains("+")) txt = TextType.Plus;
			else txt = TextType.Normal;

			return ret;
		}
	}
}
