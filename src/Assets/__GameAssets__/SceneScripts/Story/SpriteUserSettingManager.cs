/*
 * Interprets the text attached to SpriteStudio animation user data. Commands are separated by ';',
 * each command splits on line breaks into a head word (case-insensitive) and argument lines.
 * GetUserDataDetail pre-scans an animation once, recording hit times and the cut-in count in a
 * cache keyed by the animation object, which ResetUserDataDetail empties. SetUserTextCall executes
 * commands at runtime: CallCommand routes each head to a handler, which passes the parsed
 * arguments to the calling SpriteController, the GameManager or the AudioManager. Frame counts in
 * the arguments are converted to seconds at 60 fps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スプライトスタジオのユーザーデータを管理制御するクラス.
/// </summary>
public static class SpriteUserSettingManager
{
#region 列挙型
	//! 被弾タイプ.
	public enum HitType {
		Common	= 0,
		Hit,
		Slash,
		Attack,	// 攻撃者のスクリプトのヒット演出 (ComHitType) を使う.

		/// <summary>
		/// Follows the last real value, so its number equals the count of the values above it.
		/// </summary>
		Max
	};

	//! サミ風関連のコマンド.
	public enum SumiCommand {
		BlurOn	= 0,
		BlurOff,
		DamageSplash,
	}

	//! ボス関連のコマンド.
	public enum BossCommand {
		Anim	= 0,
	}
#endregion


#region 定数
	// N_ROOTパーツの名前.
	private const string N_Root = "N_root";

	// インターバル時間.
	private const float FpsInv = 1.0f / 60.0f;
#endregion


#region 変数
	// 被弾エフェクト名リスト.
	public static readonly string[] cHitEfNames =
	{
		"sys_0088_ren_effect",	// 被弾.
		"sys_0020_hit_dageki",	// 打撃.
		"sys_0021_hit_zangeki",	// 斬撃.
	};

	// パーツ位置のエフェクト操作設定.
	private class SettingData
	{
		public string	effectName;
		public string	nodeName;
		public string	callerNode;
	}
	//! ユーザーデファインド詳細データキャッシュ
	static Dictionary<SSTRData, UserDataDetail> cacheDetails = new Dictionary<SSTRData, UserDataDetail>();

	// コマンドの区切りに使用する文字.
	private static readonly char[] delimMulti = new char[] { ';' };

	// 改行コードに使用する文字.
	private static readonly char[] delim = new char[] { '\n', '\r' };

	//! ユーザーデータ詳細データ.
	public class UserDataDetail {
		/// <summary>
		/// Released by Free; GetLabelHitCount must not be called after that.
		/// </summary>
		SSTRData anim;
		public int cutinCount = 0;
		public List<float> hits = new List<float>();

		public UserDataDetail(SSTRData anim)
		{
			this.anim = anim;
		}

		public void Free()
		{
			anim = null;
		}

		/// <summary>
		/// Counts hit times in the half-open range (start, end]. A missing start label counts from
		/// 0 and a missing end label runs to the animation length; for example, hits 0.2, 0.5 and
		/// 1.0 with start 0.2 and end 1.0 give 2.
		/// </summary>
		public int GetLabelHitCount(string startLabel, string endLabel)
		{
			float st = anim.GetLabelTime(startLabel);
			st = st < 0 ? 0 : st;

			float en = anim.GetLabelTime(endLabel);
			en = en < 0 ? anim.length : en;

			int count = 0;
			for(int i = hits.Count - 1; 0 <= i; --i) {
				if(st < hits[i] && hits[i] <= en) {
					++count;
				}
			}
			return count;
		}
	}

	public class SumiData
	{
		public SumiCommand		command;
		public int				textureNo;
		public Color			color		 = Color.white;
		public float			startWidth	 = 1f;
		public float			endWidth	 = 1f;
		public int				splashMin	 = 0;
		public int				splashMax	 = 1;
		public float			lengthMin	 = 100f;
		public float			lengthMax	 = 200f;
	}

	public class BossData
	{
		public BossCommand		command;
		public string			startLabel	= string.Empty;
		public string			endLabel	= string.Empty;
	}
#endregion


#region メソッド
	/// <summary>
	/// ユーザーデータ詳細解析をリセットする.
	/// </summary>
	public static void ResetUserDataDetail()
	{
		// Each cached detail drops its animation reference before the dictionary is cleared.
		foreach(UserDataDetail userDataDetail in cacheDetails.Values) {
			userDataDetail.Free();
		}
		cacheDetails.Clear();
	}

	/// <summary>
	/// ユーザーデータ詳細を取得する.
	/// </summary>
	/// <param name="animation">解析するアニメーションデータ.</param>
	/// <return>ユーザーデータ詳細.</return>
	public static UserDataDetail GetUserDataDetail(SSTRData animation)
	{
		// A null animation returns null without touching the cache.
		if(animation == null) {
			return null;
		}
		// A cached animation returns its existing detail, so later changes to its user data are
		// not seen until ResetUserDataDetail.
		if(cacheDetails.ContainsKey(animation)) {
			return cacheDetails[animation];
		}

		UserDataDetail details = new UserDataDetail(animation);
		foreach(SSTRData.UserData userdata in animation.userdata) {
			string text = userdata.data;
			if(string.IsNullOrEmpty(text)) {
				continue;
			}
			string[] multi_cmds = text.Split(delimMulti, StringSplitOptions.RemoveEmptyEntries);
			foreach(string multi_cmd in multi_cmds) {
				Queue<string> lines = new Queue<string>(multi_cmd.Split(delim, StringSplitOptions.RemoveEmptyEntries));
				if(lines.Count == 0) {
					continue;
				}
				string head = lines.Dequeue();
				switch(head.ToLower()) {
				case "hit":
				case "slash":
				case "stick":
				case "stomp":
				case "comhit":
					// Hit, slash, stick, stomp and comhit are all recorded as hits, two 60 fps
					// frames after the key time; for example, 0.5 s becomes about 0.533 s.
					details.hits.Add(userdata.time + FpsInv * 2.0f);
					break;
				case "voice":
					break;
				case "cutin":
					++details.cutinCount;
					break;
				case "change":
					break;
				default:
					break;
				}
			}
		}
		// Only animations not yet cached reach this point, so Add never meets a duplicate key.
		cacheDetails.Add(animation, details);
		return details;
	}

	/// <summary>
	/// 文字列指定の設定をキック.
	/// </summary>
	/// <param name="text">文字列指定設定.</param>
	/// <param name="caller">呼び出し元キャラクター.</param>
	public static void SetUserTextCall(string text, SpriteController caller)
	{
		// マルチ行分解.
		string[] multi_cmds = text.Split(delimMulti, StringSplitOptions.RemoveEmptyEntries);
		// Empty segments are removed by the split, so ";;" runs nothing extra.
		foreach(string multi_cmd in multi_cmds) {
			CallCommand(multi_cmd, caller);
		}
	}

	/// <summary>
	/// 単行コマンド解析.
	/// </summary>
	/// <param name="command">実施するコマンド.</param>
	/// <param name="caller">呼び出し元キャラクター.</param>
	private static void CallCommand(string command, SpriteController caller)
	{
		// Empty lines are dropped, so the first non-empty line is the head and the remaining lines
		// are the arguments; a head with no matching case does nothing.
		Queue<string> lines = new Queue<string>( command.Split(delim, System.StringSplitOptions.RemoveEmptyEntries) );
		if( lines.Count == 0 ) {
			return;
		}
		string head = lines.Dequeue();
		switch(head.ToLower()) {
		case "":
		case "\n":
		case "\r":
			break;
		case "voice":
			SettingVoice(lines.ToArray(), caller);
			break;
		case "se":
			SettingSE(lines.ToArray(), caller);
			break;
		case "hit":
			SettingHit(lines.ToArray(), caller);
			break;
		case "slash":
			SettingSlash(lines.ToArray(), caller);
			break;
		case "stick":
			SettingStick(lines.ToArray(), caller);
			break;
		case "stomp":
			SettingStomp(lines.ToArray(), caller);
			break;
		case "comhit":
			SettingComHit(lines.ToArray(), caller);
			break;
		case "stop":
			SettingStop(lines.ToArray(), caller);
			break;
		case "shake":
			SettingShake(lines.ToArray(), caller);
			break;
		case "cutin":
			SettingCutIn(caller);
			break;
		case "change":
			SettingChange(caller);
			break;

		case "sumi":
			SettingSumi(lines.ToArray(), caller);
			break;

		case "boss":
			SettingBoss(lines.ToArray(), caller);
			break;
		}
	}

	#region 被弾.
	private static void SettingHit(string[] bodys, SpriteController caller)
	{
		SettingDmg(bodys, caller, "SE_27_hit_dageki_1", HitType.Hit);
	}
	#endregion


	#region 斬撃.
	private static void SettingSlash(string[] bodys, SpriteController caller)
	{
		SettingDmg(bodys, caller, "SE_26_hit_zangeki", HitType.Slash);
	}
	#endregion


	#region 踏み付け.
	private static void SettingStomp(string[] bodys, SpriteController caller)
	{
		SettingDmg(bodys, caller, "SE_29_hit_dageki_3", HitType.Hit);
	}
	#endregion

	#region 投擲弾着.
	private static void SettingStick(string[] bodys, SpriteController caller)
	{
		SettingDmg(bodys, caller, "SE_24_kunai_hit", HitType.Slash);
	}
	#endregion

	#region コンビネーションヒット
	private static void SettingComHit(string[] bodys, SpriteController caller)
	{
		SettingDmg(bodys, caller, "SE_27_hit_dageki_1", HitType.Common);
	}
	#endregion

	//! @brief  ヒット時の処理.
	private static void SettingDmg(string[] bodys, SpriteController caller, string se, HitType hitType)
	{
		// Only unit controllers can deal damage; other callers return without hitting or playing a
		// sound.
		if(!( caller is SpriteUnitController)) {
			return;
		}
		SpriteUnitController owner = caller as SpriteUnitController;

		SpriteController[] targets = caller.getTargets;
		if(targets == null) {
			return;
		}

		bool bHit = false;
		// Only the first argument is used, as the body-hit string passed to every target; with no
		// arguments it is empty.
		string strBodyHit = 0 < bodys.Length ? bodys[0] : string.Empty;
		bool bLast = caller.isLastHit();
		for(int i = targets.Length - 1; 0 <= i; --i) {
			// The non-short-circuit |= calls HitCallBack on every target even after one has
			// returned true.
			bHit |= targets[i].HitCallBack( owner.owner, hitType, strBodyHit, bLast );
		}
		// SE.
		if(bHit) {
			// The SE plays at most once per command, whatever the number of targets hit, with a
			// random value from 0.8 to 1.2 as the third argument.
			SingleObject<AudioManager>.instance.SEPlay(se, SingleObject<ExternalData>.instance.getSEVolume, UnityEngine.Random.Range(0.8f, 1.2f), false);
		}
	}

	private static void SettingVoice(string[] bodys, SpriteController caller)
	{
		string voice = caller.getVoice;
		// Arguments are ignored; the voice comes from the caller, and an empty id or "0" means no
		// voice.
		if( string.IsNullOrEmpty( voice ) || voice == "0" ) {
			return;
		}
		SingleObject<AudioManager>.instance.VoicePlay(voice, SingleObject<ExternalData>.instance.getVoiceVolume, false);
	}

	private static void SettingSE(string[] bodys, SpriteController caller)
	{
		if( bodys.Length == 0 ) {
			return;
		}
		SingleObject<AudioManager>.instance.SEPlay(bodys[0], SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	private static void SettingShake(string[] bodys, SpriteController caller)
	{
		// Arguments in order are power, damping, duration in frames and direction. A missing or
		// unparsable number becomes 0; for example, "shake 5 0.9 30 up" shakes upward for 30 ×
		// 1/60 = 0.5 s.
		int max = bodys.Length;
		float pow;
		if(!float.TryParse(0 < max ? bodys[0] : "0", out pow)) {
			pow = 0.0f;
		}
		float damp;
		if(!float.TryParse(1 < max ? bodys[1] : "0", out damp)) {
			damp = 0.0f;
		}
		int time;
		if(!int.TryParse(2 < max ? bodys[2] : "0", out time)) {
			time = 0;
		}
		if(!GameManager.instance) {
			return;
		}
		// Any direction other than "up" or "right", including a missing one, uses the vector
		// shake.
		string strDir = 3 < max ? bodys[3].ToLower() : string.Empty;
		switch(strDir) {
		case "up":
			GameManager.instance.SafeShakeUp(pow, damp, time * FpsInv);
			break;
		case "right":
			GameManager.instance.SafeShakeRight(pow, damp, time * FpsInv);
			break;
		default:
			GameManager.instance.SafeShakeVector(pow, damp, time * FpsInv);
			break;
		}
	}

	private static void SettingStop(string[] bodys, SpriteController caller)
	{
		int time;
		// A duration in frames; a missing or unparsable value gives 0, and 6 frames stop the game
		// for 0.1 s.
		if(!int.TryParse(0 < bodys.Length ? bodys[0] : "0", out time)) {
			time = 0;
		}
		if(!GameManager.instance) {
			return;
		}
		GameManager.instance.GameStop(time * FpsInv);
	}

	private static void SettingCutIn(SpriteController caller)
	{
		caller.CutInCallBack();
	}

	private static void SettingChange(SpriteController caller)
	{
		// Non-unit callers are ignored; for units the node is changed before SetNode applies it.
		if(!(caller is SpriteUnitController)) {
			return;
		}
		SpriteUnitController owner = caller as SpriteUnitController;
		owner.ChangeNode(true);
		owner.SetNode();
	}

	private static int ParseInt(string[] bodys, int index)
	{
		// An index past the end gives 0, but the value itself goes through int.Parse, which throws
		// FormatException on non-numeric text, unlike the TryParse calls in shake and stop.
		return bodys.Length > index ? int.Parse( bodys[index] ) : 0;
	}

	private static float ParseFloat(string[] bodys, int index)
	{
		return bodys.Length > index ? float.Parse( bodys[index] ) : 0.0f;
	}

	private static string ParseString(string[] bodys, int index)
	{
		return bodys.Length > index ? bodys[index].ToLower() : string.Empty;
	}

	private static Color ParseColor(string[] bodys, int index)
	{
		if(bodys.Length > index) {
			// Reads the text as hexadecimal RRGGBBAA; for example, "FF000080" gives red 1, green
			// 0, blue 0 and alpha 128/255 ≈ 0.502. A missing index gives white.
			int color_int = Convert.ToInt32(bodys[index], 16);
			// The int is widened to long before the mask, so a negative value from a high red byte
			// still gives red 255 after the shift.
			float	col_r  =  (float)(((color_int & 0xff000000) >> 24) / 255.0f);
			float	col_g  =  (float)(((color_int & 0x00ff0000) >> 16) / 255.0f);
			float	col_b  =  (float)(((color_int & 0x0000ff00) >> 8) / 255.0f);
			float	col_a  =  (float)((color_int & 0x000000ff) / 255.0f );
			return new Color(col_r, col_g, col_b, col_a);
		} else {
			return Color.white;
		}
	}

	//! サミ風表現に必要な情報を取得.
	private static SumiData GetSumiData(string[] bodys)
	{
		SumiData data = new SumiData();
		// An unknown or missing sub-command leaves command at its default BlurOn with the
		// initializer values, so SettingSumi runs it as blur_on.
		switch( ParseString(bodys, 0) )
		{
		case "blur_on":
			data.command		= SumiCommand.BlurOn;
			data.textureNo		= ParseInt(bodys, 1);
			data.color			= ParseColor(bodys, 2);
			// ParseFloat gives 0 for a missing argument, so a short blur_on line sets the widths
			// to 0 instead of keeping the default of 1; blur_on never sets the lengths, which stay
			// at 100 and 200.
			data.startWidth		= ParseFloat(bodys, 3);
			data.endWidth		= ParseFloat(bodys, 4);
			data.splashMin		= ParseInt(bodys, 5);
			data.splashMax		= ParseInt(bodys, 6);
			break;
		case "blur_off":
			data.command		= SumiCommand.BlurOff;
			break;
		case "damage_splash":
			data.command		= SumiCommand.DamageSplash;
			data.textureNo		= ParseInt(bodys, 1);
			data.color			= ParseColor(bodys, 2);
			data.startWidth		= ParseFloat(bodys, 3);
			data.endWidth		= ParseFloat(bodys, 4);
			data.splashMin		= ParseInt(bodys, 5);
			data.splashMax		= ParseInt(bodys, 6);
			data.lengthMin		= ParseFloat(bodys, 7);
			data.lengthMax		= ParseFloat(bodys, 8);
			break;
		}

		return data;
	}

	//! サミ風の制御の振り分け.
	private static void SettingSumi(string[] bodys, SpriteController caller)
	{
		// Each sub-command calls one SpriteController callback; blur_off passes no data.
		SumiData data = GetSumiData(bodys);
		switch(data.command)
		{
		case SumiCommand.BlurOn:
			SettingSumiBlurOn(data, caller);
			break;
		case SumiCommand.BlurOff:
			SettingSumiBlurOff(data, caller);
			break;
		case SumiCommand.DamageSplash:
			SettingSumiDamageSplash(data, caller);
			break;
		}
	}

	//! サミ風表現適用.
	private static void SettingSumiBlurOn(SumiData sumiData, SpriteController caller)
	{
		caller.SumiBlurOnCallback( sumiData );
	}

	//! サミ風表現解除.
	private static void SettingSumiBlurOff(SumiData sumiData, SpriteController caller)
	{
		caller.SumiBlurOffCallback();
	}

	//! サミ風のダメージ赤いエフェクト.
	private static void SettingSumiDamageSplash(SumiData sumiData, SpriteController caller)
	{
		caller.SumiDamageSplashCallerCallback(sumiData);
	}
	

	//! ボス関連に必要な情報を取得.
	private static BossData GetBossData(string[] bodys)
	{
		BossData data = new BossData();
		// Labels are lowercased by ParseString. An unknown sub-command keeps the default Anim with
		// empty labels, so SettingBoss still runs the animation callback.
		switch( ParseString(bodys, 0) )
		{
		case "anim":
			data.command = BossCommand.Anim;
			data.startLabel = ParseString(bodys, 1);
			data.endLabel = ParseString(bodys, 2);
			break;
		}

		return data;
	}

	private static void SettingBoss(string[] bodys, SpriteController caller)
	{
		BossData data = GetBossData(bodys);
		switch(data.command)
		{
		case BossCommand.Anim:
			SettingBossAnim(data, caller);
			break;
		}
	}

	private static void SettingBossAnim(BossData bossData, SpriteController caller)
	{
		caller.BossAnimationCallback(bossData);
	}
#endregion
}
