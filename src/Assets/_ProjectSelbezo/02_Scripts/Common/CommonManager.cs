/*
 * Manages the shared UI layer that sits behind and above every scene: the full-screen background
 * image, the blur on it, fades, camera masking, the header, the webview pages and a large set of
 * stock dialogs. Scene code calls in through the CommonManager singleton, and nearly every call is
 * passed on to one of the pages held by pageManager. Those pages are shown by naming a
 * TransitMode. Background changes run through SetBackgroundTexture, which frees the previous
 * material, picks a texture for the target scene, and then crops it with TrimmingUniversal. Dialog
 * helpers turn an enum value into localized title, body and button text looked up through
 * ExternalData. Start must have run before the blur can be switched on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;
using System;

/// <summary>
/// Singleton scene manager. Other code reaches it through
/// SingleObject&lt;CommonManager&gt;.instance or CommonManager.isInstance, and it can be spawned
/// from its prefab with Create.
/// </summary>
public class CommonManager : SingleObject<CommonManager>
{
    /// <summary> 仮背景テクスチャーのクラス </summary>
    [Serializable]
    public class BackgroundTextures
    {
        /// <summary> タイトル背景テクスチャー </summary>
        public Texture2D backgroundTitle;

        /// <summary> ダウンロード背景テクスチャー </summary>
        public Texture2D backgroundDownLoad;

        /// <summary> 通常背景テクスチャー </summary>
        public Texture2D backgroundCommon;

        /// <summary> ミッション背景テクスチャー </summary>
        public Texture2D backgroundMission;

        /// <summary> 忍者詳細背景テクスチャー </summary>
        public Texture2D backgroundUnitDetail;

        /// <summary> アリーナ背景テクスチャー </summary>
        public Texture2D backgroundArena;

        /// <summary> ショップ背景テクスチャー </summary>
        public Texture2D backgroundShop;

        /// <summary> バトルリザルト背景テクスチャー </summary>
        public Texture2D backgroundBattleResult;

        /// <summary> 白背景テクスチャー </summary>
        public Texture2D backgroundWhite;
    }

    // タイトル背景分岐
    public BackgroundTextures backgroundTextures;

    /// <summary>
    /// Blur image effect placed on lastCamera's GameObject. Start adds it only when lastCamera is
    /// set and no blur has been assigned yet. It stays disabled until SetBackgroundBlur(true) is
    /// called.
    /// </summary>
    [HideInInspector] public UnityStandardAssets.ImageEffects.Blur backgroundBlur;

    /// <summary>
    /// Full-screen widget whose texture, material, size and tint SetBackgroundTexture rewrites on
    /// every scene change. SetEnableBackground skips all of its work when this is unset, but
    /// SetBackgroundTexture itself reads it without a null check.
    /// </summary>
    [HideInInspector] public UITexture background;
    /// <summary>
    /// Helper for the decorative objects drawn over the background. Each scene branch either calls
    /// DisableBgObjectSetting or passes four flags to SetBgObjectSetting.
    /// </summary>
    [HideInInspector] public CommonBgObject commonBgObject;

    /// <summary>
    /// Owner of every common page: dialogs, webviews, header and connecting screen. Almost every
    /// public method here forwards to one of its pages or calls NextPage or TransitPage with a
    /// TransitMode. Most callers assume it is assigned; only isOpenCommonDialogOpen checks it for
    /// null.
    /// </summary>
    [HideInInspector] public CommonPageManager pageManager;
    [HideInInspector] public UIManager uiManager;
    [HideInInspector] public StoryManager storyPlayer;
    [HideInInspector] public Transform storyPlayerEvent;

    /// <summary>
    /// MaskEvent switches these three cameras on and off, and Start attaches the blur to
    /// lastCamera.
    /// </summary>
    [HideInInspector] public UICamera lastCamera;
    [HideInInspector] public UICamera commonCamera;
    [HideInInspector] public UICamera systemCamera;
	/// <summary>
	/// Target of SceneFadeIn and SceneFadeOut. When it is null, both become silent no-ops and the
	/// fade callbacks never run.
	/// </summary>
	[HideInInspector] public SystemFade systemFade;
	[HideInInspector] public SystemDialog systemDialog;
	/// <summary>
	/// Source of the virtual screen size, cast to uint and passed to every webview page so the page
	/// is laid out for that resolution.
	/// </summary>
	[HideInInspector] public VirtualResolution resolution;

	[HideInInspector] public GameObject LastLayer;
	[HideInInspector] public GameObject CommonLayer;
	[HideInInspector] public GameObject StoryLayer;
    [HideInInspector] public GameObject SystemLayer;

    [HideInInspector] public Transform commonLayerContens;
    [HideInInspector] public GameObject sceneLabelContentsPrefab;

    [HideInInspector] public Transform systemDialogRoot;

	/// <summary>
	/// Tips panel filled in by SetCommonTips from the transition target held in ExternalData.
	/// </summary>
	[HideInInspector] public CommonTips commonTips;

	/// <summary>
	/// Reads ExternalData.transitParam.to, casts it to TransitMode and hands it to the tips panel
	/// with true as the second argument. transitParam must therefore be filled in before this is
	/// called.
	/// </summary>
	public void SetCommonTips()
	{
		commonTips.SetTipsValue((TransitMode)ed.transitParam.to, true);
	}

	/// <summary>
	/// Design resolution, 750 by 1334 pixels. Every textured background branch sizes the widget to
	/// this. The two gacha scenes add 500 to each side, giving 1250 by 1834, and TrimmingUniversal
	/// crops the texture to the resulting widget size.
	/// </summary>
	int baseScreenWidth = 750;
    int baseScreenHeight = 1334;

    /// <summary>
    /// Shortcut to the ExternalData singleton, fetched again on each access. It supplies localized
    /// strings, player id, sound volume and transition parameters to the rest of the class.
    /// </summary>
    public ExternalData ed
    {
        get
        {
            return SingleObject<ExternalData>.instance;
        }
    }

    protected void Awake()
    {
    }

    /// <summary>
    /// Runs as a coroutine but ends at once with yield break, so all of its setup finishes in the
    /// first frame. It creates the blur effect when needed and starts with the background overlay
    /// objects turned off.
    /// </summary>
    IEnumerator Start()
    {
        // The comparison uses UnityEngine.Object's implicit bool conversion, so it is true both
        // for null and for a destroyed component. A blur is only created when none exists and
        // there is a camera to attach it to.
        if (lastCamera != null && backgroundBlur == false)
        {
            // Shader.Find looks the blur shader up by name at runtime. The iteration count and
            // spread set the strength of the blur. The component starts disabled so scenes show a
            // sharp background until they ask for blur.
            backgroundBlur = lastCamera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.Blur>();
            backgroundBlur.blurShader = Shader.Find("Hidden/BlurEffectConeTap");
            backgroundBlur.iterations = 4;
            backgroundBlur.blurSpread = 0.6f;
            backgroundBlur.enabled = false;
        }

        // Called after the blur setup so the overlay objects start hidden whether or not a blur
        // was created.
        commonBgObject.DisableBgObjectSetting();

        yield break;
    }

	// 背景の仮置き
	public void SetBackgroundTexture(SceneList _scene, TransitMode _mode)
	{
        // The old texture is cleared first. When a branch loads its texture through the asset
        // bundle coroutine, the widget therefore stays empty until the callback runs, rather than
        // showing the previous scene's image.
        if (background.mainTexture != null)
        {
            background.mainTexture = null;
        }

        // Each branch builds a fresh material with ResourceManager.CreateMaterial, so the previous
        // one is destroyed here before being replaced. Without this, every scene change would
        // leave another material alive.
        if (background.material != null)
        {
            DestroyImmediate(background.material);
            background.material = null;
        }

        // Chooses texture, size, tint and overlay flags from the target scene. Some cases also
        // depend on the transition mode, and scenes not listed fall to the default branch. Where
        // an inspector texture field is allowed to be null, the branch loads the image through the
        // asset bundle manager instead. The callback then applies the same settings once the
        // texture arrives.
        switch (_scene)
        {
            // Title scene. The inspector texture is used when assigned; otherwise the image is
            // fetched with LoadCommonTextureCoroutine under id 2000. In both cases the overlay
            // objects are turned off.
            case SceneList.SceneTitle:
                if (backgroundTextures.backgroundTitle == null)
                {
                    // The coroutine runs on this MonoBehaviour, so it stops if this object is
                    // disabled or destroyed. The lambda applies the texture, a new material, the
                    // base size, a white tint and the overlay state only when the loader invokes
                    // it.
                    StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine(2000,  (Texture2D texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;

                        commonBgObject.DisableBgObjectSetting();
                    }));

                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundTitle;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundTitle);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;

                    commonBgObject.DisableBgObjectSetting();
                }
                break;

            // The notes scene has no inspector texture field, so its background is always loaded
            // from the asset bundle, with id 100.
            case SceneList.SceneNotes:
                StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine(100, (Texture2D texture) =>
                {
                    background.mainTexture = texture;
                    background.material = ResourceManager.CreateMaterial(texture);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;

                    commonBgObject.DisableBgObjectSetting();
                }));
                break;

            // Downloader and home both take their texture straight from the inspector fields
            // without a null fallback. They differ only in the flags passed to SetBgObjectSetting.
            case SceneList.SceneDownLoader:
                background.mainTexture = backgroundTextures.backgroundDownLoad;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundDownLoad);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;

                // SetBgObjectSetting takes four flags whose meaning is defined by CommonBgObject.
                // Each scene branch passes its own combination, so changing one scene's overlays
                // means editing only that branch.
                commonBgObject.SetBgObjectSetting(false, true, false, false);
                break;

            case SceneList.SceneHome:
                background.mainTexture = backgroundTextures.backgroundCommon;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;

                commonBgObject.SetBgObjectSetting(false, true, true, true);
                break;

            // The mission scene uses its own texture and is the only branch here that passes true
            // as the first overlay flag.
            case SceneList.SceneMission:
                background.mainTexture = backgroundTextures.backgroundMission;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundMission);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;

                commonBgObject.SetBgObjectSetting(true, true, false, true);
                break;

            // The unit scene shows the arena background only for the three PvP selection modes.
            // Every other mode uses the common background. Both paths end with the same overlay
            // flags.
            case SceneList.SceneUnit:
                if (_mode == TransitMode.Unit_PvPAddMulti || _mode == TransitMode.Unit_PvPNoSelectOne || _mode == TransitMode.Unit_PvPSelectOne)
                {
                    if (backgroundTextures.backgroundArena == null)
                    {
                        // Uses the same asset id, 1000, as the arena scene below, so the unit
                        // screen in a PvP mode and the arena show the same image when the
                        // inspector field is empty.
                        StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine(1000, (Texture2D texture) =>
                        {
                            background.mainTexture = texture;
                            background.material = ResourceManager.CreateMaterial(texture);
                            background.width = baseScreenWidth;
                            background.height = baseScreenHeight;
                            background.color = Color.white;

                            commonBgObject.SetBgObjectSetting(false, true, false, true);
                        }));
                    }
                    else
                    {
                        background.mainTexture = backgroundTextures.backgroundArena;
                        background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundArena);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;

                        commonBgObject.SetBgObjectSetting(false, true, false, true);
                    }
                }
                else
                {
                    // This is the non-PvP unit screen, which shares the home background texture
                    // but uses different overlay flags from home.
                    background.mainTexture = backgroundTextures.backgroundCommon;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;

                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                }
                break;

            // Gacha result and unit detail share one branch and one texture, loaded with id 1001
            // when the field is empty. The asynchronous path passes overlay flags to
            // SetBgObjectSetting, while the inspector path turns the overlays off instead.
            case SceneList.SceneGachaResult:
            case SceneList.SceneUnitDetail:
                if (backgroundTextures.backgroundUnitDetail == null)
                {
                    StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine(1001, (Texture2D texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;

                        commonBgObject.SetBgObjectSetting(false, true, false, true);
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundUnitDetail;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundUnitDetail);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;

                    // This inspector-texture path turns overlays off, while the load callback
                    // above enables them.
                    commonBgObject.DisableBgObjectSetting();
                }
                break;

            // Arena scene. The inspector texture is used when assigned; otherwise the image is
            // loaded with id 1000, the same id as the PvP unit modes. Both paths apply identical
            // overlay flags.
            case SceneList.SceneArena:
                if (backgroundTextures.backgroundArena == null)
                {
                    StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine(1000, (Texture2D texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;

                        commonBgObject.SetBgObjectSetting(false, true, false, true);
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundArena;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundArena);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;

                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                }
                break;

            // Both battle scenes clear the texture and material and hide the overlays. The
            // material was already destroyed above, so nothing is left to free. TrimmingUniversal
            // then returns early because no texture is set.
            case SceneList.SceneBattle:
            case SceneList.SceneBattleLoader:
                background.mainTexture = null;
                background.material = null;

                commonBgObject.DisableBgObjectSetting();
                break;

            // Battle result. This is the only branch whose asynchronous callback passes false as
            // the second overlay flag; its inspector-texture path passes true. The load uses id
            // 1002.
            case SceneList.SceneBattleResult:
                if (backgroundTextures.backgroundBattleResult == null)
                {
                    StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadCommonTextureCoroutine(1002, (Texture2D texture) =>
                    {
                        background.mainTexture = texture;
                        background.material = ResourceManager.CreateMaterial(texture);
                        background.width = baseScreenWidth;
                        background.height = baseScreenHeight;
                        background.color = Color.white;

                        commonBgObject.SetBgObjectSetting(false, false, false, true);
                    }));
                }
                else
                {
                    background.mainTexture = backgroundTextures.backgroundBattleResult;
                    background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundBattleResult);
                    background.width = baseScreenWidth;
                    background.height = baseScreenHeight;
                    background.color = Color.white;

                    commonBgObject.SetBgObjectSetting(false, true, false, true);
                }
                break;

            // Gacha uses the white texture on a widget enlarged by 500 pixels on each side and
            // tinted black. The black tint multiplies the white texture, and the extra size lets
            // the widget cover more than the 750 by 1334 design area.
            case SceneList.SceneGacha:
                background.mainTexture = backgroundTextures.backgroundWhite;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundWhite);
                // Worked size: 750 + 500 = 1250 wide and 1334 + 500 = 1834 high. TrimmingUniversal
                // compares the texture against these enlarged values, not the base ones.
                background.width = baseScreenWidth + 500;
                background.height = baseScreenHeight + 500;
                background.color = Color.black;

                commonBgObject.SetBgObjectSetting(false, true, false, true);
                break;

            // The gacha view is set up the same way as gacha, with the same oversize black-tinted
            // white widget, but it turns the overlays off instead of passing flags.
            case SceneList.SceneGashaView:
                background.mainTexture = backgroundTextures.backgroundWhite;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundWhite);
                background.width = baseScreenWidth + 500;
                background.height = baseScreenHeight + 500;
                background.color = Color.black;

                commonBgObject.DisableBgObjectSetting();
                break;

            // The shop uses its own inspector texture directly, with no asset bundle fallback, at
            // the base size.
            case SceneList.SceneShop:
                background.mainTexture = backgroundTextures.backgroundShop;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundShop);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;

				commonBgObject.SetBgObjectSetting(false, true, false, true);
                break;

            // Boot and story player both show the common texture with overlays off. Apart from the
            // overlay call, they match the default branch.
            case SceneList.SceneBoot:
                background.mainTexture = backgroundTextures.backgroundCommon;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.DisableBgObjectSetting();
                break;

            case SceneList.SceneStoryPlayer:
                background.mainTexture = backgroundTextures.backgroundCommon;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.DisableBgObjectSetting();
                break;

            // Any scene not named above gets the common texture at the base size with the same
            // overlay flags as the downloader.
            default:
                background.mainTexture = backgroundTextures.backgroundCommon;
                background.material = ResourceManager.CreateMaterial(backgroundTextures.backgroundCommon);
                background.width = baseScreenWidth;
                background.height = baseScreenHeight;
                background.color = Color.white;
                commonBgObject.SetBgObjectSetting(false, true, false, false);
                break;
        }


        // Runs right after the switch. For the branches that load their texture asynchronously,
        // mainTexture is still null at this point because it was cleared at the top, so the crop
        // returns early. The load callbacks do not call it themselves.
        TrimmingUniversal();
    }

    // トリミングを行う汎用関数
	void TrimmingUniversal()
	{
		// With no texture there is nothing to crop. The method returns before touching uvRect, so
		// the rectangle from the previous call is kept.
		if (background.mainTexture == null)
		{
			return;
		}

		// The rectangle is reset to the full texture before the crop amounts are worked out. The
		// final assignment below replaces it in every path that gets this far.
		background.uvRect = new Rect(0, 0, 1, 1);

        // Fractions of the texture to cut from each side. They stay 0 on an axis where the texture
        // is not larger than the widget, so smaller textures are stretched rather than cropped.
        float trimW = 0;
        float trimH = 0;

        // Half of the excess pixels, as a fraction of the texture width. Example: a 1000 pixel
        // wide texture on a 750 pixel widget gives (1000 - 750) / 2 / 1000 = 0.125 cut from the
        // left and from the right.
        if (background.mainTexture.width > background.width)
            trimW = (background.mainTexture.width - background.width) / 2f / background.mainTexture.width;

        // Same formula for height. Example: a 1500 pixel tall texture on a 1334 pixel widget gives
        // (1500 - 1334) / 2 / 1500, about 0.0553, cut from the top and from the bottom.
        if (background.mainTexture.height > background.height)
            trimH = (background.mainTexture.height - background.height) / 2f / background.mainTexture.height;

        // A centred crop. With the examples above the rectangle is (0.125, 0.0553, 0.75, 0.8893),
        // so the visible part of the texture measures exactly 750 by 1334 texels and maps one
        // texel to one widget pixel.
        background.uvRect = new Rect(trimW, trimH, 1 - (trimW * 2), 1 - (trimH * 2));
    }

    void Update()
    {
    }

    /// <summary>
    /// Forwards to the common data page, which turns the transition mask's collider on or off.
    /// </summary>
    public void SetTransitMaskCollider(bool _enabled)
    {
        pageManager.dataPageCommon.SetTransitMaskCollider(_enabled);
    }

    /// <summary>
    /// A no-op until Start has created or received a blur component. The check uses Unity's null
    /// test, so a destroyed blur is skipped as well.
    /// </summary>
    public void SetBackgroundBlur(bool _isEnable)
    {
        if (backgroundBlur)
            backgroundBlur.enabled = _isEnable;
    }

    /// <summary>
    /// Shows or hides the background object, then always rebuilds the texture for the scene named
    /// in the transition parameters, even when hiding. Does nothing if the background widget is
    /// unset.
    /// </summary>
    public void SetEnableBackground(bool _isEnable, TransitParam _transitParam)
    {
        if (background)
        {
            // SetActive is only called when the state actually changes, so repeated calls with the
            // same flag do not toggle the object.
            if (background.gameObject.activeSelf != _isEnable)
            {
                background.gameObject.SetActive(_isEnable);
            }

            // The scene is stored as a string and parsed with Enum.Parse. A string that is not an
            // exact SceneList name throws ArgumentException. The target mode is cast straight to
            // TransitMode.
            SetBackgroundTexture((SceneList)Enum.Parse(typeof(SceneList), _transitParam.scene), (TransitMode)_transitParam.to);
        }
    }

	/// <summary>
	/// Starts the system fade's In transition. The optional callback is handed to it unchanged and
	/// is not called at all when no SystemFade is assigned.
	/// </summary>
	public void SceneFadeIn(System.Action _enableCallBack = null)
	{
		if (systemFade != null)
		{
			systemFade.In(_enableCallBack);
		}
	}

	/// <summary>
	/// Starts the Out transition, with the same null rule as SceneFadeIn: with no SystemFade, the
	/// callback is dropped.
	/// </summary>
	public void SceneFadeOut(System.Action _disableCallBack = null)
	{
		if (systemFade != null)
		{
			systemFade.Out(_disableCallBack);
		}
	}

    /// <summary>
    /// Camera masking mode for MaskEvent. Fade leaves only the system camera rendering; None turns
    /// all three cameras on.
    /// </summary>
    public enum eMask
    {
        Fade,
        None,
    }

    /// <summary>
    /// Opens the page-in page when enabling and the page-out page when disabling. Both are opened
    /// through Open, not through a TransitMode change.
    /// </summary>
    public void CommonEnabled(bool _enable)
    {
        if (_enable)
        {
            pageManager.pageIn.Open();
        }
        else
        {
            pageManager.pageOut.Open();
        }
    }

    /// <summary>
    /// Defaults to None, so a call with no argument re-enables every camera. Any camera field left
    /// unassigned throws here, because neither case checks for null.
    /// </summary>
    public void MaskEvent(eMask _mask = eMask.None)
    {
        switch (_mask)
        {
            // During a fade only the system camera draws, which keeps the fade and any system
            // dialogs visible while the scene and common layers are hidden.
            case eMask.Fade:
                lastCamera.enabled = false;
                commonCamera.enabled = false;
                systemCamera.enabled = true;
                break;

            // The system camera is on in both cases; only the last and common cameras follow the
            // mask.
            case eMask.None:
                lastCamera.enabled = true;
                commonCamera.enabled = true;
                systemCamera.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Builds the manager from its prefab in Resources. The caller receives the component and must
    /// keep or parent it as needed; the singleton base class is what exposes it globally.
    /// </summary>
    public static CommonManager Create()
    {
        // The loaded prefab object is instantiated and cast to GameObject before the CommonManager
        // component is taken from it.
        var common = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Manager/CommonManager"))).GetComponent<CommonManager>();
        // Unity appends "(Clone)" to instantiated objects, so the name is set explicitly to keep a
        // stable object name.
        common.name = "CommonManager";
        var transform = common.gameObject.transform;
        // The transform is reset to unit scale at the local origin so the instance starts from a
        // known placement.
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        return common;
    }

    /// <summary>
    /// The progress callback must be set before NextPage so the connecting page already has it when
    /// it becomes active. Passing null clears any callback left from an earlier call.
    /// </summary>
    public void ConnectOpen(Func<CommonPageManager.CommonPageConnecting.ProgressResult> callback = null)
    {
        // Stores the callback on the connecting page. That page calls it and reads the
        // ProgressResult it returns.
        pageManager.pageConnecting.SetProgressCallback(callback);
        pageManager.NextPage(TransitMode.Common_Connecting);
    }

    /// <summary>
    /// Ends the connecting screen by moving the page manager back to the normal common state, the
    /// same transition AgreementClose uses.
    /// </summary>
    public void ConnectClose()
    {
        pageManager.NextPage(TransitMode.Common_In);
    }

    /// <summary>
    /// The retry callback goes with the transition to the network error page, which decides when to
    /// call it.
    /// </summary>
    public void OpenNetwokError(Action _retryCallBack)
    {
        pageManager.NextPage(TransitMode.Common_NetworkError, _retryCallBack);
    }

    /// <summary>
    /// Asks the header on the common data page to refresh the player info it shows.
    /// </summary>
    public void HeaderInfoUpdate()
    {
        pageManager.dataPageCommon.header.UpdateInfo();
    }

    /// <summary>
    /// The amount is negated before it reaches the animation, so spending 10 stamina animates a
    /// change of -10. The callback goes to StartStaminaAnime unchanged.
    /// </summary>
    public void HeaderStaminaInfoUpdate(int _useStamina, Action _callback)
    {
        pageManager.dataPageCommon.header.staminaInfo.StartStaminaAnime(-_useStamina, _callback);
    }

    /// <summary>
    /// True when the page manager's current transition mode is one of the dialog or window modes
    /// listed. It is false when pageManager is missing, when no CommonManager instance exists, or
    /// for any other mode.
    /// </summary>
    public bool isOpenCommonDialogOpen
    {
        get
		{
            // Checked before the singleton test and before the switch, which reads
            // pageManager.transitMode and would throw on a null manager.
            if (pageManager == null)
			{
				return false;
			}

            if (!isInstance)
            {
                return false;
            }

            // Only the current mode is inspected. A dialog layered under another page whose mode
            // is not in this list reports false.
            switch (this.pageManager.transitMode)
            {
                case TransitMode.Common_CustumDialogWindow:
                case TransitMode.Common_DialogWindow:
                case TransitMode.Common_FriendDialogWindow:
                case TransitMode.Common_ConfirmDialogWindow:
                case TransitMode.Common_RoomSettingWindow:
                case TransitMode.Common_RoomIDInputWindow:
                case TransitMode.Common_RoomPasswordInputWindow:
                case TransitMode.Common_MixRareConfirm:
                case TransitMode.Common_MixFavoriteConfirm:
                case TransitMode.Common_CharaListConfirm:
                case TransitMode.Common_Agreement:
                case TransitMode.Common_PaymentItem:
                case TransitMode.Common_OtherMenu_Setting:
                case TransitMode.Common_CharaListFullDialogWindow:
                case TransitMode.Common_FrameWindow:
                case TransitMode.Common_ConfirmFrameWindow:
                case TransitMode.Common_GenericDialog:
                    return true;

                default:
                    return false;
            }
		}
    }

    /// <summary>
    /// Covers both the normal webview mode and the gacha webview mode. Unlike
    /// isOpenCommonDialogOpen, it reads pageManager without a null check, so pageManager must be
    /// assigned first.
    /// </summary>
    public bool isOpenWebview
    {
        get
        {
            if (pageManager.transitMode == TransitMode.Common_Webview || pageManager.transitMode == TransitMode.Common_GashaWebview)
                return true;

            else
                return false;
        }
    }

    /// <summary>
    /// Highlights the buttons with the (false, true) pair, then opens the news page for the current
    /// player at the virtual resolution. The final argument 1 selects the info tab, while
    /// OpenNewsEventWebview passes 2.
    /// </summary>
    public void OpenNewsInfoWebview()
    {
        pageManager.pageWebview.SetButtonSprite(false, true);
        // The path is relative; the webview page builds the full request from it, the player id
        // and the width and height cast to uint.
        pageManager.pageWebview.Open("webview/news", ed.getPlayerId, (uint)resolution.virtualWidth, (uint)resolution.virtualHeight, 1);
    }

    /// <summary>
    /// Same as OpenNewsInfoWebview but with the button pair reversed to (true, false) and tab
    /// argument 2.
    /// </summary>
    public void OpenNewsEventWebview()
    {
        pageManager.pageWebview.SetButtonSprite(true, false);
        pageManager.pageWebview.Open("webview/news", ed.getPlayerId, (uint)resolution.virtualWidth, (uint)resolution.virtualHeight, 2);
    }

    /// <summary>
    /// The gacha webview helpers use the separate gacha webview page, so isOpenWebview reports true
    /// through the gacha webview mode. Each one passes its own relative path plus the player id and
    /// virtual size. This one adds the friend gacha id.
    /// </summary>
    public void OpenFriendGashaDetailWebview(uint _gasha_friend_id)
    {
        pageManager.pageGashaWebview.OpenFriendGashaDetail("webview/gashafriend/detail", ed.getPlayerId, (uint)resolution.virtualWidth, (uint)resolution.virtualHeight, _gasha_friend_id);
    }

    /// <summary>
    /// Passes the rare gacha id with its own detail path to the gacha webview page.
    /// </summary>
    public void OpenRareGashaDetailWebview(uint _gasha_rare_id)
    {
        pageManager.pageGashaWebview.OpenRareGashaDetail("webview/gasharare/detail", ed.getPlayerId, (uint)resolution.virtualWidth, (uint)resolution.virtualHeight, _gasha_rare_id);
    }

    /// <summary>
    /// Opens the purchase log path on the gacha webview page. It takes no extra id, only the player
    /// and screen size.
    /// </summary>
    public void OpenUseJewelHistoryWebview()
    {
        pageManager.pageGashaWebview.OpenUseJewelHistory("webview/productlog", ed.getPlayerId, (uint)resolution.virtualWidth, (uint)resolution.virtualHeight);
    }

    /// <summary>
    /// Plays the select sound at the stored SE volume, opens the info tab, then sets the buttons to
    /// (true, false). This overrides the (false, true) pair that OpenNewsInfoWebview set, so after
    /// a click the button pair ends as (true, false).
    /// </summary>
    public void OnClickNewsButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
        OpenNewsInfoWebview();
        // This second SetButtonSprite call runs after the page open, so its values are the ones
        // left in place.
        pageManager.pageWebview.SetButtonSprite(true, false);
    }

    /// <summary>
    /// Mirror of OnClickNewsButton. It opens the event tab and then overrides the button pair with
    /// (false, true).
    /// </summary>
    public void OnClickEventNewsButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
        OpenNewsEventWebview();
        pageManager.pageWebview.SetButtonSprite(false, true);
    }

    /// <summary>
    /// Plays the cancel sound and asks the scene manager to load a scene with no parameters. Which
    /// scene that is depends on the scene manager's own state.
    /// </summary>
    public void OnClickBackWebView()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
        // No TransitParam is passed here, unlike WebviewSceneToClientScene.
        SingleObject<SceneManager>.instance.LoadScene();
    }

    /// <summary>
    /// Closes only the normal webview page; the gacha webview page is not touched here.
    /// </summary>
    public void CloseWebview()
    {
        pageManager.pageWebview.Close();
    }

    /// <summary>
    /// Button handler that plays the cancel sound before closing, so the sound starts even if
    /// closing the page triggers further transitions.
    /// </summary>
    public void OnClickWebviewClose()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
        CloseWebview();
    }

    /// <summary>
    /// Closes the webview first and then loads the requested client scene, so the webview page is
    /// closed before the scene change starts.
    /// </summary>
    public void WebviewSceneToClientScene(TransitParam _param)
    {
        CloseWebview();
        SingleObject<SceneManager>.instance.LoadScene(_param);
    }

    /// <summary>
    /// Forwards everything to the friend dialog page. Each callback receives an Action, which the
    /// friend dialog page supplies for closing. The last flag defaults to false and is passed
    /// through unchanged.
    /// </summary>
    public void OpenCommonFriendDialog(Net.FriendData _friendData, string _title, string _body, string _yesButton, string _noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false)
    {
        pageManager.pageFriendDialogWindow.Open(_friendData, _title, _body, _yesButton, _noButton, _yesCallback, _noCallback, _isCloseNowPage);
    }

    /// <summary>
    /// Closes the friend dialog page directly instead of changing the transition mode.
    /// </summary>
    public void CloseCommonFriendDialog()
    {
        pageManager.pageFriendDialogWindow.Close();
    }

    /// <summary>
    /// True only while the current transition mode is the character-list-full dialog. It is one of
    /// the modes also counted by isOpenCommonDialogOpen.
    /// </summary>
    public bool isOpenCharaListFullDialog
    {
        get
        {
            switch (this.pageManager.transitMode)
            {
                case TransitMode.Common_CharaListFullDialogWindow:
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Passes the three action callbacks to the character-list-full page in the order given; this
    /// method adds no logic of its own.
    /// </summary>
    public void OpenCharaListFullDialog(System.Action _delCallback, System.Action _extCallback, System.Action _mixCallback)
    {
        pageManager.pageCharaListFullDialogWindow.Open(_delCallback, _extCallback, _mixCallback);
    }

    /// <summary>
    /// Closes the character-list-full page directly.
    /// </summary>
    public void CloseCharaListFullDialog()
    {
        pageManager.pageCharaListFullDialogWindow.Close();
    }

    /// <summary>
    /// Turns a dialog type into title, body and button strings and opens the custom dialog page.
    /// Types with no case, such as MailDeleteConfirm and AllMailDeleteConfirm, open nothing. The
    /// final false argument is the same in every case.
    /// </summary>
    public void OpenCustumDialog(CommonDialogType _dialogType, Action<Action> _yesCallback, Action<Action> _noCallback, params object[] values)
    {
        // Most cases use the ui_other_0053 and ui_other_0052 keys for the two buttons.
        // BattleGiveUp, the two list-full purchase prompts and ApplicationReviewConfirm choose
        // different button keys.
        switch (_dialogType)
        {
            case CommonDialogType.ApplicationQuit:
                pageManager.pageCustumDialogWindow.OpenCustum(string.Empty, ed.GetLanguageData("system_569"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;
            
			case CommonDialogType.BattleContinue:
                // The values array is passed to string.Format as its params argument, so its first
                // element fills {0}, its second fills {1}, and so on. Fewer values than the
                // template needs makes string.Format throw FormatException.
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_410"), string.Format(ed.GetLanguageData("system_580"), values), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.BattleContinueConfirm:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_407"), string.Format(ed.GetLanguageData("system_408"), values), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.ShopStaminaRecoveryConfirm:
                // This custom version fills the template with the constant 1 and ignores values.
                // OpenCommonDialog passes values for the same type.
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_41"), string.Format(ed.GetLanguageData("system_255"), 1), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.StaminaRecoveryConfirm:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_41"), ed.GetLanguageData("system_501"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.PvPRecoveryConfirm:
                // The body text depends on whether an arena scene is held in the scene manager's
                // cache: system_504 when it is, system_265 otherwise.
                var isArena = SingleObject<SceneManager>.instance.IsSceneCacheExists(SceneList.SceneArena.ToString());
                var key = isArena ? "system_504" : "system_265";
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_272"), ed.GetLanguageData(key), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
				break;

            case CommonDialogType.JewelPurchase:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_489"), ed.GetLanguageData("system_256"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.TitleConfirmationMove:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_287"), ed.GetLanguageData("system_568"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.BattleGiveUp:
                // The body is two localized strings joined by a single newline, and the buttons
                // use their own pair of keys instead of the usual yes and no keys.
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_404"), ed.GetLanguageData("system_405") + "\n" + ed.GetLanguageData("system_406"), ed.GetLanguageData("common_name_133"), ed.GetLanguageData("system_248"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.FullMyFriendListPurchase:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_72"), ed.GetLanguageData("system_133"), ed.GetLanguageData("system_433"), ed.GetLanguageData("ui_title_0018"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.FullMyCharaListPurchase:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_502"), ed.GetLanguageData("system_433"), ed.GetLanguageData("ui_title_0018"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.RequestAllRemoveConfirm:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_214"), ed.GetLanguageData("system_215"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.AcceptAllRemoveConfirm:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_218"), ed.GetLanguageData("system_219"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MailCancel:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_259"), ed.GetLanguageData("system_148"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.ShopCharaListConfirm:
                // The numbers come from fixed values and ExternalData rather than from values: 1,
                // 5, the current character list maximum and its limit fill {0} through {3} in
                // order.
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_503"), string.Format(ed.GetLanguageData("system_259"), 1, 5, ed.getCharaListMax, ed.getCharaListLimit), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;
            
			case CommonDialogType.ShopFriendListConfirm:
                // Same pattern as the character list prompt, but with the friend list maximum and
                // the cap from the startup data held by ExternalData's network object.
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("system_505"), string.Format(ed.GetLanguageData("system_262"), 1, 5, ed.getFriendListMax, ed.nm.startUpData.friend_list_max_cap), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MissionRejoin:
                pageManager.pageCustumDialogWindow.OpenCustum(string.Empty, ed.GetLanguageData("ui_title_0076"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MissionRejoinConfirm:
                pageManager.pageCustumDialogWindow.OpenCustum(string.Empty, ed.GetLanguageData("system_97"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MultiMissionTeamConfirmation:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_585"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.LvMaxCharaMixConfirmation:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_577"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.PlusMaxCharaMixConfirmation:
                // The body joins five localized pieces with blank lines and single newlines. The
                // Hp, Power and Luck versions below build shorter bodies from the same pieces.
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_92") + "\n" + ed.GetLanguageData("common_name_93") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.HpMaxCharaMixConfirmation:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_92") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.PowerMaxCharaMixConfirmation:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_93") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.LuckMaxCharaMixConfirmation:
                pageManager.pageCustumDialogWindow.OpenCustum(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_578") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.SettingChangeLanguage:
                pageManager.pageCustumDialogWindow.OpenCustum(string.Empty, ed.GetLanguageData("※言語切り替えを行うとキャッシュがクリアされます。\n※この操作で、進行中のプレイデータが\n　削除されることはありません。\n　再度データをダウンロードするため、\n　Wi-Fi環境での通信をお勧めいたします。"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.LeaveMultiPlayRoomConfirmation:
                pageManager.pageCustumDialogWindow.OpenCustum(string.Empty, ed.GetLanguageData("system_586"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;
            // Application review uses system_618 as the first button label instead of the usual
            // yes key.
            case CommonDialogType.ApplicationReviewConfirm:
                pageManager.pageCustumDialogWindow.OpenCustum(string.Empty, ed.GetLanguageData("system_617"), ed.GetLanguageData("system_618"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;
        }
    }

    /// <summary> 汎用ダイアログ表示 </summary>
    /// <param name="_dialogType">ダイアログ項目</param>
    /// <param name="_yesCallback">YESボタン押下時処理</param>
    /// <param name="_noCallback">NOボタン押下時処理</param>
    /// <param name="values">入力値項目</param>
    public void OpenCommonDialog(CommonDialogType _dialogType, Action<Action> _yesCallback, Action<Action> _noCallback, params object[] values)
    {
        // Counterpart of OpenCustumDialog that opens the standard dialog page. It handles the mail
        // delete types too. Where a type needs numbers, this version formats with the caller's
        // values rather than fixed ones, and unlisted types open nothing.
        switch (_dialogType)
        {
            case CommonDialogType.ApplicationQuit:
                pageManager.pageDialogWindow.Open(string.Empty, ed.GetLanguageData("system_569"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.BattleContinue:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_410"), string.Format(ed.GetLanguageData("system_580"), values), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.BattleContinueConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_407"), string.Format(ed.GetLanguageData("system_408"), values), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.ShopStaminaRecoveryConfirm:
                // Formats with the caller's values, so the caller must supply at least as many
                // values as the localized template has placeholders.
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_41"), string.Format(ed.GetLanguageData("system_255"), values), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.StaminaRecoveryConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_497"), ed.GetLanguageData("system_501"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.PvPRecoveryConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_272"), ed.GetLanguageData("system_504"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.JewelPurchase:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_489"), ed.GetLanguageData("system_256"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.TitleConfirmationMove:
                pageManager.pageDialogWindow.Open(string.Empty, ed.GetLanguageData("system_568"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.BattleGiveUp:
                // Shares its text and button keys with the custom dialog version.
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_404"), ed.GetLanguageData("system_405") + "\n" + ed.GetLanguageData("system_406"), ed.GetLanguageData("common_name_133"), ed.GetLanguageData("system_248"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.FullMyFriendListPurchase:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_72"), ed.GetLanguageData("system_133"), ed.GetLanguageData("system_433"), ed.GetLanguageData("ui_title_0018"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.FullMyCharaListPurchase:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_502"), ed.GetLanguageData("system_433"), ed.GetLanguageData("ui_title_0018"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.RequestAllRemoveConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_214"), ed.GetLanguageData("system_215"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.AcceptAllRemoveConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_218"), ed.GetLanguageData("system_219"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MailCancel:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_259"), ed.GetLanguageData("system_148"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.ShopCharaListConfirm:
                // The body template is filled from the caller's values array. The friend list
                // version below uses the same body key, system_259.
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_503"), string.Format(ed.GetLanguageData("system_259"), values), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.ShopFriendListConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_505"), string.Format(ed.GetLanguageData("system_259"), values), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MissionRejoin:
                pageManager.pageDialogWindow.Open(string.Empty, ed.GetLanguageData("ui_title_0076"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MissionRejoinConfirm:
                pageManager.pageDialogWindow.Open(string.Empty, ed.GetLanguageData("system_97"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            // The two mail delete confirmations exist only in this method, not in
            // OpenCustumDialog.
            case CommonDialogType.MailDeleteConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_208"), ed.GetLanguageData("system_209"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.AllMailDeleteConfirm:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("system_206"), ed.GetLanguageData("system_207"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.MultiMissionTeamConfirmation:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_585"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.LvMaxCharaMixConfirmation:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_577") + "\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.PlusMaxCharaMixConfirmation:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_92") + "\n" + ed.GetLanguageData("common_name_93") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.HpMaxCharaMixConfirmation:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_92") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.PowerMaxCharaMixConfirmation:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_579") + "\n\n" + ed.GetLanguageData("common_name_93") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.LuckMaxCharaMixConfirmation:
                pageManager.pageDialogWindow.Open(ed.GetLanguageData("common_name_248"), ed.GetLanguageData("system_578") + "\n\n" + ed.GetLanguageData("ui_title_0080"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.SettingChangeLanguage:
                pageManager.pageDialogWindow.Open(string.Empty, ed.GetLanguageData("※言語切り替えを行うとキャッシュがクリアされます。\n※この操作で、進行中のプレイデータが\n　削除されることはありません。\n　再度データをダウンロードするため、\n　Wi-Fi環境での通信をお勧めいたします。"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;

            case CommonDialogType.LeaveMultiPlayRoomConfirmation:
                pageManager.pageDialogWindow.Open(string.Empty, ed.GetLanguageData("system_586"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;
            case CommonDialogType.ApplicationReviewConfirm:
                pageManager.pageDialogWindow.Open(string.Empty, ed.GetLanguageData("system_617"), ed.GetLanguageData("system_618"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
                break;
        }
    }

    /// <summary>
    /// Dialog selectors for OpenCommonDialog and OpenCustumDialog. A value is only shown by a
    /// method that has a case for it, and the two methods do not cover exactly the same set.
    /// </summary>
    public enum CommonDialogType
    {
        BattleContinue,
        BattleContinueConfirm,
        ShopStaminaRecoveryConfirm,
        StaminaRecoveryConfirm,
        PvPRecoveryConfirm,
        JewelPurchase,
        BattleGiveUp,
        FullMyFriendListPurchase,
        FullMyCharaListPurchase,
        RequestAllRemoveConfirm,
        AcceptAllRemoveConfirm,
        MailCancel,
        ShopCharaListConfirm,
        ShopFriendListConfirm,
        MissionRejoin,
        MissionRejoinConfirm,
        MailDeleteConfirm,
        AllMailDeleteConfirm,
        TitleConfirmationMove,
        MultiMissionTeamConfirmation,
        LvMaxCharaMixConfirmation,
        PlusMaxCharaMixConfirmation,
        HpMaxCharaMixConfirmation,
        PowerMaxCharaMixConfirmation,
        LuckMaxCharaMixConfirmation,
        ApplicationQuit,
        SettingChangeLanguage,
        LeaveMultiPlayRoomConfirmation,
        ApplicationReviewConfirm,
    }

    /// <summary> ダイアログを閉じる </summary>
    public void CloseDialog()
    {
        // Goes through the static singleton check, so calling this when no instance exists does
        // nothing instead of touching pageManager.
        if (CommonManager.isInstance)
        {
            // Transit_NONE hands the page manager an empty mode, which is how this method closes
            // whatever dialog page is current.
            pageManager.TransitPage(TransitMode.Transit_NONE);
        }
    }

    /// <summary> 確認ダイアログ表示 </summary>
    /// <param name="_body">本文</param>
    /// <param name="_callback">押下時処理</param>
    public void OpenConfirmDialogDebug(string _body, Action _callback = null)
    {
        // Opens the confirm page with the caller's body, an empty title and the standard OK key.
        // The wrapper calls the page's close action first and then the caller's action, if one was
        // given, so the dialog is gone before that code runs.
        pageManager.pageConfirmDialogWindow.Open(string.Empty, _body, ed.GetLanguageData("common_name_372"), (closeDialog) =>
        {
            closeDialog();
            if (_callback != null)
            {
                _callback();
            }
        });
    }

    /// <summary>
    /// Shows server-supplied header and body text as-is, without a language lookup; only the button
    /// label is localized. The callback receives the close action and must call it to dismiss the
    /// dialog.
    /// </summary>
    public void OpenMaintenanceDialog(Net.DialogData _dialogData, Action<Action> _callback)
    {
        // Unlike OpenConfirmDialogDebug, no wrapper is added here; the caller's Action<Action>
        // goes straight to the page.
        pageManager.pageConfirmDialogWindow.Open(_dialogData.header, _dialogData.body, ed.GetLanguageData("common_name_372"), _callback);
    }

    /// <summary> 確認ダイアログ表示 </summary>
    /// <param name="_dialogType">ダイアログ項目</param>
    /// <param name="_callback">押下時処理</param>
    /// <param name="values">入力情報</param>
    public void OpenConfirmDialog(ConfirmDialogType _dialogType, Action<Action> _callback, params object[] values)
    {
        // All values are joined with no separator into one string before the switch. For example,
        // values ("ID", 42) give "ID42". Only the cases that format with inputText use it.
        string inputText = string.Empty;
        // An empty values array leaves inputText empty, which is what the unformatted cases
        // expect.
        for (int i = 0; i < values.Length; i++)
        {
            inputText += values[i];
        }

        // Maps each ConfirmDialogType to a title key, a body key and a button key on the
        // single-button confirm page. NetworkConflict, FriendInvaitMailFailure and None have no
        // case here and fall to the generic message at the end.
        switch (_dialogType)
        {
            case ConfirmDialogType.BadRequest:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("リクエストデータが不正です"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.Unauthorized:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("プレイヤー認証を行って下さい"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.GameDataUpdate:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_506"), ed.GetLanguageData("system_507"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.Forbidden:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("制限によりリクエストが拒否されました"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.SuspendedAccount:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("アカウント停止中です"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.StaminaRecoveryFull:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("common_name_41"), ed.GetLanguageData("system_254"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.PvPRecoveryFull:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_508"), ed.GetLanguageData("common_name_372"), _callback);
				break;

            case ConfirmDialogType.StaminaRecoveryComplete:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("common_name_41"), ed.GetLanguageData("system_509"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.PvPStaminaRecoveryComplete:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_266"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.VersionUp:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("common_name_370"), ed.GetLanguageData("system_510"), ed.GetLanguageData("common_name_372"), _callback);
                break;
            
            case ConfirmDialogType.Maintenance:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("common_name_366"), ed.GetLanguageData("system_493"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.NameInputError:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("ui_other_0055"), ed.GetLanguageData("ui_other_0056"), ed.GetLanguageData("common_name_372"), _callback);
                break;

			case ConfirmDialogType.NotCreateNewUser:
				pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_495"), ed.GetLanguageData("system_496"), ed.GetLanguageData("common_name_372"), _callback);
				break;

            case ConfirmDialogType.NoOpenPvP:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_550"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ClosePvP:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_500"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.NoLogListPvP:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_511"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendAlreadyRequest:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_494"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendAlready:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_83"), ed.GetLanguageData("common_name_372"), _callback);
                break;

			case ConfirmDialogType.Friend_Irreversible:
				pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_112"), ed.GetLanguageData("system_83"), ed.GetLanguageData("common_name_372"), _callback);
				break;

			case ConfirmDialogType.FullMyFriendList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_512"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FullMyFriendRequestList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_513"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FullPartnerFriendList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_200"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FullPartnerFriendAcceptList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_514"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FullPartnerFriendRequestList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_199"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendRequestApply:
                // The joined text fills {0} of the template. Because all values are concatenated
                // first, several values still fill only the one placeholder.
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_135"), string.Format(ed.GetLanguageData("system_4"), inputText), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendNoRequestList:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_516"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendNoAcceptList:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_517"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendInvaitMailApply:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_153"), string.Format(ed.GetLanguageData("system_515"), inputText), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendInvaitMailNGWord:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_187"), ed.GetLanguageData("system_173"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendInvaitMailOverText:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_187"), string.Format(ed.GetLanguageData("system_194"), inputText), ed.GetLanguageData("common_name_372"), _callback);
                break;
            
			case ConfirmDialogType.FriendInvaitMailNoText:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_187"), ed.GetLanguageData("system_553"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiConnectError:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_64"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiRoomCreateError:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_519"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.NoSearchMultiRoomList:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_400"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendNoList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_124"), ed.GetLanguageData("system_116"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.RequestNoList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("comnon_name_490"), ed.GetLanguageData("system_116"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.AcceptNoList:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_216"), ed.GetLanguageData("system_217"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendMailNoList:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("comnon_name_492"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.GashaNoOpen:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_496"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.GashaClose:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_497"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.StaminaLow:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_552"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.StageNoList:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_498"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.PresentNoList:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_484"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MissionNoOpen:
                // The mission and location cases, MultiNoMember included, use common_name_257 as
                // their button label. The other cases use common_name_372.
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_521"), ed.GetLanguageData("common_name_257"), _callback);
                break;

            case ConfirmDialogType.MissionClose:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_522"), ed.GetLanguageData("common_name_257"), _callback);
                break;

            case ConfirmDialogType.LocationMultiNoLeader:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_536"), ed.GetLanguageData("common_name_257"), _callback);
                break;

            case ConfirmDialogType.LocationMultiKickout:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("ui_location_0003"), ed.GetLanguageData("common_name_257"), _callback);
                break;

            case ConfirmDialogType.MultiNoMember:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_523"), ed.GetLanguageData("common_name_257"), _callback);
                break;

            case ConfirmDialogType.MultiDisconnectError:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_534"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiWrongRoomId:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_554"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiNothingRoomId:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_599"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiShortRoomId:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_597"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiWrongPassword:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_555"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiNothingPassword:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_600"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiShortPassword:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_598"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiNotMatchPassword:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_119"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiWrongComment:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_556"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiLongComment:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData(string.Format("system_601", 20)), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiRoomNotExist:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_87"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiRoomFull:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_88"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiConnectOut:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("ui_location_0002"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiHostRoomBreakUp:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("ui_location_0001"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiGuestRoomBreakUp:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("ui_location_0000"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ShopCharaListApply:
                // The two shop apply messages also put the joined inputText into {0}.
                pageManager.pageConfirmDialogWindow.Open(string.Empty, string.Format(ed.GetLanguageData("system_260"), inputText), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ShopCharaListLimit:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_258"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ShopFriendListApply:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, string.Format(ed.GetLanguageData("system_263"), inputText), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ShopFriendListLimit:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_261"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.TeamCostOver:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_524"), ed.GetLanguageData("system_462"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ShopPurchaseError:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_528"), ed.GetLanguageData("system_529"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ShopPurchaseCancel:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_530"), ed.GetLanguageData("system_531"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ShopPurchaseSuccess:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_532"), ed.GetLanguageData("system_533"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.IdCopySuccess:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_202"), ed.GetLanguageData("system_203"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.IdCopyError:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_541"), ed.GetLanguageData("system_542"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.NextDay:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_225"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.NothingSearchFriend:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_537"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.SearchMySelf:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_539"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendAcceptOk:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_71"), ed.GetLanguageData("ui_friend_0017"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendAcceptCancel:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("ui_friend_0019"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.FriendRequestCancel:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("ui_friend_0015"), ed.GetLanguageData("common_name_372"), _callback);
                break;

			case ConfirmDialogType.FriendWasAlreadyRequested:
				pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_77"), ed.GetLanguageData("system_54"), ed.GetLanguageData("common_name_372"), _callback);
				break;

            case ConfirmDialogType.MailProtectMax:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_212"), ed.GetLanguageData("system_213"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.MultiMemberLost:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_523"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ExceedPurchaseLimit:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_528"), ed.GetLanguageData("月内の購入上限額を超えてしまいます"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.ExceedStoneLimit:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_528"), ed.GetLanguageData("忍宝石の所持上限を超えてしまいます"), ed.GetLanguageData("common_name_372"), _callback);
                break;
                
            case ConfirmDialogType.ClosedJewelShopItem:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_528"), ed.GetLanguageData("忍宝石の所持上限を超えてしまいます"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmDialogType.NoGoogleAccount:
                pageManager.pageConfirmDialogWindow.Open(string.Empty, ed.GetLanguageData("system_616"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            // Generic fallback for any type without its own case, using the system_99 title and
            // system_491 body.
            default:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_99"), ed.GetLanguageData("system_491"), ed.GetLanguageData("common_name_372"), _callback);
                break;
        }
    }


    /// <summary> 確認ダイアログ表示 </summary>
    /// <param name="_dialogType">ダイアログ項目</param>
    /// <param name="_callback">押下時処理</param>
    /// <param name="values">入力情報</param>
    public void OpenConfirmFrameWindow(ConfirmFrameWindowType _dialogType, Action<Action> _callback, params object[] values)
    {
        // The values are joined the same way as in OpenConfirmDialog.
        string inputText = string.Empty;
        for (int i = 0; i < values.Length; i++)
        {
            inputText += values[i];
        }

        // Shows the frame-styled confirm page for the inherit results and the cache-clear notice,
        // each with the standard OK key.
        switch (_dialogType)
        {
            case ConfirmFrameWindowType.InheritSuccess:
                pageManager.pageConfirmFrameWindow.Open(ed.GetLanguageData("ui_title_0029"), ed.GetLanguageData("ui_title_0030"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmFrameWindowType.InheritFailureInputError:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_104"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmFrameWindowType.InheritFailureSameDevice:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("system_105"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            case ConfirmFrameWindowType.ClearCacheComplete:
                pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("ui_title_0084"), ed.GetLanguageData("common_name_372"), _callback);
                break;

            // NetworkConflict and None land here. This fallback opens the plain confirm dialog
            // page rather than the frame window, with the same generic text as OpenConfirmDialog's
            // default.
            default:
                pageManager.pageConfirmDialogWindow.Open(ed.GetLanguageData("system_99"), ed.GetLanguageData("system_491"), ed.GetLanguageData("common_name_372"), _callback);
                break;
        }
    }

    /// <summary>
    /// Selectors for OpenConfirmDialog. Adding a value without a matching case gives it the generic
    /// fallback dialog rather than an error.
    /// </summary>
    public enum ConfirmDialogType
    {
        NetworkConflict,            // 通信タイムアウト
        BadRequest,                 // 不正なリクエスト
        Unauthorized,               // 認証エラー
        VersionUp,                  // 強制アップデート
        Forbidden,                  // 制限によるリクエストの拒否
        SuspendedAccount,           // アカウント停止中
        Maintenance,                // メンテナンス
        NameInputError,             // 名前未入力
        NotCreateNewUser,           // 新規登録不可
        GameDataUpdate,             // 更新必要
        StaminaRecoveryFull,        // 忍道 体力上限
        PvPRecoveryFull,            // アリーナ 体力上限
        StaminaRecoveryComplete,    // 忍道 体力回復
        PvPStaminaRecoveryComplete, // アリーナ 体力回復
        NoOpenPvP,                  // 相手人数不足
        ClosePvP,                   // 終了
        NoLogListPvP,               // 戦績対戦なしエラー
        TeamCostOver,               // チームコストオーバー
        IdCopySuccess,              // コピー成功メッセージ
        IdCopyError,                // コピー失敗メッセージ
        NextDay,                    // フレンド再取得
        FriendRequestApply,         // フレンド申請実施有無
        FriendAlreadyRequest,       // 申請中
        FriendAlready,              // フレンド状態
        FullMyFriendList,           // 最大フレンド数
        FullMyFriendRequestList,    // 最大フレンド数
        FullPartnerFriendList,      // 相手の最大フレンド数
        FullPartnerFriendAcceptList,    // 相手の最大フレンド数
        FullPartnerFriendRequestList,    // 相手の最大フレンド数
        FriendInvaitMailApply,      // 招待メール送信有無
        FriendInvaitMailFailure,    // 招待メール送信失敗
        FriendInvaitMailNGWord,     // 招待メール送信失敗
        FriendInvaitMailOverText,   // 招待メール送信失敗
        FriendInvaitMailNoText,     // 招待メール文面なし
        FriendNoRequestList,        // 申請なし
        FriendNoAcceptList,         // 承認なし
        FriendNoList,               // フレンドなし
        RequestNoList,              // フレンド申請一覧なし
        AcceptNoList,               // フレンド承認待ち一覧なし
        FriendMailNoList,           // フレンドメール受信なし
        NothingSearchFriend,        // フレンド検索結果なし
        SearchMySelf,               // フレンド自身検索不可
        FriendAcceptOk,             // フレンド申請承認確認ダイアログ表示
        FriendAcceptCancel,         // フレンド申請拒否確認ダイアログ表示
        FriendRequestCancel,        // フレンド申請キャンセル
		FriendWasAlreadyRequested,	// 相手側から既に同一のリクエストが来ていた際の説明表示
		Friend_Irreversible,		// フレンド申請拒否と承認不可能な旨

        MailProtectMax,             // メールプロテクト最大数
        GashaNoOpen,                // ガチャなし
        GashaClose,                 // ガチャ終了メッセージ
        StaminaLow,                 // 体力不足
        StageNoList,                // ステージなし
        MissionNoOpen,              // ミッションなし
        MissionClose,               // ミッション終了メッセージ

        LocationMultiNoLeader,      // スタックの (リーダーが切断した際のスタック表示)
        LocationMultiKickout,       // スタックの (キックされた際のスタック表示)

        MultiConnectError,          // マルチ接続エラー
        MultiRoomCreateError,       // 通信エラー
        NoSearchMultiRoomList,      // 検索院結果なし
        MultiNoMember,              // メンバー不足
        MultiDisconnectError,       // マルチ切断エラー
        MultiWrongRoomId,           // ルームID違い
        MultiNothingRoomId,         // ルームID未入力
        MultiShortRoomId,           // ルームID文字数
        MultiWrongPassword,         // パスワード違い
        MultiNothingPassword,       // パスワード未入力
        MultiShortPassword,         // パスワード文字数
        MultiNotMatchPassword,      // パスワード確認未一致
        MultiWrongComment,          // コメント違い
        MultiLongComment,           // コメント文字数
        MultiRoomNotExist,          // ルーム不在
        MultiRoomFull,              // ルーム満室
        MultiConnectOut,            // 接続不可
        MultiHostRoomBreakUp,       // ホスト解散
        MultiGuestRoomBreakUp,      // ゲスト解散
        MultiMemberLost,            // メンバー消失

        // プレゼント関連
        PresentNoList,              // プレゼントなし

        // 購入時限界関連
        ShopCharaListApply,         // キャラクター保持格納数拡張報酬獲得
        ShopCharaListLimit,         // キャラクター格納数拡張限界
        ShopFriendListApply,        // フレンド保持格納数拡張報酬獲得
        ShopFriendListLimit,        // フレンド格納数拡張限界

        // ショップ処理
        ShopPurchaseError,          // 購入処理失敗
        ShopPurchaseCancel,         // 購入処理キャンセル
        ShopPurchaseSuccess,         // 購入処理成功
        ExceedPurchaseLimit,         // 購入上限額超過
        ExceedStoneLimit,         // 忍宝石所持上限数超過
        ClosedJewelShopItem,        // クローズ処理済みジェムショップ商品

        NoGoogleAccount,            // Googleアカウント未取得

        None,
    }

    /// <summary>
    /// Selectors for OpenConfirmFrameWindow. NetworkConflict and None have no case there and use
    /// its fallback.
    /// </summary>
    public enum ConfirmFrameWindowType
    {
        NetworkConflict,            // 通信タイムアウト
        InheritSuccess,             // 成功
        InheritFailureInputError,   // 失敗
        InheritFailureSameDevice,   // 失敗
        ClearCacheComplete,         // クリア完了
        None,
    }

	/// <summary> フレームウィンドウ処理 </summary>
	/// <param name="_dialogType">ダイアログ項目</param>
	/// <param name="_yesCallback">YESボタン押下時処理</param>
	/// <param name="_noCallback">NOボタン押下時処理</param>
	/// <param name="values">入力値項目</param>
	public void OpenFrameWindow(CommonFrameWindowType _dialogType, Action<Action> _yesCallback, Action<Action> _noCallback, params object[] values)
	{
		// Only ClearCacheConfirm has a case, so None or any later value opens nothing.
		switch (_dialogType)
		{
			// Opens the two-button frame window with an empty title and the usual yes and no keys.
			// The callbacks receive the page's close action.
			case CommonFrameWindowType.ClearCacheConfirm:
				pageManager.pageFrameWindow.Open(string.Empty, ed.GetLanguageData("Ui_title_0010"), ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), _yesCallback, _noCallback, false);
				break;
		}
	}

	/// <summary>
	/// Selector for OpenFrameWindow.
	/// </summary>
	public enum CommonFrameWindowType
	{
		ClearCacheConfirm,
		None,
	}

	/// <summary> ダイアログを表示 </summary>
	public void AgreementConfirmOpen(string titleString = "", System.Action _callback = null)
    {
        // The wrapper closes the agreement confirm page before running the optional callback. The
        // title string is passed after the callback, and its default is an empty string.
        pageManager.pageAgreementConfirm.Open((closeDialog) =>
        {
            closeDialog();
            if (_callback != null)
            {
                _callback();
            }

        },titleString);
    }

    /// <summary>
    /// The agreement text and callback go to the agreement page unchanged. AgreementClose ends it.
    /// </summary>
    public void AgreementOpen(string _text, System.Action _callback)
    {
        pageManager.pageAgreement.Open(_text, _callback);
    }
    /// <summary>
    /// Closing the agreement is a transition back to the common page-in mode, the same one
    /// ConnectClose uses.
    /// </summary>
    public void AgreementClose()
    {
        pageManager.NextPage(TransitMode.Common_In);
    }

    /// <summary>
    /// Shows the reward list on the payment item page; the OK callback goes to that page unchanged.
    /// </summary>
    public void OpenPaymentDialog(List<Net.BoxData> _rewardList, Action _okCallback)
    {
        pageManager.pagePaymentItem.Open(_rewardList, _okCallback);
    }

    public void OpenPaymentDialog<T>(Dictionary<T, Net.BoxData> _rewardList, Action _okCallback)
    {
    }
}
