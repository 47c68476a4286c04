/*
 * Runs the gacha draw presentation. StartPlay reads the drop results, marks the needed assets and
 * starts a chain of asynchronous loads (start → effect → branch → drop → rarity textures) that
 * ends by setting syncExit. LateUpdate then drives sync → start → pull → branch → drop → end. The
 * player drags a line upward to fire, the branch animation follows from the highest rarity, and
 * the drop animation is textured per result. Touches during branch and drop skip to end. Loaded
 * assets persist across runs until OnDestroy frees them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using SpriteStudioForUnity;

using AssetBundleResource;

public class GashaUXManager : MonoBehaviour 
{
	public enum Phase
	{
		standby,
		sync,
		start,
		pull,
		branch,
		drop,
		end,
	}

	public enum PlayLabel
	{
		start,
		wait,
		loop,
		shoot,
		none,
		_001,
		_002,
		_003,
		Length,
	}
	/// <summary>
	/// Start/end label pairs indexed by PlayLabel, one entry per value before Length. An empty
	/// label means the animation's own start or end.
	/// </summary>
	static readonly KeyValuePair<string, string>[] cPlayLabels = new KeyValuePair<string, string>[]
	{
		new KeyValuePair<string, string>(string.Empty, "wait_start"),
		new KeyValuePair<string, string>("wait_start", "wait_end"),
		new KeyValuePair<string, string>("loop", "loop_end"),
		new KeyValuePair<string, string>("shoot", "shoot_end"),
		new KeyValuePair<string, string>("none", "none_end"),
		new KeyValuePair<string, string>("none", "001_end"),
		new KeyValuePair<string, string>("none", "002_end"),
		new KeyValuePair<string, string>("003", "003_end"),
	};

	public enum BranchPattern
	{
		None,
		First,
		Second,
		Secret,
	}

	// 引っ張る線の最大高さ
	const float cPullMaxHeight = 200.0f;
	/// <summary>
	/// Precomputed reciprocal, 0.005, so a 150-pixel drag maps to a pull amount of 0.75.
	/// </summary>
	const float cPullMaxHeightInv = 1.0f/cPullMaxHeight;
	// 引っ張る線の有効始点
	const float cPullStartLimit = 1084.0f;
	// 引っ張る回数
	const int cPullMax = 4;
	// キャラテクスチャポインタのオフセット
	const int cCharaTexOffset = 0;
	//　引っ張り線のリセット速さ
	const float cPullCancelTime = 3f + (1f/3f);

	// 開始
	const string cUXStartName = "01_start.prefab";
	// 演出途中の銀河演出
	const string cUXEffectName = "03_effect.prefab";
	// 演出
	static readonly string[] cUXBranchNames = new string[] { "02_branch00.prefab", "02_branch01.prefab" };
	/// <summary>
	/// Index 0 is used for a single result and index 1 for two or more.
	/// </summary>
	static readonly string[] cUXDropNames = new string[] { "02_drop01.prefab", "02_drop10.prefab" };
	// レア度テクスチャ
	static readonly string[] cUXRareNames = new string[] { "rare_01.png", "rare_02.png", "rare_03.png", "rare_04.png", "rare_le.png" };

	/// <summary>
	/// Frames the effect child stays visible after a non-loop label starts. It is also used as the
	/// main player's offsetFrame.
	/// </summary>
	const int cWaitChildFrame = 1;
	const string cUXEffectNodeName = "C_effect";
	const string cSubFolder = "Gasha";

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	
	private Transform _cachedTransform = null;
	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	private GameObject _cachedGameObject = null;
	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
			{
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}

	SSController startPrefab = null;
	SSController effectPrefab = null;
	SSController[] branchPrefab = null;
	SSController[] dropPrefab = null;
	Texture2D[] rareTextures = null;

	/// <summary>
	/// Per-slot flags set by StartPlay for the assets this run needs. HasMissing and the loaders
	/// read them.
	/// </summary>
	bool[] branchLoad = new bool[cUXBranchNames.Length];
	bool[] dropLoad = new bool[cUXDropNames.Length];
	bool[] rareLoad = new bool[cUXRareNames.Length];

	InputManager input = null;
	/// <summary>
	/// Set by the last loader callback. LateUpdate polls it in the sync phase so SyncExit runs on
	/// the main update path.
	/// </summary>
	bool syncExit = false;

	Phase phase = Phase.standby;

	SSController sprite = null;
	SSController child = null;
	SSTRPlayer player = null;
	/// <summary>
	/// Screen y where the current drag began.
	/// </summary>
	float catchY = 0;
	BranchPattern branch = BranchPattern.None;
	GashaSpecType spec = GashaSpecType.A;
	bool skip = false;
	/// <summary>
	/// Pull amount: −1 means idle (wait loop), 0 to 1 scrubs the loop animation, and above 1 means
	/// shoot.
	/// </summary>
	float pullT = 0;
	bool pullS = false;
	/// <summary>
	/// Countdown used by LateUpdate to hide the effect child. −1 means no countdown.
	/// </summary>
	int waitChildFrame = -1;

	// スプライトアニメに親に渡すデータをしゅとくしてみよう（イベント）
	void SetSprite(SSController sample, bool efChild)
	{
		// 更新中の物が存在していたら消します
		if (sprite)
		{
			// Destroy takes effect at the end of the frame, so the old sprite and any effect child
			// under it vanish then.
			Destroy( sprite.cachedGameObject);
		}
		sprite = Instantiate(sample) as SSController;
		// Routes string events from the animation to SpriteUserData, which plays sound effects.
		sprite.OnStringEvent = new Action<string>(SpriteUserData);
		sprite.cachedTransform.parent = cachedTransform;
		sprite.cachedTransform.localPosition = Vector3.zero;
		sprite.cachedTransform.localScale = Vector3.one;
		sprite.SetLayer( 12);
		if (efChild)
		{
			// Searches parts for the "C_effect" node, case-insensitively. An effect instance is
			// attached only while no live child exists, so one part at most gets it. The child
			// starts hidden.
			for (int i = sprite.partList.Count - 1; 0 <= i; i--)
			{
				SSPart part = sprite.partList[i];
				if (!child && 
					0 == string.Compare(part.name, cUXEffectNodeName, true))
				{
					child = Instantiate(effectPrefab) as SSController;
					
					child.cachedTransform.parent = part.cachedTransform;
					child.cachedTransform.localPosition = Vector3.zero;
					child.cachedTransform.localScale = Vector3.one;
					child.SetLayer( 12);
					child.AttachPartPlay(sprite);
					child.cachedGameObject.SetActive(false);
				}
			}
		}
		else
		{
			// Sprites without the effect drop the reference. The old child goes away with the
			// destroyed parent sprite.
			child = null;
		}
		player = sprite.cachedSSTRPlayer;
		player.offsetFrame = cWaitChildFrame;
	}
	bool isPlay()
	{
		return (sprite && !player.stop);
	}
	void PlaySprite( PlayLabel label, bool loop)
	{
		// Repeating the current label returns early, which lets LateUpdate call this every frame
		// without restarting the animation. Passing Length right after Refresh also does nothing,
		// because last starts as Length.
		if (!sprite || last == label)
		{
			return;
		}
		// Length plays the whole animation with no labels.
		if (label == PlayLabel.Length)
		{
			player.startLabel = string.Empty;
			player.endLabel = string.Empty;
		}
		else
		{
			KeyValuePair<string, string> pair = cPlayLabels[(int)label];
			player.startLabel = pair.Key;
			player.endLabel = pair.Value;
		}
		if (child)
		{
			// The loop label shows and starts the effect child. Any other label sets a countdown
			// of 1, so LateUpdate hides the child on the second frame after.
			if (label == PlayLabel.loop)
			{
				child.cachedGameObject.SetActive(true);
				child.cachedSSTRPlayer.Play(null, 0, false);
				waitChildFrame = -1;
			}
			else
			{
				waitChildFrame = cWaitChildFrame;
			}
		}
		// Plays with 0 for looping labels and 1 for one-shot labels.
		player.Play( null, loop ? 0 : 1, false);
		last = label;
	}
	PlayLabel last = PlayLabel.Length;
	public void SpriteUserData(string dataText)
	{
		if (string.IsNullOrEmpty(dataText))
		{
			return;
		}
		// Events are ';'-separated commands with arguments on following lines. For example,
		// "se\nname;open" plays sound effect "name" at the configured SE volume. "open" and
		// unknown commands are ignored.
		string[] splits = dataText.Split(new char[] { ';' });
		for (int i = 0; i < splits.Length; i++)
		{
			string split = splits[i];
			if (string.IsNullOrEmpty(split))
			{
				continue;
			}
			string[] arguments = split.Split(new char[] { '\n', '\r' });
			string command = arguments[0];
			switch (command.ToLower())
			{
				case "open":
					break;
				case "se":
					if (1 < arguments.Length)
					{
						SingleObject<AudioManager>.instance.SEPlay(arguments[1], ed.getSEVolume);
					}
					break;
			}
		}
	}

	// Use this for initialization
	void Start() 
	{
		// Opens the common connection state on creation. SyncExit closes it once the assets have
		// loaded.
		SingleObject<CommonManager>.instance.ConnectOpen();
	}
	
	// 数分の外部リソース開く
	public void StartPlay()
	{
		Refresh();
		// Sets the static scale SSController uses to 1/1000 before any sprite of this run is made.
		SSController.gPixelParInv = 1.0f/1000.0f;
		phase = Phase.sync;
		syncExit = false;
		// Load flags are cleared and rebuilt from this run's results, so only the needed assets
		// are fetched. Slots loaded earlier stay loaded.
		for (int i = branchLoad.Length - 1; 0 <= i; i--)
		{
			branchLoad[i] = false;
		}
		for (int i = dropLoad.Length - 1; 0 <= i; i--)
		{
			dropLoad[i] = false;
		}
		for (int i = rareLoad.Length - 1; 0 <= i; i--)
		{
			rareLoad[i] = false;
		}

		///////////////////////////////
		/// 引っ張り演出
		int maxRare = 0;
		for (int i = ed.dropResultDataList.Count - 1; 0 <= i; i--)
		{
			// Each result flags the rarity texture its slot will need. The highest rarity is
			// tracked to choose the spec.
			int rare = ed.dropResultDataList[i].unit.rare;
			maxRare = Mathf.Max(maxRare, rare);
			rareLoad[GetDropRarityIndex(rare)] = true;
		}

		// 最大レア度から
		PlayerParamInfo inf = ed.playerParamInfo;
		GashaSpec[] spec = inf.GashaSpecList;
		// Rarity r picks spec entry r−1, clamped to the list. For example, rarity 0 or 1 both use
		// entry 0, and a rarity beyond the list uses the last entry.
		this.spec = spec[Mathf.Clamp(maxRare-1, 0, spec.Length-1)].GetSpecType();
		// Specs before E use branch prefab 0 and the rest use prefab 1. The pull phase repeats the
		// same test.
		branchLoad[(int)this.spec < (int)GashaSpecType.E ? 0 : 1] = true;

		///////////////////////////////
		/// ドロップ演出
		int drop = Mathf.Clamp(ed.dropResultDataList.Count, 1, dropLoad.Length) - 1;
		// For example, 1 result gives index 0, and 10 results are clamped to 2, giving index 1.
		dropLoad[drop] = true;

		///////
		/// 読み込み
		LoadStart();
	}

	void LoadStart()
	{
		if (!startPrefab)
		{
			StartCoroutine(SingleObject<ABRManager>.instance.LoadLanguageUXSpriteCoroutine(cUXStartName, cSubFolder, (c)=>
				{
					startPrefab = c;
					LoadEffect();
				}));
		}
		else
		{
			LoadEffect();
		}
	}

	void LoadEffect()
	{
		if (!effectPrefab)
		{
			StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine(cUXEffectName, cSubFolder, (c)=>
				{
					effectPrefab = c;
					LoadBranch();
				}));
		}
		else
		{
			LoadBranch();
		}
	}

	void LoadBranch()
	{
		// Loads when the array does not exist yet or a flagged slot is still empty. Otherwise the
		// chain moves on at once.
		if (branchPrefab == null || HasMissing(branchPrefab, branchLoad))
		{
			int length = cUXBranchNames.Length;
			branchPrefab = branchPrefab ?? new SSController[length];
			// Branch prefabs are loaded as language-specific assets. The drop prefabs and effect
			// are loaded as common assets.
			RepeatLoadController(cUXBranchNames, branchPrefab, branchLoad, -1, length, true, null, ()=>
				{
					LoadDrop();
				});
		}
		else
		{
			LoadDrop();
		}
	}
	
	void LoadDrop()
	{
		if (dropPrefab == null || HasMissing(dropPrefab, dropLoad))
		{
			int length = cUXDropNames.Length;
			dropPrefab = dropPrefab ?? new SSController[length];
			RepeatLoadController(cUXDropNames, dropPrefab, dropLoad, -1, length, false, null, ()=>
				{
					LoadRareTexture();
				});
		}
		else
		{
			LoadRareTexture();
		}
	}

	void LoadRareTexture()
	{
		if (rareTextures == null || HasMissing(rareTextures, rareLoad))
		{
			int length = cUXRareNames.Length;
			rareTextures = rareTextures ?? new Texture2D[length];
			RepeatLoadTexture(cUXRareNames, rareTextures, rareLoad, -1, length, null, ()=>
				{
					syncExit = true;
				});
		}
		else
		{
			syncExit = true;
		}
	}

	/// <summary>
	/// Walks slots one at a time, starting with idx −1. Each call stores the controller delivered
	/// for the previous slot, advances, and either loads the next flagged empty slot (continuing in
	/// its callback) or recurses at once. At idx == length it calls end. For example, with flags
	/// {false, true}: −1 → 0 skipped → 1 loaded → callback stores slot 1 → end. A null load leaves
	/// its slot empty and the chain continues.
	/// </summary>
	void RepeatLoadController(string[] name, SSController[] result, bool[] checker, int idx, int length, bool language, SSController ctrl, Action end)
	{
		if (0 <= idx && ctrl)
		{
			result[idx] = ctrl;
		}
		if (++idx < length)
		{
			if (checker[idx] && !result[idx])
			{
				if (language)
				{
					StartCoroutine(SingleObject<ABRManager>.instance.LoadLanguageUXSpriteCoroutine(name[idx], cSubFolder, (c)=>
						{
							RepeatLoadController(name, result, checker, idx, length, language, c, end);
						}));
				}
				else
				{
					StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine(name[idx], cSubFolder, (c)=>
						{
							RepeatLoadController(name, result, checker, idx, length, language, c, end);
						}));
				}
			}
			else
			{
				RepeatLoadController(name, result, checker, idx, length, language, null, end);
			}
		}
		else if (end != null)
		{
			end();
		}
	}

	/// <summary>
	/// Same slot-by-slot walk as RepeatLoadController, but for rarity textures.
	/// </summary>
	void RepeatLoadTexture(string[] name, Texture2D[] result, bool[] checker, int idx, int length, Texture2D tex, Action end)
	{
		if (0 <= idx && tex)
		{
			result[idx] = tex;
		}
		if (++idx < length)
		{
			if (checker[idx] && !result[idx])
			{
				StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonUXTextureCoroutine(name[idx], (t)=>
					{
						RepeatLoadTexture(name, result, checker, idx, length, t, end);
					}));
			}
			else
			{
				RepeatLoadTexture(name, result, checker, idx, length, null, end);
			}
		}
		else if (end != null)
		{
			end();
		}
	}

	/// <summary>
	/// True when any flagged slot has no loaded asset. Unflagged slots are ignored.
	/// </summary>
	bool HasMissing(UnityEngine.Object[] loaded, bool[] checker)
	{
		for (int i = checker.Length - 1; 0 <= i; i--)
		{
			if (checker[i] && !loaded[i])
			{
				return true;
			}
		}
		return false;
	}

	void SyncExit()
	{
		SingleObject<AudioManager>.instance.BGMPlay("bgm_7_gasha",ed.getBgmVolume);
		SingleObject<CommonManager>.instance.ConnectClose();
		// The start sprite is the one that gets the effect child that the pull phase relies on.
		SetSprite(startPrefab, true);
		PlaySprite(PlayLabel.start, false);
		skip = false;
		phase = Phase.start;
		// Specs map in pairs to a branch pattern: A/E to None, B/F to First, C/G to Second and D/H
		// to Secret.
		switch (spec)
		{
			case GashaSpecType.A:
			case GashaSpecType.E:
				branch = BranchPattern.None;
				break;

			case GashaSpecType.B:
			case GashaSpecType.F:
				branch = BranchPattern.First;
				break;

			case GashaSpecType.C:
			case GashaSpecType.G:
				branch = BranchPattern.Second;
				break;

			case GashaSpecType.D:
			case GashaSpecType.H:
				branch = BranchPattern.Secret;
				break;
		}
		input = InputManager.getInstance;
	}

	public bool isEnd()
	{
		return phase == Phase.end;
	}

	// 収束
	public void End()
	{
		// Removes the current sprite and returns to standby. Loaded prefabs and textures stay for
		// the next StartPlay.
		Refresh();
	}
	
	private void OnDestroy()
	{
		// Refresh first removes the live sprite, then the loaded prefabs are freed and the
		// textures unloaded.
		Refresh();
		SafeDestroyResource(ref startPrefab);
		SafeDestroyResource(ref effectPrefab);
		if (branchPrefab != null)
		{
			for (int i = branchPrefab.Length - 1; 0 <= i; i--)
			{
				SafeDestroyResource(ref branchPrefab[i]);
			}
		}
		if (dropPrefab != null)
		{
			for (int i = dropPrefab.Length - 1; 0 <= i; i--)
			{
				SafeDestroyResource(ref dropPrefab[i]);
			}
		}
		if (rareTextures != null)
		{
			for (int i = rareTextures.Length - 1; 0 <= i; i--)
			{
				SafeDestroyResource(ref rareTextures[i]);
			}
		}
		branchPrefab = null;
		dropPrefab = null;
		rareTextures = null;
	}
	void SafeDestroyResource(ref SSController ctrl)
	{
		if (ctrl)
		{
			ctrl.Free();
		}
		ctrl = null;
	}
	void SafeDestroyResource(ref Texture2D tex)
	{
		if (tex)
		{
			Resources.UnloadAsset(tex);
		}
		tex = null;
	}

	void Refresh()
	{
		if (sprite)
		{
			Destroy( sprite.cachedGameObject);
		}
		player = null;
		phase = Phase.standby;
		// Resetting last lets the next run's first PlaySprite go through, since that first label
		// differs from Length.
		last = PlayLabel.Length;
	}
	
	// Update is called once per frame
	void LateUpdate() 
	{
		// Runs before the phase logic, so a countdown set by PlaySprite in this frame starts
		// counting on the next frame.
		if (0 <= waitChildFrame)
		{
			if (0 == waitChildFrame--)
			{
				if (child)
				{
					child.cachedGameObject.SetActive(false);
				}
			}
		}
		switch (phase)
		{
			default:
			case Phase.standby:
				break;
			case Phase.sync:
				if (syncExit)
				{
					SyncExit();
				}
				break;
			case Phase.start:
				// Waits for the one-shot start animation to finish. It then enters pull with pullT
				// −1, which selects the wait loop.
				if (isPlay())
				{
					break;
				}
				PlaySprite(PlayLabel.wait, true);
				phase = Phase.pull;
				pullT = -1;
				break;
			case Phase.pull:
				switch (input.Action)
				{
					case InputManager.TouchAction.None:
						// Releasing the touch decays the pull at cPullCancelTime per second, so a
						// full pull of 1 falls to −1 in 0.6 s.
						pullT = Mathf.Max(-1,pullT - (Time.deltaTime * cPullCancelTime));
						pullS = false;
						break;

					case InputManager.TouchAction.Touch:
						pullS = true;
						catchY = input.TouchPos.y;
						break;

					case InputManager.TouchAction.Hold:
					case InputManager.TouchAction.Move:
						if (pullS)
						{
							// A drag that began above y 1084 does not count and decays instead.
							if (cPullStartLimit < catchY)
							{
								pullT = Mathf.Max(-1,pullT - (Time.deltaTime * cPullCancelTime));
							}
							else
							{
								// For example, catchY 500 and touch y 650 give pullT 0.75.
								pullT = Mathf.Max(0, (input.TouchPos.y - catchY) * cPullMaxHeightInv);
							}
						}
						else
						{
							pullS = true;
							catchY = input.TouchPos.y;
						}
						break;

					case InputManager.TouchAction.End:
						// Firing needs a release at least 200 pixels above the start point. For
						// example, 500 → 700 fires, while 500 → 690 stays in pull.
						if (0 < catchY)
						{
							float release = input.TouchPos.y - catchY;
							if (cPullMaxHeight <= release)
							{
								SetSprite((int)spec < (int)GashaSpecType.E ? branchPrefab[0] : branchPrefab[1], false);
								switch (branch)
								{
									case BranchPattern.None:
										PlaySprite(PlayLabel.none, false);
										break;

									case BranchPattern.First:
										PlaySprite(PlayLabel._001, false);
										break;

									case BranchPattern.Second:
										PlaySprite(PlayLabel._002, false);
										break;

									// Secret first plays the _002 section. The branch phase adds
									// _003 after it finishes.
									case BranchPattern.Secret:
										PlaySprite(PlayLabel._002, false);
										break;
								}
								phase = Phase.branch;
							}
						}
						break;
				}
				// The pull amount chooses wait, shoot, or the loop scrubbed by lerp. This needs
				// the start sprite to have created its effect child.
				if (phase == Phase.pull){
					if (pullT < 0)
					{
						player.SetPlayType(SSTRPlayer.PlayType.Normal);
						player.playSpeed = 1.0f;
						PlaySprite(PlayLabel.wait, true);
					}
					else if (1 < pullT)
					{
						player.SetPlayType(SSTRPlayer.PlayType.Normal);
						player.playSpeed = 1.0f;
						PlaySprite(PlayLabel.shoot, true);
					}
					else
					{
						player.SetPlayType(SSTRPlayer.PlayType.Lerp);
						player.SetLerpT(pullT);
						PlaySprite(PlayLabel.loop, true);
						// For example, pullT 0.75 plays the effect child at speed 1.75.
						child.cachedSSTRPlayer.playSpeed = 1.0f + pullT;
					}
				}
				break;
			case Phase.branch:
				// A finished tap during branch sets skip, which forces the end phase after this
				// switch.
				if (input.isTouch_End())
				{
					skip = true;
				}
				if (isPlay())
				{
					break;
				}
				// Only Secret chains a second one-shot, _003, before the drop.
				if (branch == BranchPattern.Secret && last == PlayLabel._002)
				{
					PlaySprite(PlayLabel._003, false);
				}
				else
				{
					phase = Phase.drop;
					int drop = Mathf.Clamp(ed.dropResultDataList.Count, 1, dropPrefab.Length) - 1;
					SetSprite(dropPrefab[drop], false);
					PlaySprite(PlayLabel.Length, false);
					for (int i = ed.dropResultDataList.Count - 1; 0 <= i; i--)
					{
						ExternalData.DropResultData data = ed.dropResultDataList[i];
						int rare = data.unit.rare;
						// Result i's rarity texture goes to sprite texture slot cCharaTexOffset +
						// i.
						Texture2D tex = rareTextures[GetDropRarityIndex(rare)];
						sprite.SetTexture(cCharaTexOffset+i, tex);
					}
				}
				break;
			case Phase.drop:
				if (input.isTouch_End())
				{
					skip = true;
				}
				if (!isPlay())
				{
					phase = Phase.end;
				}
				break;
			case Phase.end:
				// Clears skip so a tap in branch or drop leads to end only once.
				skip = false;
				break;
		}
		if (skip)
		{
			phase = Phase.end;
		}
	}

	/// <summary>
	/// Groups rarities into texture indices: 0–2 give 0, 3 gives 1, 4 gives 2, and 5–10 give 3. Any
	/// other value, including negatives, gives 4.
	/// </summary>
	int GetDropRarityIndex(int rare)
	{
		switch (rare)
		{
			case 0:
			case 1:
			case 2:
				return 0;
			case 3:
				return 1;
			case 4:
				return 2;
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
				return 3;
			default:
				return 4;
		}
	}
}
