/*
 * Central point for playing BGM, sound effects, jingles and voices by cue name. Every playback
 * call is forwarded to the CRI audio manager only when it is initialized and has an instance;
 * without it, playback calls do nothing, except that voice callbacks run at once. Fixed UI sounds
 * are chosen by SE_Type and mapped to GameConfig cue names. The current BGM name is kept so the
 * same track is not restarted, and a set of paused categories blocks new sound effects while SE is
 * paused. Create reuses an existing instance or makes one that survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音管理. BGM・SE・ボイスを名前 (キュー名) で鳴らす. 再生は CRI (CriAudioManager) が初期化済みならそちらに渡す.
/// </summary>
public class AudioManager : SingleObject<AudioManager>
{
	/// <summary>UIなどで鳴らす決まったSEの種類.</summary>
	public enum SE_Type
	{
		SE_SELECT = 0,
		SE_MODE_CHANGE_AUDIO,
		SE_CANCEL_AUDIO,
		SE_GAUGE_AUDIO,
		SE_TAB_CHOICE,
		SE_RANK_UP_AUDIO,
		SE_SPACIAL_REWARD,
		SE_SUB_MISSION_ClEAR,
		SE_GET_HEAL_ITEM_AUDIO,
		SE_CHAEA_ACTIVE_AUDIO,
		SE_CHAEA_TAP_AUDIO,
		SE_SELECT_ENTRY_AUDIO,
		SE_FIELDSKILL_ON_AUDIO,
		SE_FIELDSKILL_OFF_AUDIO,
		SE_SKILL_MODE_ON_AUDIO,
		SE_SSKILL_MODE_ON_AUDIO,
		SE_BUDDY_CHANGE_AUDIO,
		SE_BOSS_AVOID_AUDIO,
		SE_BOSS_AWAKE_AUDIO,
	}

	// ミッション結果のジングル名.
	private const string JG_MISSION_CLEAR_AUDIO = "JG_3_mission_clear";
	/// <summary>
	/// Cue names for the clear and fail jingles played through JinglePlay.
	/// </summary>
	private const string JG_MISSION_FAILED_AUDIO = "JG_4_mission_failed";

	/// <summary>SE_Type ごとのキュー名 (GameConfig の名前).</summary>
	private static readonly Dictionary<SE_Type, string> seNames = new Dictionary<SE_Type, string>() {
		{ SE_Type.SE_SELECT, GameConfig.SE_SELECT_AUDIO },
		{ SE_Type.SE_MODE_CHANGE_AUDIO, GameConfig.SE_MODE_CHANGE_AUDIO },
		{ SE_Type.SE_CANCEL_AUDIO, GameConfig.SE_CANCEL_AUDIO },
		{ SE_Type.SE_GAUGE_AUDIO, GameConfig.SE_GAUGE_AUDIO },
		{ SE_Type.SE_TAB_CHOICE, GameConfig.SE_TAB_CHOICE },
		{ SE_Type.SE_RANK_UP_AUDIO, GameConfig.SE_RANK_UP_AUDIO },
		{ SE_Type.SE_SPACIAL_REWARD, GameConfig.SE_SPACIAL_REWARD },
		{ SE_Type.SE_SUB_MISSION_ClEAR, GameConfig.SE_SUB_MISSION_ClEAR },
		{ SE_Type.SE_GET_HEAL_ITEM_AUDIO, GameConfig.SE_GET_HEAL_ITEM_AUDIO },
		{ SE_Type.SE_CHAEA_ACTIVE_AUDIO, GameConfig.SE_CHAEA_ACTIVE_AUDIO },
		{ SE_Type.SE_CHAEA_TAP_AUDIO, GameConfig.SE_CHAEA_TAP_AUDIO },
		{ SE_Type.SE_SELECT_ENTRY_AUDIO, GameConfig.SE_SELECT_ENTRY_AUDIO },
		{ SE_Type.SE_FIELDSKILL_ON_AUDIO, GameConfig.SE_FIELDSKILL_ON_AUDIO },
		{ SE_Type.SE_FIELDSKILL_OFF_AUDIO, GameConfig.SE_FIELDSKILL_OFF_AUDIO },
		{ SE_Type.SE_SKILL_MODE_ON_AUDIO, GameConfig.SE_SKILL_MODE_ON_AUDIO },
		{ SE_Type.SE_SSKILL_MODE_ON_AUDIO, GameConfig.SE_SSKILL_MODE_ON_AUDIO },
		{ SE_Type.SE_BUDDY_CHANGE_AUDIO, GameConfig.SE_BUDDY_CHANGE_AUDIO },
		{ SE_Type.SE_BOSS_AVOID_AUDIO, GameConfig.SE_BOSS_AVOID_AUDIO },
		{ SE_Type.SE_BOSS_AWAKE_AUDIO, GameConfig.SE_BOSS_AWAKE_AUDIO },
	};

	// アセットバンドルから読み込んだ音データ.
	private Dictionary<string, AudioClip> bgmClips = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Clips are keyed by their asset name; adding a clip with the same name replaces the earlier
	/// one.
	/// </summary>
	private Dictionary<string, AudioClip> seClips = new Dictionary<string, AudioClip>();

	// 再生状態.
	private string _bgmName = string.Empty;
	/// <summary>
	/// Categories paused through SetPause; SEPlay checks this set, and BGMPlay or BGMStop remove
	/// BGM from it.
	/// </summary>
	private HashSet<CriAudioManager.AudioCategory> pauseCategories = new HashSet<CriAudioManager.AudioCategory>();

	/// <summary>シーンをまたいで残る音管理を作ります.</summary>
	public static AudioManager Create()
	{
		// Returns any AudioManager already in the scene, so this path makes at most one.
		AudioManager audioManager = UnityEngine.Object.FindObjectOfType<AudioManager>();
		if (audioManager != null) {
			return audioManager;
		}
		GameObject go = new GameObject("AudioManager");
		audioManager = go.AddComponent<AudioManager>();
		// Kept across scene loads so the BGM name and pause state persist.
		UnityEngine.Object.DontDestroyOnLoad(go);
		return audioManager;
	}

	protected void Awake()
	{
		// Registers this component as the singleton instance when it wakes.
		SetInstance(this);
	}

	private static CriAudioManager cri {
		get {
			// Checked again on every access, so calls made before CRI is ready, or after it is
			// gone, are skipped instead of failing.
			if (CriAudioManager.IsInitialized() && SingleObject<CriAudioManager>.isInstance) {
				return SingleObject<CriAudioManager>.instance;
			}
			return null;
		}
	}

	/// <summary>SE_Type のキュー名.</summary>
	private static string GetSEName(SE_Type _type)
	{
		string name;
		if (seNames.TryGetValue(_type, out name)) {
			return name;
		}
		// Any type without an entry in seNames uses its enum name as the cue.
		return _type.ToString();
	}

	/// <summary>メインBGMを保持します.</summary>
	public void AddBGM(AudioClip _clip)
	{
		if (_clip == null) {
			return;
		}
		bgmClips[_clip.name] = _clip;
	}

	/// <summary>SEを保持します.</summary>
	public void AddSE(AudioClip _clip)
	{
		if (_clip == null) {
			return;
		}
		seClips[_clip.name] = _clip;
	}

	// ====================================================================================================
	// BGM

	public void BGMPlay(string _name, float _volume)
	{
		BGMPlay(_name, _volume, true);
	}

	public void BGMPlay(string _name, float _volume, bool _isLoop)
	{
		if (string.IsNullOrEmpty(_name)) {
			return;
		}
		// Any BGM request removes BGM from the paused set, even a repeat of the current track.
		pauseCategories.Remove(CriAudioManager.AudioCategory.BGM);
		if (_bgmName == _name) {
			// 同じ曲は鳴らし直さない.
			if (cri != null) {
				cri.SetVolume(CriAudioManager.AudioCategory.BGM, _volume);
			}
			return;
		}
		// The name is recorded whether or not CRI is available, so it holds the last requested
		// track rather than what is audible.
		_bgmName = _name;
		if (cri != null) {
			cri.PlayBGM(_name);
			cri.SetVolume(CriAudioManager.AudioCategory.BGM, _volume);
		}
	}

	public void BGMStop()
	{
		// Clearing the name lets the next BGMPlay of the same track start it again.
		_bgmName = string.Empty;
		pauseCategories.Remove(CriAudioManager.AudioCategory.BGM);
		if (cri != null) {
			cri.StopBGM();
		}
	}

	// ====================================================================================================
	// SE

	public void SE_UI_play(SE_Type _type, float _volume)
	{
		SE_UI_play(_type, _volume, false);
	}

	public void SE_UI_play(SE_Type _type, float _volume, bool _isLoop)
	{
		SEPlay(GetSEName(_type), _volume, 1f, _isLoop);
	}

	public void SEPlay(string _name)
	{
		// When no volume is given, the SE volume stored in ExternalData is used.
		SEPlay(_name, SingleObject<ExternalData>.instance.getSEVolume, 1f, false);
	}

	public void SEPlay(string _name, float _volume)
	{
		SEPlay(_name, _volume, 1f, false);
	}

	public void SEPlay(string _name, float _volume, bool _isLoop)
	{
		SEPlay(_name, _volume, 1f, _isLoop);
	}

	public void SEPlay(string _name, float _volume, float _pitch, bool _isLoop)
	{
		if (string.IsNullOrEmpty(_name)) {
			return;
		}
		// Sound effects requested while SE is paused are dropped, not queued.
		if (pauseCategories.Contains(CriAudioManager.AudioCategory.SE)) {
			return;
		}
		if (cri != null) {
			// The volume is applied to the SE category before the cue plays, not to this single
			// sound.
			cri.SetVolume(CriAudioManager.AudioCategory.SE, _volume);
			cri.PlaySE(_name);
		}
	}

	/// <summary>ロックオンのSE.</summary>
	public void SELockOn(float _volume)
	{
		SEPlay(GameConfig.SE_LOCKON_AUDIO, _volume);
	}

	/// <summary>ミッション成功のジングル.</summary>
	public void SEMissionClear(float _volume)
	{
		JinglePlay(JG_MISSION_CLEAR_AUDIO, _volume);
	}

	/// <summary>ミッション失敗のジングル.</summary>
	public void SEMissionFail(float _volume)
	{
		JinglePlay(JG_MISSION_FAILED_AUDIO, _volume);
	}

	private void JinglePlay(string _name, float _volume)
	{
		// Jingles don't check the paused-category set.
		if (cri != null) {
			cri.SetVolume(CriAudioManager.AudioCategory.JG, _volume);
			cri.PlayJG(_name);
		}
	}

	// ====================================================================================================
	// ボイス

	public void VoicePlay(string _name, float _volume, bool _isLoop)
	{
		VoicePlay(_name, _volume, null);
	}

	/// <summary>ボイスを鳴らします. _callback は鳴り終わった時に呼ばれる.</summary>
	public void VoicePlay(string _name, float _volume, Action _callback)
	{
		// The volume is set on the VOICE category before the cue starts.
		if (cri != null) {
			cri.SetVolume(CriAudioManager.AudioCategory.VOICE, _volume);
			cri.PlayVOICE(_name, _callback);
		} else if (_callback != null) {
			// 鳴らす先がないので、すぐ終わったことにする.
			_callback();
		}
	}

	// ====================================================================================================

	/// <summary>カテゴリ単位の一時停止. 止めている間は音量を 0 にして、戻す時に保存してある音量に戻す.</summary>
	public void SetPause(CriAudioManager.AudioCategory _category, bool _isPause)
	{
		if (_isPause) {
			// The set is updated even without CRI, so SEPlay respects a pause made earlier.
			pauseCategories.Add(_category);
		} else {
			pauseCategories.Remove(_category);
		}
		if (cri != null) {
			// The restored volume is read back from CRI, with the category cast to its integer
			// index.
			cri.SetVolume(_category, _isPause ? 0f : cri.GetCategoryVolume((int)_category));
		}
	}
}
