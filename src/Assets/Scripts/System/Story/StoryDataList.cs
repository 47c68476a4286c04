/*
 * Plays a story sequence as a legacy Animation clip built from serialized curve and event lists,
 * with tap-to-continue pauses, a skip button and wipe transitions. Start makes sure an
 * InputManager exists, builds the letterbox panels and the wipe through LoadResourcesData, then
 * attaches the tap prompt under the front panel. The story atlas is applied to sprites during
 * Start, so SetStoryAtlas has to run before it. Play builds the clip from m_StoryDataCurve and
 * m_AnimationEvent the first time it is needed, rewinds it to frame 0 and starts it. Pausing sets
 * every AnimationState speed to 0 through the speed property, while m_oldSpeed keeps the previous
 * value for Replay. Frames here are counted at 60 per second.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// ストーリーのデータリスト
/// </summary>
[System.Serializable]
public class StoryDataList : StoryDataLibrary
{
	/// <summary>
	/// Called by AnimeEnd when the clip reaches its end, if one was given to SetCallBack.
	/// </summary>
	public delegate void setFinishCallBack();

	public int	id;								// 識別ID
	public string title = string.Empty;			// Animationの名前
	/// <summary>
	/// Each entry becomes one SetCurve call on the clip. RemoveStoryDataCurve rebuilds the clip's
	/// curves from this list.
	/// </summary>
	public List<StoryDataCurve> m_StoryDataCurve = new List<StoryDataCurve>();	// アニメーションをするカーブのデータ
	public List<StoryDataEvent> m_AnimationEvent = new List<StoryDataEvent>();	// アニメーショ中に呼ぶメソッド

	/// <summary>
	/// Taken from the Animation component on this GameObject by SetClipData. It stays null until
	/// Play, GetAnimationClip or SetClipData runs.
	/// </summary>
	protected Animation				m_animation;			// アニメーション再生用
	
	/// <summary>
	/// Set by Stop and cleared by Replay. Update only resumes on a tap while both this and
	/// touchFlag are set.
	/// </summary>
	bool				stopFlag;							// 停止中フラグ
	bool				touchFlag;							// タッチフラグ
	
	float				m_speed = 1.0f;						// 再生スピード
	/// <summary>
	/// Speed saved by Stop and restored by Replay. Play resets it to 1.
	/// </summary>
	float				m_oldSpeed = 1.0f;					// 前回の再生スピード
	
	setFinishCallBack	m_callback;							// 終了時コールバック

	InputManager		input;					// インプットマネージャ

	GameObject			m_storyScreenTap;		// スクリーンタップ

	GameObject			m_storyLetterBox;		// レターボックス
	GameObject			m_storyLetterBoxFront;		// レターボックスの前面

	BattleWipe			m_wipe;					// トランジション用のワイプ
	
	/// <summary>
	/// Set by LoadResourcesData so that Start does not build the letterbox a second time.
	/// DestroyResourcesData clears it.
	/// </summary>
	bool				resourcesFlag = false;

	public LanguageUtil		m_languageUtil;		// 言語データ参照用
	UIAtlas				storyAtlas;

	private static Dictionary<string,int> atx;

		
	/// <summary>
	/// 子にするリソースのパスを返す
	/// </summary>
	public static string GetResourcesPath()
	{
		return "Prefabs/Story/StoryScreenTap";
	}
	
	/// <summary>
	/// 子にするレターボックスのパスを返す
	/// </summary>
	public static string GetResourcesPathLetterBox()
	{
		return "Prefabs/Story/StoryLetterBox";
	}
	
	/// <summary>
	/// Startメソッド
	/// </summary>
	new protected void Start()
	{
		input = InputManager.getInstance;
		if (input == null) {
			InputManager.Create();
			input = InputManager.getInstance;
		}
		
		m_speed = 1f;
		m_oldSpeed = m_speed;
		stopFlag = false;
		touchFlag = false;
		
		if(!resourcesFlag)
		{
			LoadResourcesData();
		}

		// The prompt keeps the prefab's local x and y, but z becomes 0. Parenting it needs
		// m_storyLetterBoxFront, which LoadResourcesData creates.
		m_storyScreenTap = (GameObject)Instantiate(Resources.Load(GetResourcesPath())) as GameObject;

		float x = m_storyScreenTap.transform.localPosition.x;
		float y = m_storyScreenTap.transform.localPosition.y;

		m_storyScreenTap.transform.parent = m_storyLetterBoxFront.transform;
		m_storyScreenTap.layer = m_storyLetterBoxFront.layer;
		m_storyScreenTap.transform.localScale = Vector3.one;
		m_storyScreenTap.transform.localPosition = new Vector3(x,y);
		m_storyScreenTap.GetComponent<UISprite>().atlas = GetStoryAtlas();
		
		// Hidden until ProceedTouch shows it.
		m_storyScreenTap.SetActive(false);
		
		base.Start();
	}
	
	/// <summary>
	/// ストーリー用のアトラスを設定する。
	/// </summary>
	/// <param name="atlas">アトラス</param>
	public void SetStoryAtlas(UIAtlas atlas)
	{
		storyAtlas = atlas;
	}
	
	/// <summary>
	/// ストーリー用のアトラスを取得する。
	/// </summary>
	/// <returns>ストーリー用アトラス</returns>
	protected UIAtlas GetStoryAtlas()
	{
		return storyAtlas;
	}
	
	/// <summary>
	/// リソースファイルの読み込み
	/// </summary>
	public void LoadResourcesData()
	{
		resourcesFlag = true;

		// レターボックス作成
		
			m_storyLetterBox = new GameObject("LetterBox");
			m_storyLetterBox.transform.parent = transform;
			m_storyLetterBox.transform.localScale = Vector3.one;
			m_storyLetterBox.transform.localPosition = Vector2.zero;
			
			UIPanel lPanel = m_storyLetterBox.AddComponent<UIPanel>();
			
			// The back panel starts its render queue at 4200 with depth 30, and the front panel at
			// 4300 with depth 50. This draws the skip button and tap prompt above the letterbox
			// bars.
			lPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			lPanel.startingRenderQueue = 4200;
			lPanel.depth = 30;
			// The layer is copied from the parent so that the camera which renders the parent also
			// renders the panel.
			if(transform.parent)
			{
				m_storyLetterBox.layer = transform.parent.gameObject.layer;
			}
			
			m_storyLetterBoxFront = new GameObject("LetterBoxFront");
			m_storyLetterBoxFront.transform.parent = transform;
			m_storyLetterBoxFront.transform.localScale = Vector3.one;
			m_storyLetterBoxFront.transform.localPosition = Vector2.zero;
			
			UIPanel bPanel = m_storyLetterBoxFront.AddComponent<UIPanel>();
			
			bPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			bPanel.startingRenderQueue = 4300;
			bPanel.depth = 50;
			if(transform.parent)
			{
				m_storyLetterBoxFront.layer = transform.parent.gameObject.layer;
			}
			
			
			// The prefab is instantiated only to take the children listed in its m_cildDataList.
			// Top and Bottom move under the back panel, and Skip moves under the front panel with
			// its onClick wired to Skip. Children with any other name stay in the temporary
			// object.
			GameObject tmpGameObject = (GameObject)Instantiate(Resources.Load(GetResourcesPathLetterBox())) as GameObject;
			
			StoryDataLibrary tmpCild = tmpGameObject.GetComponent<StoryDataLibrary>();
			
			foreach(GameObject cild in tmpCild.m_cildDataList)
			{
				switch(cild.name)
				{
				case "Top":
				{
					float x = cild.transform.localPosition.x;
					float y = cild.transform.localPosition.y;

					cild.transform.parent = m_storyLetterBox.transform;
					cild.layer = m_storyLetterBox.layer;
					cild.transform.localScale = Vector3.one;
					cild.transform.localPosition = new Vector3(x,y);
					cild.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();
					break;
				}
				case "Bottom":
				{
					float x = cild.transform.localPosition.x;
					float y = cild.transform.localPosition.y;

					cild.transform.parent = m_storyLetterBox.transform;
					cild.layer = m_storyLetterBox.layer;
					cild.transform.localScale = Vector3.one;
					cild.transform.localPosition = new Vector3(x,y);
					cild.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();
					break;
				}
				case "Skip":
				{

					UIButton tmpButton = cild.GetComponent<UIButton>();
					float x = cild.transform.localPosition.x;
					float y = cild.transform.localPosition.y;

					cild.transform.parent = m_storyLetterBoxFront.transform;
					cild.layer = m_storyLetterBoxFront.layer;
					cild.transform.localScale = Vector3.one;
					cild.transform.localPosition = new Vector3(x,y);
					
					EventDelegate temp;
					temp = new EventDelegate(Skip);	
					tmpButton.onClick.Add(temp);
					cild.GetComponent<StoryDataSprite>().atlas = GetStoryAtlas();
					break;
				}
				}
			}
			
			// The children moved above have already been reparented, so they survive this destroy.
			// Children that were not matched are destroyed along with the temporary object.
			DestroyImmediate(tmpGameObject);	
		
		
		// トランジション用ワイプ作成
		{
			m_wipe = new GameObject("wipe", typeof(BattleWipe)).GetComponent<BattleWipe>();
			// This puts the wipe one step below the back panel (4199), so the letterbox bars draw
			// over it.
			m_wipe.startRenderQueue = lPanel.startingRenderQueue - 1;
			m_wipe.transform.parent = transform;
			m_wipe.transform.localScale = Vector3.one;
			
			if(transform.parent)
			{
				m_wipe.gameObject.layer = transform.parent.gameObject.layer;
			}
		}
	}
	
	/// <summary>
	/// リソースファイルの破棄
	/// </summary>
	public void DestroyResourcesData()
	{
		// Destroying the objects, clearing resourcesFlag and clearing the atlas means a later
		// Start rebuilds everything through LoadResourcesData. SetStoryAtlas must be called again
		// before that.
		if(m_storyScreenTap != null)
		{
			DestroyImmediate(m_storyScreenTap);
		}
		if(m_storyLetterBox != null)
		{
			DestroyImmediate(m_storyLetterBox);
			m_storyLetterBox = null;
		}
		if(m_storyLetterBoxFront != null)
		{
			DestroyImmediate(m_storyLetterBoxFront);
			m_storyLetterBoxFront = null;
		}
		if(m_wipe != null)
		{
			DestroyImmediate(m_wipe.gameObject);
			m_wipe = null;
		}
		
		resourcesFlag = false;
		storyAtlas = null;
	}
	
	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		// A pause from Stop alone, such as during Transition, leaves touchFlag false, so taps are
		// ignored until the wipe calls Replay.
		if(touchFlag && input.Action == InputManager.TouchAction.Touch && stopFlag)
		{
			touchFlag = false;
			m_storyScreenTap.SetActive(false);
			Replay();
		}
		
	}
	
	/// <summary>
	/// OnDestroy
	/// </summary>
	private void OnDestroy()
	{
		DestroyResourcesData();
	}
	
	/// <summary>
	/// 再生
	/// </summary>
	public void Play()
	{
		// Children are activated before the clip is built and played. Loop(0) rewinds every state
		// to time 0, and the speeds are reset to 1, so a pending pause ends in Replay at speed 1.
		CildEneble();

		if(m_animation == null)
		{
			SetClipData();		// アニメーション生成
		}
		
		Loop(0);
		m_oldSpeed = 1.0f;
		speed = 1.0f;
		
		if(stopFlag)
		{
			Replay();
		}
		
		if(m_animation.GetClipCount() > 0)
		{
			m_animation.Play(title);
		}
	}

	public void CildEneble()
	{
		foreach(GameObject cild in m_cildDataList)
		{
			cild.SetActive(true);
		}
	}
	
	/// <summary>
	/// 再生(コールバック付き)
	/// </summary>
	/// <param name="callback">終了時に呼ぶコールバック</param>
	public void Play(setFinishCallBack callback)
	{
		// The callback is set before Play so that the end event exists when the clip starts.
		SetCallBack(callback);
		Play();
	}
	
	/// <summary>
	/// 停止
	/// </summary>
	public void Stop()
	{
		stopFlag = true;
		m_oldSpeed = speed;
		speed = 0;
	}
	
	/// <summary>
	/// 停止してタッチを待つ
	/// </summary>
	public void ProceedTouch()
	{
		// Shows the tap prompt, then pauses. Update resumes playback on the next Touch action.
		touchFlag = true;
		m_storyScreenTap.SetActive(true);
		Stop();
	}
	
	/// <summary>
	/// スキップ
	/// </summary>
	public void Skip()
	{
		// Plays the select sound effect, then moves every state to the clip's length at speed 1 so
		// the clip finishes. After that it sets isPlay to true on the audio parameters of every
		// story child.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		foreach(AnimationState a in m_animation)
		{
			a.time = GetAnimationClip().length;
			speed = 1f;
		}

		SetAudioFlagsAll(true);
	}
	
	/// <summary>
	/// 再開
	/// </summary>
	public void Replay()
	{
		stopFlag = false;
		speed = m_oldSpeed;
	}
	
	/// <summary>
	/// 再生するフレーム数を設定する
	/// </summary>
	/// <param name="frame">再生するフレーム</param>
	public void Loop(int frame)
	{
		foreach(AnimationState a in m_animation)
		{
			// Converts frames to seconds at 60 per second. For example, frame 90 becomes 1.5 s.
			a.time = frame / 60f;
		}
	}
	
	/// <summary>
	/// トランジション開始
	/// </summary>
	public void Transition()
	{
		// Playback is paused while the wipe covers the screen. When the wipe-in ends,
		// TransitionInEnd starts the wipe-out, and its end calls TransitionOutEnd, which resumes
		// playback.
		m_wipe.wipeInEndCallBack = TransitionInEnd;
		m_wipe.WipeIn(1f);
		
		Stop();
	}
	
	/// <summary>
	/// トランジション終了時処理
	/// </summary>
	public void TransitionInEnd()
	{
		m_wipe.wipeOutEndCallBack = TransitionOutEnd;
		m_wipe.WipeOut(1f);
		// currentTime is in frames. For example, a time of 2.0 s gives 120 frames, so Loop(121)
		// sets the time to about 2.0167 s, one frame past the current position.
		Loop(Mathf.RoundToInt(currentTime)+1);
	}
	
	/// <summary>
	/// トランジションアウト終了時処理
	/// </summary>
	public void TransitionOutEnd()
	{
		Replay();
	}
	
	/// <summary>
	/// 再生の可否確認
	/// </summary>
	/// <returns>再生中ならtrue</returns>
	public bool IsPlaying()
	{
		// Returns false when the clip has not been built yet.
		if(m_animation != null)
		{
			return m_animation.IsPlaying(title);
		}
		return false;
	}

	/// <summary>
	/// アニメーションをしているかの確認
	/// </summary>
	/// <returns>アニメーションがあればtrue</returns>
	public bool IsAnimation()
	{
		return m_animation != null;
	}
	
	/// <summary>
	/// 再生速度プロパティ
	/// </summary>
	/// <value>スピード設定用</value>
	public float speed
	{
		get
		{
			return m_speed;
		}
		set
		{
			m_speed = value;
			// The value is applied to every AnimationState, so m_animation must already be set.
			foreach(AnimationState a in m_animation)
			{
				a.speed = value;
			}
		}
	}

	/// <summary>
	/// Clip length in seconds, or 0 when there is no clip. currentTime, by contrast, is in frames.
	/// </summary>
	public float playTime
	{
		get
		{
			if(m_animation != null && m_animation[title] != null)
			{
				return m_animation[title].length;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// 再生時間プロパティ
	/// </summary>
	/// <value>再生時間用</value>
	public float currentTime
	{
		get
		{
			if(m_animation != null && m_animation[title] != null)
			{
				return m_animation[title].time * 60;
			}
			return 0;
		}
	}

	public void SetCallBack(setFinishCallBack callback)
	{
		m_callback = callback;
		
		// Each call adds one more AnimeEnd event at the clip's current length. Building the clip
		// through GetAnimationClip happens first if needed.
		AnimationEvent animeEvnt = new AnimationEvent();
		animeEvnt.functionName = "AnimeEnd";
		animeEvnt.time = GetAnimationClip().length;
		GetAnimationClip().AddEvent(animeEvnt);
	}
	
	public void AnimeEnd()
	{
		// Reached through the clip event named "AnimeEnd". It stops the clip before notifying the
		// caller.
		m_animation.Stop(title);
		
		if(m_callback != null)
		{
			m_callback();
		}
	}
	
	public void SetClipData()
	{
		// If no clip named title exists, a legacy clip is created and added under that name. Then
		// every stored curve is applied and every stored event is added. WrapMode.Once makes the
		// clip stop at its end.
		m_animation = GetComponent<Animation>();
		if(m_animation != null)
		{
			if(GetAnimationClip() == null)
			{
				AnimationClip animeClip = new AnimationClip();
				animeClip.legacy = true;
				animeClip.name = title;
				m_animation.AddClip(animeClip, title);
			}

			for(int i=0; i < m_StoryDataCurve.Count; i++)
			{
				GetAnimationClip().SetCurve(m_StoryDataCurve[i].m_path, m_StoryDataCurve[i].type, m_StoryDataCurve[i].m_property, m_StoryDataCurve[i].m_curve);
			}
			for(int i=0; i < m_AnimationEvent.Count; i++)
			{
				GetAnimationClip().AddEvent(m_AnimationEvent[i].animationEvent);
			}
			
			m_animation[title].wrapMode = WrapMode.Once;
			
		}
	}

	public StoryDataList Clone()
	{
		// MemberwiseClone copies every field, including m_animation and the callback. The two
		// lists are new lists that share the same entry objects, so adding or removing entries in
		// the clone leaves the original's lists unchanged.
		StoryDataList tmp = (StoryDataList)MemberwiseClone();
		tmp.id = id;
		tmp.title = title;
		tmp.name = name;
		tmp.enabled = enabled;
		tmp.stopFlag = stopFlag;
		tmp.m_StoryDataCurve = new List<StoryDataCurve>(m_StoryDataCurve);
		tmp.m_AnimationEvent = new List<StoryDataEvent>(m_AnimationEvent);
		
		return tmp;
	}
	
	public List<StoryDataCurve> GetStoryDataCurve()
	{
		return m_StoryDataCurve;
	}
	
	public void StoryDataCurveAdd(StoryDataCurve curv)
	{
		// Only records the curve. The clip picks it up when SetClipData runs, whereas
		// SetStoryDataCurve also applies it to an existing clip.
		StoryDataCurveAdd(curv.m_path, curv.type, curv.m_property, curv.m_curve);
	}

	public void StoryDataCurveAdd(string path, Type type, string property, AnimationCurve curve)
	{
		StoryDataCurve tmp = new StoryDataCurve();
		
		tmp.m_path = path;
		tmp.type = type;
		tmp.m_property = property;
		tmp.m_curve = curve;
		
		m_StoryDataCurve.Add(tmp);
	}
	
	public void SetStoryDataCurve(string path, Type type, string property, AnimationCurve curve)
	{
		StoryDataCurve tmp = new StoryDataCurve();
		
		tmp.m_path = path;
		tmp.type = type;
		tmp.m_property = property;
		tmp.m_curve = curve;
	
		m_StoryDataCurve.Add(tmp);
		
		// If m_animation is still null, GetAnimationClip calls SetClipData, which applies the
		// whole list, including the entry just added.
		if(GetAnimationClip() != null)
		{
			GetAnimationClip().SetCurve(tmp.m_path, tmp.type, tmp.m_property, tmp.m_curve);
		}
	}
	
	public bool RemoveStoryDataCurve(string path)
	{
		int cnt;
		bool remove = false;

		for(cnt = 0; cnt < m_StoryDataCurve.Count; cnt++)
		{
			// Removes every entry with this path. The decrement rechecks the same index after a
			// removal, so for paths [a, a, b] both a entries are removed.
			if(m_StoryDataCurve[cnt].m_path == path)
			{
				m_StoryDataCurve.RemoveAt(cnt);
				cnt--;
				remove = true;
			}
		}
		if(GetAnimationClip() != null)
		{
			// Clearing and then reapplying the remaining curves keeps the clip in step with the
			// list.
			GetAnimationClip().ClearCurves();
			
			for(cnt = 0; cnt < m_StoryDataCurve.Count; cnt++)
			{
				GetAnimationClip().SetCurve(m_StoryDataCurve[cnt].m_path, m_StoryDataCurve[cnt].type, m_StoryDataCurve[cnt].m_property, m_StoryDataCurve[cnt].m_curve);
			}
		}
	    return remove;
	}
	
	public AnimationClip GetAnimationClip()
	{
		if(m_animation == null)
		{
			SetClipData();
		}
		return m_animation.GetClip(title);
	}
	
	public void AnimationEventAdd(string name, float time)
	{
		AnimationEvent animeEvnt = new AnimationEvent();
		animeEvnt.functionName = name;
		animeEvnt.time = time;
		AnimationEventAdd(animeEvnt);
	}
	
	public void AnimationEventAdd(AnimationEvent animeEvnt)
	{
		m_AnimationEvent.Add(new StoryDataEvent(animeEvnt));
	}
	
	public bool RemoveAnimationEvent(string name, float time)
	{
		int cnt;
		bool remove = false;

		for(cnt = 0; cnt < m_AnimationEvent.Count; cnt++)
		{
			// Both the function name and the exact float time must match.
			if(m_AnimationEvent[cnt].m_name == name && m_AnimationEvent[cnt].m_time == time)
			{
				m_AnimationEvent.RemoveAt(cnt);
				cnt--;
				remove = true;
			}
		}
		
		// The clip's events are replaced by exactly the remaining list entries. Events that were
		// added only to the clip, such as the AnimeEnd event from SetCallBack, are therefore
		// dropped.
		AnimationEvent[] animeEvent = new AnimationEvent[m_AnimationEvent.Count];
		
		for(cnt = 0; cnt < m_AnimationEvent.Count; cnt++)
		{
			animeEvent[cnt] = m_AnimationEvent[cnt].animationEvent;
		}
		if(GetAnimationClip() != null)
		{
			GetAnimationClip().events = animeEvent;
		}
	    return remove;
	}
	
	public List<StoryDataEvent> GetAnimationEvent()
	{
		return m_AnimationEvent;
	}

	public void SetAudioFlagsAll(bool isPlay)
	{
		// Passing true includes inactive children in the search.
		StoryDataTexture[] texture = GetComponentsInChildren<StoryDataTexture>(true);
		foreach(StoryDataTexture tmpTexture in texture)
		{
			SetAudioFlag(tmpTexture.storyDataAudio, isPlay);
		}
		StoryDataTextWindow[] textWindow = GetComponentsInChildren<StoryDataTextWindow>(true);
		foreach(StoryDataTextWindow tmpWindow in textWindow)
		{
			SetAudioFlag(tmpWindow.storyDataAudio, isPlay);
		}
		StoryDataDialogue[] dialogue = GetComponentsInChildren<StoryDataDialogue>(true);
		foreach(StoryDataDialogue tmpDialogue in dialogue)
		{
			SetAudioFlag(tmpDialogue.storyDataAudio, isPlay);
		}
		StoryDataLabel[] label = GetComponentsInChildren<StoryDataLabel>(true);
		foreach(StoryDataLabel tmpLabel in label)
		{
			SetAudioFlag(tmpLabel.storyDataAudio, isPlay);
		}
		StoryDataSprite[] sprite = GetComponentsInChildren<StoryDataSprite>(true);
		foreach(StoryDataSprite tmpSprite in sprite)
		{
			SetAudioFlag(tmpSprite.storyDataAudio, isPlay);
		}
	}

	private void SetAudioFlag(StoryDataAudio audioList, bool isPlay)
	{
		// Sets isPlay on each parameter. audioList must not be null.
		foreach(StoryAudioParam cild in audioList.storyAudioParam)
		{
			cild.isPlay = isPlay;
		}
	}
}
