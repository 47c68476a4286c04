/*
 * Drives the effects shown after a mix. Each Play method sets the mode, starts the matching effect
 * and stores an end callback. Update polls the effect for the current mode each frame; once it
 * stops playing, Refresh stops it and sets the mode back to None, then the callback runs, once per
 * completion. Simple effects are UXEffect instances that lazily load their prefab from asset
 * bundles and reuse a single instance. Success and Evolve are handed to the sibling
 * MixSuccessUXManager and EvolveUXManager components. Coroutines requested while the object is
 * inactive are queued and started on the next Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SpriteStudioForUnity;
using Net;
using AssetBundleResource;
using UnityEngine;

// ミックスで使用するUX制御クラス
[RequireComponent(typeof(MixSuccessUXManager))]
[RequireComponent(typeof(EvolveUXManager))]
public class MixUXcontroller : MonoBehaviour {
    #region const
    public enum MixUXMode
    {
        Ability = 0,
        LuckUp,
        LevelUp,
        RankUp,
        FloorUp,
        Mission,
        Style,
        Success,
        Evolve,
        None = -1,
    }
    /// <summary>
    /// Added to the panel's startingRenderQueue to set the render queue of every UXEffect instance.
    /// </summary>
    private const int cSsyvaLixderOffset = 100;
    /// <summary>
    /// Local position of the level-up effect instance under this transform.
    /// </summary>
    private static readonly Vector3 cLevelUxOffset = new Vector3(105f, -362f, 0f);
    #endregion
    #region singleton
    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    #endregion

    Transform _cachedTransform = null;
    public Transform cachedTransform{
        get{
            if(_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }
    GameObject _cachedGameObject = null;
    public GameObject cachedGameObject{
        get{
            if(_cachedGameObject == null)
            {
                _cachedGameObject = gameObject;
            }
            return _cachedGameObject;
        }
    }

    #region variable
    bool startUp = false;
    MixUXMode mode = MixUXMode.None;
    /// <summary>
    /// Each UXEffect appends ".prefab" to its file name. The bool picks the language-specific
    /// loader over the common one, and the last argument is the layer given to SetLayer.
    /// </summary>
    UXEffect abilityEf = new UXEffect("ux_00002_abilityget", true, Vector3.zero, 12);
    UXEffect luckUpEf = new UXEffect("ux_00004_luck99", true, Vector3.zero, 12);
    UXEffect levelEf = new UXEffect("ux_00001_levelup", false, cLevelUxOffset, 12);
    UXEffect rankUpEf = new UXEffect("ux_00003_rankup", true, Vector3.zero, 12);
    UXEffect floorUpEf = new UXEffect("ux_00008_floor_rankup", true, Vector3.zero, 21);
    UXEffect missionEf = new UXEffect("submission_kan_1", false, Vector3.zero, 12);
    UXEffect styleEf = new UXEffect("ux_00011_playstyle", false, Vector3.zero, 12);
    MixSuccessUXManager successUXManager;
    EvolveUXManager evolveUXManager;

    /// <summary>
    /// 非アクティブ時に待機させたコルーチンの数
    /// </summary>
    int addStackCoroutine = 0;
    /// <summary>
    /// Holds routines from SafeStartCoroutine until Update can start them; addStackCoroutine counts
    /// how many are queued.
    /// </summary>
    System.Collections.Generic.List<IEnumerator> safeStackCoroutine = new List<IEnumerator>();

    UIPanel cachedPanel;
    Action endCallBack;
    #endregion

    void SafeStartCoroutine(IEnumerator routine)
    {
        // Unity cannot start a coroutine on an inactive object, so requests made while inactive
        // wait here for the first Update after activation.
        if (cachedGameObject.activeInHierarchy)
        {
            StartCoroutine(routine);
        }
        else
        {
            safeStackCoroutine.Add(routine);
            addStackCoroutine += 1;
        }
    }

    #region UnityFunction
    void Awake()
    {
        successUXManager = GetComponent<MixSuccessUXManager>();
        evolveUXManager = GetComponent<EvolveUXManager>();
    }

    void Start()
    {
        StartUp();
    }

    /// <summary>
    /// Idempotent, so callers may run it before Start. Play methods pass cachedPanel to UXEffect,
    /// and PlayEffect reads its startingRenderQueue, so this must have run before any effect plays.
    /// </summary>
    public void StartUp()
    {
        if(startUp)
        {
            return;
        }
        startUp = true;
        cachedPanel = UIPanel.Find(cachedTransform, true, cachedGameObject.layer);
    }

    /// <summary>
    /// Reparents this object and resets its local position, scale and rotation so effects appear at
    /// the parent's origin.
    /// </summary>
    public void SetParentIdentity(Transform parent)
    {
        cachedTransform.parent = parent;
        cachedTransform.localPosition = Vector3.zero;
        cachedTransform.localScale = Vector3.one;
        cachedTransform.localRotation = Quaternion.identity;
    }

	private void OnDestroy()
	{
        // Free destroys each instance and also releases the loaded prefab, unlike Stop in Reset,
        // which only hides it.
        abilityEf.Free();
        luckUpEf.Free();
        rankUpEf.Free();
        floorUpEf.Free();
        missionEf.Free();
        styleEf.Free();
        levelEf.Free();
        if (successUXManager != null)
        {
            successUXManager.End();
        }
        if (evolveUXManager != null)
        {
            evolveUXManager.End();
        }
        endCallBack = null;
	}

	#endregion

    // mix終了時にUXを終了させる
    public void Reset()
    {
        // Setting None first means Update stops checking for completion, so no end callback fires
        // for effects cut short here.
        mode = MixUXMode.None;
        abilityEf.Stop();
        luckUpEf.Stop();
        rankUpEf.Stop();
        floorUpEf.Stop();
        missionEf.Stop();
        styleEf.Stop();
        levelEf.Stop();
        if (successUXManager != null)
        {
            successUXManager.End();
        }
        if (evolveUXManager != null)
        {
            evolveUXManager.End();
        }
    }

    void Update()
    {
        if (addStackCoroutine != 0)
        {
            // A coroutine started here runs while the object is active, so any further
            // SafeStartCoroutine calls start directly rather than adding to the list being
            // cleared.
            for (int i = 0; i < addStackCoroutine; ++i)
            {
                StartCoroutine(safeStackCoroutine[i]);
            }
            safeStackCoroutine.Clear();
            addStackCoroutine = 0;
        }

        // end actually means "still playing": it is true for None and for any effect still
        // running, and only false triggers completion.
        bool end = true;
        switch(mode)
        {
        case MixUXMode.Ability :
            end = abilityEf.isPlay();
            break;
        case MixUXMode.LevelUp:
            end = levelEf.isPlay();
            break;
        case MixUXMode.LuckUp:
            end = luckUpEf.isPlay();
            break;
        case MixUXMode.RankUp:
            end = rankUpEf.isPlay();
            break;
        case MixUXMode.FloorUp:
            end = floorUpEf.isPlay();
            break;
        case MixUXMode.Mission:
            end = missionEf.isPlay();
            break;
        case MixUXMode.Style:
            end = styleEf.isPlay();
            break;
        case MixUXMode.Success:
            // The managers report finished rather than playing, so their result is negated. While
            // a card texture is still loading the manager has not reached Exit, so this stays
            // true.
            end = !successUXManager.isEnd();
            break;
        case MixUXMode.Evolve:
            end = !evolveUXManager.isEnd();
            break;
        }

        if (!end)
        {
            // Refresh runs before the callback and sets the mode to None, so the callback may
            // start another effect without it being cleared straight away.
            Refresh();
            if (null != endCallBack)
            {
                endCallBack();
            }
        }
    }

    private void Refresh()
    {
        // 追加エフェクトの削除
        switch (mode)
        {
        case MixUXMode.Ability:
            abilityEf.Stop();
            break;
        case MixUXMode.LevelUp:
            levelEf.Stop();
            break;
        case MixUXMode.LuckUp:
            luckUpEf.Stop();
            break;
        case MixUXMode.RankUp:
            rankUpEf.Stop();
            break;
        case MixUXMode.FloorUp:
            floorUpEf.Stop();
            break;
        case MixUXMode.Success:
            successUXManager.End();
            break;
        case MixUXMode.Evolve:
            evolveUXManager.End();
            break;
        }
        mode = MixUXMode.None;
    }

    // 各種ux再生
    public void PlayAbilityUX(Action _endCallback)
    {
        endCallBack = _endCallback;
        mode = MixUXMode.Ability;
        abilityEf.SetUp(cachedTransform, cachedPanel, this);
        // Empty start and end labels play the whole animation.
        abilityEf.Play(System.String.Empty, System.String.Empty);
    }

    // レベルUpUXを再生する
    public void PlayLevelUpUX(Action _endCallback)
    {
        mode = MixUXMode.LevelUp;
        levelEf.SetUp(cachedTransform, cachedPanel, this);
        levelEf.Play(System.String.Empty, System.String.Empty);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_RANK_UP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        endCallBack = _endCallback;
    }
    
    // LuckUpUXを再生する
    public void PlayLuckUpUX(Action _endCallback)
    {
        mode = MixUXMode.LuckUp;
        luckUpEf.SetUp(cachedTransform, cachedPanel, this);
        luckUpEf.Play(System.String.Empty, System.String.Empty);
        endCallBack = _endCallback;
    }
    
    // Rank UpUXを再生する
    public void PlayRankUpUX(Action _endCallback)
    {
        mode = MixUXMode.RankUp;
        rankUpEf.SetUp(cachedTransform, cachedPanel, this);
        rankUpEf.Play(System.String.Empty, System.String.Empty);
        endCallBack = _endCallback;
    }
    
    // FloorUpUXを再生する
    public void PlayFloorUpUX(Action _endCallback)
    {
        mode = MixUXMode.FloorUp;
        floorUpEf.SetUp(cachedTransform, cachedPanel, this);
        floorUpEf.Play(System.String.Empty, System.String.Empty);
        endCallBack = _endCallback;
    }

    // MissionUXを再生する
    public void PlayMissionUX(int index, bool clear, Action _endCallback)
    {
        mode = MixUXMode.Mission;
        missionEf.SetUp(cachedTransform, cachedPanel, this);
        // Missions start one frame in, through player.offsetFrame in PlayEffect.
        missionEf.offsetFrame = 1;
        switch (index)
        {
        default:
            // Labels by index: for example, index 1 with clear false plays from "01" to "02", and
            // with clear true from "02" to "02". Any index other than 1 or 2 uses the "01" labels.
            missionEf.Play(clear ? "01" : System.String.Empty, "01");
            break;
        case 1:
            missionEf.Play(clear ? "02" : "01", "02");
            break;
        case 2:
            missionEf.Play(clear ? "03" : "02", "03");
            break;
        }
        endCallBack = _endCallback;
    }

    // StyleUXを再生する
    public void PlayStyleUX(Action _endCallback)
    {
        mode = MixUXMode.Style;
        styleEf.SetUp(cachedTransform, cachedPanel, this);
        // In this file only the style effect sets loop, which makes PlayEffect pass 0 instead of 1
        // as the play count.
        styleEf.loop = true;
        styleEf.Play(System.String.Empty, System.String.Empty);
        endCallBack = _endCallback;
    }

    // 合成成功UXを再生する
    public void PlaySuccessUX(uint _growth_correction_type, Action _endCallback)
    {
        mode = MixUXMode.Success;
        CharaData selectData = ed.selectCharaData;
        // With a selected character, StartPlay and the callback wait until its card texture has
        // loaded, so SetCardTexture always finds the instance; without one, the animation plays
        // with no texture set.
        if (selectData != null)
        {
            Unit unit = ed.GetUnit(selectData.chara_id);
            SafeStartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(unit.cardImageId,
            (Texture2D textrue) =>
            {
                successUXManager.StartPlay(_growth_correction_type);
                successUXManager.SetCardTexture(textrue);
                endCallBack = _endCallback;
            }));
        }
        else
        {
            successUXManager.StartPlay(_growth_correction_type);
            endCallBack = _endCallback;
        }
    }
    // 進化用UXを再生する
    public void PlayEvolveUX(Action _endCallback)
    {
        mode = MixUXMode.Evolve;
        // Loads the before card first, then the after card inside its callback, and starts only
        // once both are loaded. Missing data for either side skips that texture.
        if (ed.beforeAwakeCharaData != null)
        {
            var baseUnit = ed.GetUnit(ed.beforeAwakeCharaData.chara_id);
            SafeStartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(baseUnit.cardImageId, (Texture2D baseTextrue) =>
                {
                    if (ed.selectCharaData != null)
                    {
                        Unit nextUnit = ed.GetUnit(ed.selectCharaData.chara_id);
                        SafeStartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(nextUnit.cardImageId, (Texture2D nextTextrue) =>
                            {
                                evolveUXManager.StartPlay();
                                evolveUXManager.SetBeforeCardTexture(baseTextrue);
                                evolveUXManager.SetAfterCardTexture(nextTextrue);
                                endCallBack = _endCallback;
                            }));
                    }
                    else
                    {
                        evolveUXManager.StartPlay();
                        evolveUXManager.SetBeforeCardTexture(baseTextrue);
                        endCallBack = _endCallback;
                    }
                }));
        }
        else
        {
            evolveUXManager.StartPlay();
            endCallBack = _endCallback;
        }
    }


    /// <summary>
    /// Scales relative to a 1024 pixel texture: a 512 by 1024 texture gives (0.5, 1). A null
    /// texture gives (1, 1).
    /// </summary>
    public static Vector2 GetCardTextureScale(Texture2D sample)
    {
        if (sample == null)
        {
            return Vector2.one;
        }
        Vector2 ret; ret.x = sample.width / 1024f; ret.y = sample.height / 1024f;
        return ret;
    }

    /// <summary>
    /// UXエフェクトの制御クラス
    /// </summary>
    private class UXEffect
    {
        /// <summary>
        /// prefab is the loaded asset, kept for reuse. effect is the single on-screen instance, and
        /// player is its SSTRPlayer.
        /// </summary>
        SSController prefab = null;
        SSController effect = null;
        SSTRPlayer player = null;

        string file;
        Vector3 offset = Vector3.zero;

        bool load;
        bool language;

        MixUXcontroller owner;

        UIPanel panel;
        private Transform parent;
        private string start;
        private string end;
        private int layer;

        public int offsetFrame = 0;
        public bool loop = false;

        public UXEffect(string file, bool language, Vector3 offset, int layer = 12)
        {
            this.file = file + ".prefab";
            this.language = language;
            this.offset = offset;
            this.layer = layer;
        }

        private void PlayController()
        {
            // Cached prefab: play now.
            if (prefab)
            {
                PlayEffect();
                return;
            }
            // If a load is already pending, a second Play only updates the labels, and the pending
            // load plays with those when it completes.
            if (prefab || load)
            {
                return;
            }
            load = true;

            if (language)
            {
                owner.SafeStartCoroutine(SingleObject<ABRManager>.instance.LoadLanguageUXSpriteCoroutine(
                    file,
                    "UX",
                    (SSController controller) =>
                    {
                        this.ReceiveController(controller);
                    }));
            }
            else
            {
                owner.SafeStartCoroutine(SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine(
                    file,
                    "UX",
                    (SSController controller) =>
                    {
                        this.ReceiveController(controller);
                    }));
            }
        }

        private void ReceiveController(SSController controller)
        {
            // On failure, load is cleared so isPlay returns false and the owner's Update treats
            // the effect as finished.
            if (controller == null)
            {
                load = false;
                return;
            }

            prefab = controller;
            PlayEffect();
            load = false;
            
        }


        private void PlayEffect()
        {
            // The instance is created once and reused; Stop only hides it, so later plays
            // reactivate it here.
            if (!effect)
            {
                effect = (SSController)SSController.Instantiate(prefab);
                effect.cachedTransform.parent = parent;
                effect.cachedTransform.localPosition = offset;
                effect.cachedTransform.localScale = Vector3.one;
                effect.SetLayer(layer);
                // Reads panel, so SetUp must have been given a non-null panel before Play.
                effect.SetRenderQueue(panel.startingRenderQueue + MixUXcontroller.cSsyvaLixderOffset);
                player = effect.cachedSSTRPlayer;
            }
            effect.cachedGameObject.SetActive(true);
            player.startLabel = start;
            player.endLabel = end;
            player.offsetFrame = offsetFrame;

            player.Play(null, loop ? 0 : 1, false);
        }

        public void SetUp(Transform parent, UIPanel panel, MixUXcontroller owner)
        {
            this.parent = parent;
            this.panel = panel;
            this.owner = owner;
        }
        public void Play(string start, string end)
        {
            this.start = start;
            this.end = end;
            PlayController();
        }

        public void Stop()
        {
            // No-op if the effect has never been instantiated.
            if (!player)
                return;
            player.Stop();
            effect.cachedGameObject.SetActive(false);
        }

        public bool isPlay()
        {
            // Counts a pending load as playing so the owner does not report completion before the
            // effect has even appeared.
            return load || (player && !player.stop);
        }

        public void Destroy()
        {
            if(effect)
            {
                GameObject.Destroy(effect.cachedGameObject);
            }
            effect = null;
            player = null;
        }

        /// <summary>
        /// Releases both the instance and the loaded prefab, so the next Play would load the prefab
        /// again.
        /// </summary>
        public void Free()
        {
            Destroy();
            if(prefab)
            {
                prefab.Free();
            }
            prefab = null;
        }
    }
}
