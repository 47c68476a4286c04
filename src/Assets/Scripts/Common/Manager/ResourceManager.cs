/*
 * Acts as the game's shared store for loaded resources, holding caches for downloaded assets,
 * textures, fonts, localized strings, master data and UX sprites that other code reads through
 * lookup methods. Raw assets arrive through the Load* methods, which either cast a prefab
 * component or decode a text asset's bytes and parse JSON, then either return the result or keep
 * it in a field. Texture ID lists are first stored as text in idListTexts by enum name, then
 * parsed into per-type id-to-path tables in TextureNames that GetTextureAssetName and the cache
 * lookups depend on. Icon, story-banner and thumbnail textures are collected into temporary lists
 * and later packed into TextureCombiner components, which must be created in Awake before any of
 * those loaders run. Unload methods release textures through Destroy or Resources.UnloadAsset and
 * drop their dictionary entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using AssetBundleResource;

using SpriteStudioForUnity;

using CYSAREX;

using UnityEngine;

public class ResourceManager : SingleObject<ResourceManager>
{
    /// <summary>
    /// Upper bounds, inclusive, of the four CommonTextures ID ranges used by TrimTextureAssetName
    /// to choose a subfolder: 0–999 common boot, 1000–1999 common download, 2000–2999 language
    /// boot, 3000–3999 language download.
    /// </summary>
    private const int CommonTetureIdCommonBoot = 999;
    private const int CommonTetureIdCommonDownload = 1999;
    private const int CommonTetureIdLanguageBoot = 2999;
    private const int CommonTetureIdLanguageDownload = 3999;

    /// <summary>
    /// Values index the TextureNames array, textureListNames and texturePathNames, so the order
    /// must match those arrays; Count sizes the array and is not a texture kind.
    /// </summary>
    public enum TextureNamesType
    {
        Icon,
        Card,
        StageBannerStory,
        StageBannerEvent,
        MapObj,
        Thumbnail,
        UnitGashaBg,
        StoryBg,
        StoryChara,
        StoryPicture,
        HomeBG,
        HomeHelp,
        CommonTextures,
        Count
    }

    /// <summary>
    /// Keys are always lower-cased before insert and lookup, so callers may pass paths in any case;
    /// Load/GetAsset store into this same dictionary using "directory/file" keys.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> downLoadResourceCaches = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// ダウンロードリソースキャッシュ情報のアセットが存在するか
    /// </summary>
    public bool IsDownLoadResourceCache(TextureNamesType _type, int _imageId)
    {
        // GetTextureAssetName returns an empty string for unknown ids, so an unregistered id
        // checks for the key "" rather than throwing.
        return downLoadResourceCaches.ContainsKey(this.GetTextureAssetName(_type, _imageId).ToLower());
    }

    public bool IsDownLoadResourceCache(string _assetPath)
    {
        string it = _assetPath.ToLower();
        return downLoadResourceCaches.ContainsKey(it);
    }
    

    /// <summary>
    /// ダウンロードリソースキャッシュ情報を取得する
    /// </summary>
    public UnityEngine.Texture2D GetDownLoadResourceCache(TextureNamesType _type, int _imageId)
    {
        // The indexer throws KeyNotFoundException when the asset was never cached, so call
        // IsDownLoadResourceCache first; the as-cast yields null if the cached object is not a
        // Texture2D.
        return this.downLoadResourceCaches[this.GetTextureAssetName(_type, _imageId).ToLower()] as UnityEngine.Texture2D;
    }

    public UnityEngine.Texture2D GetDownLoadResourceCache(string _assetPath)
    {
        string it = _assetPath.ToLower();
        return this.downLoadResourceCaches[it] as UnityEngine.Texture2D;
    }

    /// <summary>
    /// Same key rules as GetDownLoadResourceCache: throws when missing, and returns null when the
    /// cached object is not an SSController.
    /// </summary>
    public SSController GetSSControllerCache(string _assetPath)
    {
        string it = _assetPath.ToLower();
        return this.downLoadResourceCaches[it] as SSController;
    }

    /// <summary>
    /// The first asset added for a path wins; later adds with the same path in any letter case are
    /// silently ignored rather than replacing it.
    /// </summary>
    public void AddDownLoadResourceCache(string _assetPath, UnityEngine.Object asset)
    {
        if (!downLoadResourceCaches.ContainsKey(_assetPath.ToLower()))
        {
            this.downLoadResourceCaches.Add(_assetPath.ToLower(), asset);
        }
    }

    public void UnloadUnusedAssets()
    {
        UnityEngine.Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Only empties the dictionary; the cached objects themselves are not destroyed or unloaded
    /// here.
    /// </summary>
    public void clearCaches()
    {
        this.downLoadResourceCaches.Clear();
    }

    /// <summary>
    /// Four region tables, one per server; only regionAssetBNE is read by GetRegionAssetList.
    /// </summary>
    public RegionAsset regionAssetTST;                      // 移動先テストサーバ
    public RegionAsset regionAssetSTG;                      // ステージングサーバ
    public RegionAsset regionAssetCHK;                      // QAサーバ
    public RegionAsset regionAssetBNE;                      // 本番環境

    /// <summary>
    /// リージョンリストのアセットデータを取得する
    /// </summary>
    public RegionAsset GetRegionAssetList()
    {
        // Always resolves to the regionAssetBNE table, so every region lookup below reads that
        // table.
        RegionAsset regionAssetOut = null;
        regionAssetOut = this.regionAssetBNE;
        return regionAssetOut;
    }

    /// <summary>
    /// リージョン選択以外の地域リストを取得
    /// </summary>
    /// <param name="_regionId">対象リージョンID</param>
    public List<RegionAssetData> GetRegionAssetNoPickUpList(int _regionId)
    {
        // Walks regionList from the last entry to the first, so the result is in reverse order;
        // for ids 1,2,3 with _regionId 2 the output is [3,1].
        List<RegionAssetData> regionAssetDataListOut = new List<RegionAssetData>();
        RegionAsset regionAsset = this.GetRegionAssetList();
        for (int i = regionAsset.regionList.Count - 1; i > -1; --i)
        {
            if (regionAsset.regionList[i].regionId != _regionId)
            {
                regionAssetDataListOut.Add(regionAsset.regionList[i]);
            }
        }

        return regionAssetDataListOut;
    }

    /// <summary>
    /// リージョンリストから対象のデータを取得する
    /// </summary>
    public RegionAssetData GetRegionAssetData(GameConfig.RegionList _regionList)
    {
        // The enum value is cast straight to a region id, so enum values must line up with the
        // 1-based ids expected by the int overload.
        return this.GetRegionAssetData((int)_regionList);
    }

    /// <summary>
    /// リージョンリストから対象のデータを取得する
    /// </summary>
    public RegionAssetData GetRegionAssetData(int _regionId)
    {
        // Region ids are 1-based positions in regionList: id 1 reads regionList[0] and id 3 reads
        // regionList[2]; 0 or an id beyond the count throws ArgumentOutOfRangeException.
        RegionAsset regionAssetOut = this.GetRegionAssetList();  
        return regionAssetOut.regionList[_regionId - 1];
    }

    ////////////////////////////////////////////////////////////////////////
    // 言語依存テクスチャアセット
    ////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 文字画像が存在するか
    /// </summary>
    public bool IsExistStringTexture(string _fileName)
    {
        return false;
    }
    /// <summary>
    /// 文字画像を取得
    /// </summary>
    public Texture2D GetStringTexture(string _fileName)
    {
        return null;
    }

   
    //PVP ボスキャラ情報を再取得しないようにここでキャラテクスチャを管理する
    public List<Texture2D> pvpNabiCharas = new List<Texture2D>();
    /// <summary> PVP ボスナビキャラテクスチャキャッシュ追加 </summary>
    public void SetPvPNaviCharaTexture(UnityEngine.Object asset)
    {
        // A non-Texture2D asset adds a null entry, because the as-cast yields null instead of
        // throwing.
        pvpNabiCharas.Add(asset as Texture2D);
    }

    ////////////////////////////////////////////////////////////////////////
    // ストーリー用テクスチャー
    ////////////////////////////////////////////////////////////////////////
    public Dictionary<string, Dictionary<string, string>> storyTextrueList = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Returns null when the story id has no entry, so callers must null-check; the key is the
    /// lower-cased bin name from LoadStoryDataTexture.GetAssetBinName.
    /// </summary>
    public Dictionary<string, string> GetStoryTextrueList(int _id)
    {
        if (!storyTextrueList.ContainsKey(LoadStoryDataTexture.GetAssetBinName(_id).ToLower()))
        {
            return null;
        }
        return storyTextrueList[LoadStoryDataTexture.GetAssetBinName(_id).ToLower()];
    }

    public void ClearStoryTextureList()
    {
        CYSAREX.Utility.ClearDictionary<string, string, string>(ref storyTextrueList);
    }

    /// <summary>
    /// Merges the path-to-name tables of several story ids into one dictionary; ids without a table
    /// are skipped, and when two ids share a key the value from the earlier id in _ids is kept.
    /// </summary>
    public Dictionary<string, string> GetStoryTextrueConvertList(List<int> _ids)
    {
        Dictionary<string, string> convertTextrues = new Dictionary<string, string>();
        foreach (int id in _ids)
        {
            Dictionary<string, string> textrues = this.GetStoryTextrueList(id);
            if (textrues == null)
            {
                continue;
            }
            foreach (KeyValuePair<string, string> kv in textrues)
            {
                if (!convertTextrues.ContainsKey(kv.Key))
                {
                    convertTextrues.Add(kv.Key, kv.Value);
                }
            }
        }
        return convertTextrues;
    }

    ////////////////////////////////////////////////////////////////////////
    // 言語依存リスト
    ////////////////////////////////////////////////////////////////////////
    public CountryListAsset countryListAsset;
    public LanguageListAsset languageListAsset;

    /// <summary>
    /// Filled by LoadCountryList from countryListAsset, keyed by country code and including entries
    /// whose isUse is false.
    /// </summary>
    private Dictionary<string, CountryListAsset.CountryAssetData> _countryList = new Dictionary<string, CountryListAsset.CountryAssetData>();
    // 国リストを取得
    public Dictionary<string, CountryListAsset.CountryAssetData> getCountryList
    {
        // Builds a new dictionary on every access holding only entries with isUse set, so callers
        // may modify the result without touching the cache.
        get
        {
            Dictionary<string, CountryListAsset.CountryAssetData> assetsOut = new Dictionary<string, CountryListAsset.CountryAssetData>();
            foreach (var pair in this._countryList)
            {
                if (!pair.Value.isUse)
                {
                    continue;
                }
                assetsOut.Add(pair.Key, pair.Value);
            }
            return assetsOut;
        }
    }
    /// <summary>
    /// Reads the unfiltered table, so a country with isUse false is still returned here; unknown
    /// codes give null.
    /// </summary>
    public CountryListAsset.CountryAssetData GetCountryData(string _countryCode)
    {
        if (!this._countryList.ContainsKey(_countryCode))
        {
            return null;
        }
        return this._countryList[_countryCode];
    }

    /// <summary>
    /// Filled by LoadLanguageList keyed by language code; like the country table it keeps entries
    /// with isUse false.
    /// </summary>
    private Dictionary<string, LanguageListAsset.LanguageAssetData> _languageList = new Dictionary<string, LanguageListAsset.LanguageAssetData>();
    // 言語リストを取得
    public Dictionary<string, LanguageListAsset.LanguageAssetData> getLanguageList
    {
        // A fresh copy restricted to languages with isUse set is built on each read.
        get
        {
            Dictionary<string, LanguageListAsset.LanguageAssetData> assetsOut = new Dictionary<string, LanguageListAsset.LanguageAssetData>();
            foreach (var pair in this._languageList)
            {
                if (!pair.Value.isUse)
                {
                    continue;
                }
                assetsOut.Add(pair.Key, pair.Value);
            }
            return assetsOut;
        }
    }
    /// <summary>
    /// Reads the unfiltered table; an unknown code returns null rather than throwing.
    /// </summary>
    public LanguageListAsset.LanguageAssetData GetLanguageConfigData(string _languageCode)
    {
        if (!this._languageList.ContainsKey(_languageCode))
        {
            return null;
        }
        return this._languageList[_languageCode];
    }

    /// <summary>
    /// Maps string ids to localized text; filled by LoadLanguageString or lazily by the
    /// getLanguageString getter.
    /// </summary>
    private Dictionary<string, string> _languageString = new Dictionary<string, string>();
    // ヘルプ画像リスト
    private Dictionary<string, Texture2D> helpTextureList = new Dictionary<string, Texture2D>();

    public bool ContainsHelpTexture(string _key)
    {
        return this.helpTextureList.ContainsKey(_key);
    }

    /// <summary>
    /// Missing keys return null instead of throwing, so callers can fall back when a help image is
    /// absent.
    /// </summary>
    public Texture2D GetHelpTexture(string _key)
    {
        if (!this.helpTextureList.ContainsKey(_key))
        {
            return null;
        }
        return this.helpTextureList[_key];
    }

    /// <summary>
    /// Keeps the first texture stored under a key; later calls with the same key are ignored.
    /// </summary>
    public void SetHelpTexture(string _key, Texture2D _texture)
    {
        if (!this.helpTextureList.ContainsKey(_key))
        {
            this.helpTextureList.Add(_key, _texture);
        }
    }

    // フォントデータ
    public Font[] languageFontList = new Font[2];

    // 文字リスト
    [System.NonSerialized]private LanguageStringData _languageStringData;
    /// <summary>
    /// Rebuilds the id-to-text table from the stored language data only when it is empty; if no
    /// data has been loaded the empty dictionary is returned. Duplicate ids keep their first text.
    /// </summary>
    public Dictionary<string, string> getLanguageString
    {
        get
        {
            if (this._languageString.Count < 1)
            {
                if (this._languageStringData != null)
                {
                    foreach (var lss in this._languageStringData.dataLsd.lss)
                    {
                        if (!this._languageString.ContainsKey(lss.id))
                        {
                            this._languageString.Add(lss.id, lss.languageString);
                        }
                    }
                }
            }
            return this._languageString;
        }
    }

    // フォント設定リセット
    public void ResetLanguageFontList()
    {
        // Replaces the array with two empty slots so SetLanguageFontType can assign fonts again;
        // languageFontList is indexed by the integer value of UILabel.LanguageFontType.
        this.languageFontList = new Font[2];
    }
    // 対象フォントが存在するか
    public bool IsLanguageFontType(UILabel.LanguageFontType _fontType)
    {
        return this.languageFontList[(int)_fontType] != null;
    }
    // 対象フォントの取得
    public Font GetLanguageFontType(UILabel.LanguageFontType _fontType)
    {
        return this.languageFontList[(int)_fontType];
    }
    // フォント設定
    public void SetLanguageFontType(UILabel.LanguageFontType _fontType, UnityEngine.Font _fontData)
    {
        // A slot that already holds a font keeps it; a new font is stored only after
        // ResetLanguageFontList has cleared the slot.
        if (!this.IsLanguageFontType(_fontType))
        {
            this.languageFontList[(int)_fontType] = _fontData;
        }
    }


    private List<UIAtlas> assetbundledAtlases;
    /// <summary>
    /// Stores the atlas list by reference for UnloadAssetbundledAtlases to scan.
    /// </summary>
    public void SetAtlasTexture(List<UIAtlas> atlases, List<int> ids)
    {
        assetbundledAtlases = atlases;
    }

    public Texture2D LoadAtlasTexture(int atlasId)
    {
        Texture2D atlasTexture = null;
        SingleObject<ABRManager>.instance.LoadCommonTexture(atlasId, texture =>
        {
            atlasTexture = texture;
        });
        return atlasTexture;
    }

    /// <summary>
    /// Only atlases whose atlasId equals the argument have their texture destroyed, including when
    /// the default -1 is used; null list entries are skipped.
    /// </summary>
    public void UnloadAssetbundledAtlases(int atlasId = -1)
    {
        if (assetbundledAtlases != null)
        {
            for (int i = 0; i < assetbundledAtlases.Count; i++)
            {
                UIAtlas assetbundledAtlas = assetbundledAtlases[i];
                if (assetbundledAtlas != null && assetbundledAtlas.atlasId == atlasId)
                {
                    assetbundledAtlas.DestroyTexture();
                }
            }
        }
    }

    /// <summary>
    /// A null material, or one without a main texture, is left untouched; otherwise the texture is
    /// unloaded first and then the material itself.
    /// </summary>
    public void UnloadAssetBundleMaterial(Material material)
    {
        if (material == null)
        {
            return;
        }

        if (material.mainTexture == null)
        {
            return;
        }

        UnityEngine.Resources.UnloadAsset(material.mainTexture);
        UnityEngine.Resources.UnloadAsset(material);
        material = null;
    }

    public void UnloadAssetBundleTexture(Texture texture)
    {
        if (texture == null)
        {
            return;
        }

        UnityEngine.Resources.UnloadAsset(texture);
        texture = null;
    }

    /// <summary>
    /// Shorthand for the ExternalData singleton; its language value is used in the
    /// language-dependent asset paths built below.
    /// </summary>
    public ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }


    static public string IdListPath = "IDList/";
    static public string CardPath = "Card/";
    static public string HomeBGPath = "HomeBG/";

    /// <summary>
    /// Indexed by TextureNamesType, one entry per value from Icon to CommonTextures, so both arrays
    /// must stay in the same order as the enum.
    /// </summary>
    static public string[] textureListNames =
    {
        "IconImageList",
        "CardImageList",
        "StageBannerStoryList",
        "StageBannerEventList",
        "MapObjList",
        "ThumbnailImageList",
        "GashaCharaBgImageList",
        "StoryBgList",
        "StoryCharaList",
        "StoryPictureList",
        "HomeBGList",
        "HomeHelpTextureDataList",
        "CommonTextureList"
    };
    /// <summary>
    /// Folder prefixes used when TextureNames paths are built; HomeHelp shares the CommonTextures
    /// folder, so a help image resolves to
    /// "CommonTextures/&lt;language&gt;/download/&lt;name&gt;.png".
    /// </summary>
    static public string[] texturePathNames = 
    {
        "Icon",
        "Card",
        "StageBannerStory",
        "StageBannerEvent",
        "MapObj",
        "Thumbnail",
        "GashaBgData",
        "StoryBg",
        "StoryChara",
        "StoryPicture",
        "HomeBG",
        "CommonTextures",
        "CommonTextures"
    };
    /// <summary>
    /// One entry per SpriteTextType value from Sprite to Bg, in enum order.
    /// </summary>
    static public string[] spriteNameList =
    {
        "SpriteList",
        "SpriteAnimationList",
        "SpriteTextureList",
        "SpriteEffectList",
        "SpriteCutInList",
        "SpriteBgList"
    };

    /// <summary>
    /// Chooses the shader in CreateMaterial: RGB selects an opaque unlit shader, RGBA a transparent
    /// one.
    /// </summary>
    public enum ShaderFormat
    {
        RGBA,
        RGB
    }

    /// <summary>
    /// Loaded from Resources in Awake when not assigned in the inspector.
    /// </summary>
    public Texture2D errorTexture;
    [HideInInspector]
    public Dictionary<string, Texture2D> homeButtonsTexture = new Dictionary<string, Texture2D>();

    public enum SpriteTextType
    {
        Sprite,
        Motion,
        Texture,
        Effect,
        CutIn,
        Bg,
        Count,
    }

    /// <summary>
    /// Master data tables replaced by whatever the corresponding Load* results are assigned to;
    /// they start empty so reads before loading do not hit null.
    /// </summary>
    public RulesData notesData = new RulesData();
    public RulesData agreementData = new RulesData();
    public RulesData quotientData = new RulesData();
    public RulesData settlementData = new RulesData();
    public RulesData privacyPolicy = new RulesData();
    public RulesData rightsExpression = new RulesData();
    public RulesData currencyData = new RulesData();
    public Dictionary<uint, CircleData> circleDatas = new Dictionary<uint, CircleData>();
    public Dictionary<int, AIPattern.AIPatternList> aiDatas = new Dictionary<int, AIPattern.AIPatternList>();
    public CardTrimmingController cardTrimmingDatas = new CardTrimmingController();
    public Dictionary<string, string[]> ngWords = new Dictionary<string, string[]>();
    public MatchBonusReward matchBonus = new MatchBonusReward();
    public Dictionary<string, List<TutorialData>> tutorialData = new Dictionary<string, List<TutorialData>>();
    [NonSerialized]
    public EvoAbilityTree evoAbilityTree = new EvoAbilityTree();
    
    /// <summary>
    /// Temporary holding lists filled one texture at a time by the LoadIconTextrue family and
    /// emptied once LoadConvertTextrues packs them into the combiners.
    /// </summary>
    private List<UnityEngine.Texture2D> iconsTexture          = new List<UnityEngine.Texture2D>();
    private List<UnityEngine.Texture2D> stageBannerStoryTextures = new List<UnityEngine.Texture2D>();
    private List<UnityEngine.Texture2D> stageBannerEventTextures = new List<UnityEngine.Texture2D>();
    private List<UnityEngine.Texture2D> thumbnailTextures     = new List<UnityEngine.Texture2D>();

    [HideInInspector]
    public TextureCombiner unitTextureCombiner;
    [HideInInspector]
    public TextureCombiner stageBannerStoryTextureCombiner;
    [HideInInspector]
    public TextureCombiner thumbnailTextureCombiner;

    private List<string> stageBannerStoryPaths  = new List<string>();
    private List<string> stageBannerEventPaths = new List<string>();

    private Dictionary<string, string> idListTexts = new Dictionary<string, string>();
    /// <summary>
    /// One id-to-path table per TextureNamesType; a slot stays null until LoadTextureNames or
    /// LoadTextureNameLines fills it, and lookups treat a null slot as "not loaded".
    /// </summary>
    private Dictionary<int, string>[] TextureNames = new Dictionary<int, string>[(int)TextureNamesType.Count];

    //Home画面、ローカライズでHomehelpで使用するテクスチャをキャッシュしておく為のバッファー
    [HideInInspector]
    public HomeHelpDataWrapper hhdWrapper = new HomeHelpDataWrapper();

    /// <summary>
    /// Order matters: the downloader and error texture are set up first, the country and language
    /// tables are built from their assets, and the three combiners are added last so the texture
    /// loaders can call Init on them.
    /// </summary>
    protected void Awake()
    {
        // Adds the downloader component only when none is assigned, so an inspector reference is
        // kept.
        if (this.abdownloader == null)
        {
            this.abdownloader = this.gameObject.AddComponent<AssetBundleDownloader>();
        }

        if (this.errorTexture == null)
        {
            // エラーテクスチャを読み込み
            string file = "Textrue/" + "error";
            this.errorTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>(file);
        }
        this.LoadCountryList();
        this.LoadLanguageList();

        // Each call adds a separate TextureCombiner component to the same GameObject, giving
        // icons, story banners and thumbnails their own combiner.
        this.unitTextureCombiner = this.gameObject.AddComponent<TextureCombiner>();
        this.stageBannerStoryTextureCombiner = this.gameObject.AddComponent<TextureCombiner>();
        this.thumbnailTextureCombiner = this.gameObject.AddComponent<TextureCombiner>();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Returns an existing manager when one is already in the scene; otherwise instantiates the
    /// prefab from Resources, renames it and resets its transform.
    /// </summary>
    public static ResourceManager Create()
    {
        ResourceManager manager = FindObjectOfType<ResourceManager>();
        if (manager)
        {
            return manager;
        }
        GameObject go = Instantiate(Resources.Load("Prefabs/Manager/ResourceManager")) as GameObject;
        go.name = "ResourceManager";
        Transform t = go.transform;
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        manager = t.GetComponent<ResourceManager>();

        return ResourceManager.instance;
    }

    /// <summary>
    /// Cuts the name at the last slash and removes every '&amp;': "a/b&amp;c/file" gives "a/bc". A
    /// name with no '/' makes Substring throw ArgumentOutOfRangeException.
    /// </summary>
    public static string GetMultiFileAssetBundleName(string assetName)
    {
        return assetName.Substring(0, assetName.LastIndexOf('/')).Replace("&", string.Empty);
    }


    public AssetBundleDownloader abdownloader;

    public bool IsLoadFromLocal
    {
        get
        {
            return false;
        }
    }

    public void SetLoadFromLocal(bool _isLocalFlag)
    {
    }

    public bool IsLocalAssetBundle
    {
        get
        {
            return false;
        }
    }

    public bool CheckAssetBundleCRC
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Expects a GameObject with a LanguageStringAsset component; the asset is cast and read
    /// without a null check, and the table is cleared before reading.
    /// </summary>
    public void LoadLanguageString(UnityEngine.Object asset)
    {
        this._languageString.Clear();
        GameObject go = asset as GameObject;
        this._languageStringData = go.GetComponent<LanguageStringAsset>().lsd;
        if (this._languageStringData != null)
        {
            foreach (var lss in this._languageStringData.dataLsd.lss)
            {
                if (!this._languageString.ContainsKey(lss.id))
                {
                    // Turns the two-character sequence backslash-n in the stored text into a real
                    // newline; for duplicate ids the first text is kept.
                    this._languageString.Add(lss.id, lss.languageString.Replace("\\n", "\n"));
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the country table from countryListAsset, skipping entries with an empty code and
    /// keeping the first entry when a code repeats.
    /// </summary>
    public void LoadCountryList()
    {
        this._countryList.Clear();
        if (this.countryListAsset == null)
        {
            return;
        }
        foreach (var cla in this.countryListAsset.list)
        {
            if (string.IsNullOrEmpty(cla.code))
            {
                continue;
            }
            if (!this._countryList.ContainsKey(cla.code))
            {
                this._countryList.Add(cla.code, cla);
            }
        }
    }

    /// <summary>
    /// Same rules as LoadCountryList: empty codes are skipped and the first entry for a repeated
    /// code wins.
    /// </summary>
    public void LoadLanguageList()
    {
        this._languageList.Clear();
        if (this.languageListAsset == null)
        {
            return;
        }
        foreach (var cla in this.languageListAsset.list)
        {
            if (string.IsNullOrEmpty(cla.code))
            {
                continue;
            }
            if (!this._languageList.ContainsKey(cla.code))
            {
                this._languageList.Add(cla.code, cla);
            }
        }
    }

	/// <summary>
	/// Each loader of this form decodes the text asset's bytes into a JSON string and deserializes
	/// it into the target type; a null or non-text asset leads to an exception.
	/// </summary>
	public PlayerParamInfo LoadPlayerParam(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<PlayerParamInfo>();
	}
	
	public List<RankTableData> LoadRankTable(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<List<RankTableData>>();
	}

	/// <summary>
	/// Parsed help data is handed to hhdWrapper rather than returned, so home help lookups read it
	/// from there.
	/// </summary>
	public void LoadHelpData(UnityEngine.Object asset)
	{
		HelpDirectoryWrapper2 help = null;
		TextAsset text = asset as TextAsset;
		// |txt asset| serialized/obfuscated HelpDirectoryWrapper2
		string s = ObfuscatedText.Decode(text.bytes);
		help = s.JsonToObject<HelpDirectoryWrapper2>();
		this.hhdWrapper.SetHelpData2(help);
	}

	public RulesData LoadNotes(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<RulesData >();
	}
	public RulesData LoadAgreement(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<RulesData >();
	}
	public RulesData LoadQuotient(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<RulesData >();
	}
	public RulesData LoadSettlement(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<RulesData >();
	}
	public RulesData LoadPrivacyPolicy(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<RulesData >();
	}
    public RulesData LoadRightsExpression(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        string s = ObfuscatedText.Decode(text.bytes);
        return s.JsonToObject<RulesData>();
    }
    public RulesData LoadCurrency(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        string s = ObfuscatedText.Decode(text.bytes);
        return s.JsonToObject<RulesData>();
    }

    /// <summary>
    /// A null or non-text asset yields an empty controller instead of an exception, so card
    /// trimming lookups still work without data.
    /// </summary>
    public CardTrimmingController LoadCardTrimmingData(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        if (text == null)
        {
            return new CardTrimmingController();
        }
        string s = ObfuscatedText.Decode(text.bytes);
        return s.JsonToObject<CardTrimmingController>();
    }

    /// <summary>
    /// Any failure while decoding or deserializing, including a null asset, is swallowed and an
    /// empty word table is returned, which leaves IsNgWord with no listed words.
    /// </summary>
    public Dictionary<string, string[]> LoadNgWord(UnityEngine.Object asset)
    {
        try
        {
            TextAsset text = asset as TextAsset;
            string s = ObfuscatedText.Decode(text.bytes);
            return StringUtil.Deserialize<Dictionary<string, string[]>>(s, true);
        }
        catch
        {
            return new Dictionary<string, string[]>();
        }
    }

    public MatchBonusReward LoadMatchBonus(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        string s = ObfuscatedText.Decode(text.bytes);
        return s.JsonToObject<MatchBonusReward>();
    }

	public StageInfo LoadStageInfo(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<StageInfo>();
	}

	public List<CircleData> LoadCircleData(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<List<CircleData>>();
	}
	
	public List<AIPattern.AIPatternList> LoadAIData(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		return s.JsonToObject<List<AIPattern.AIPatternList>>();
	}
	
	/// <summary>
	/// Converts the parsed list into a dictionary keyed by missionId; a repeated missionId makes
	/// Dictionary.Add throw ArgumentException.
	/// </summary>
	public Dictionary<uint, MissionInfo> LoadMissionInfos(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		List<CombinedMissionData> combinedMissionList = s.JsonToObject<List<CombinedMissionData>>();
		Dictionary<uint, MissionInfo> missionList = new Dictionary<uint, MissionInfo>();
		foreach (var missionData in combinedMissionList)
		{
			missionList.Add(missionData.missionId, missionData.missionInfo);
		}
		
		return missionList;
	}

	/// <summary>
	/// Builds a table keyed by the lower-cased file name of each entry's assetName, mapping texture
	/// path to name; a repeated asset name is skipped, as is a repeated path within one entry.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> LoadStoryTextureList(UnityEngine.Object asset)
	{
		TextAsset text = asset as TextAsset;
		string s = ObfuscatedText.Decode(text.bytes);
		var combinedTextures = s.JsonToObject<List<CombinedStoryTextureData>>();

		var tsts = new Dictionary<string, Dictionary<string, string>>();
		foreach (var storyTextures in combinedTextures)
		{
			string k = Path.GetFileName(storyTextures.assetName).ToLower();
			if (!tsts.ContainsKey(k))
			{
				Dictionary<string, string> v = new Dictionary<string, string>();
				foreach (var st in storyTextures.storyTextures)
				{
					if (!v.ContainsKey(st.path))
					{
						v.Add(st.path, st.name);
					}
				}
				tsts.Add(k, v);
			}
		}
		return tsts;
	}

    /// <summary>
    /// Reads the unit list from the prefab's UnitList component and returns that list object
    /// itself, not a copy.
    /// </summary>
    public List<Unit> LoadUnit(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        UnitList l = go.GetComponent<UnitList>();
        return l.units;
    }

    public List<Unit> LoadEnemy(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        UnitList l = go.GetComponent<UnitList>();
        return l.units;
    }

    public List<BossList> LoadBossList(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        string str = ObfuscatedText.Decode(text.bytes);
        return str.JsonToObject<BossListData>().bosses;
    }

    /// <summary>
    /// Skill loaders read lists off prefab components; passive, buddy and field skills all come
    /// from a PassiveSkillList component.
    /// </summary>
    public List<Skill> LoadSkillList(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        SkillList l = go.GetComponent<SkillList>();
        return l.skills;
    }

    public List<AbilitySkill> LoadAbilitySkillList(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        AbilitySkillList l = go.GetComponent<AbilitySkillList>();
        return l.abilitySkills;
    }

    public List<PassiveSkill> LoadPassiveSkillList(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        PassiveSkillList l = go.GetComponent<PassiveSkillList>();
        return l.passiveSkills;
    }

    public List<PassiveSkill> LoadBuddySkillList(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        PassiveSkillList l = go.GetComponent<PassiveSkillList>();
        return l.passiveSkills;
    }

    public List<PassiveSkill> LoadFieldSkillList(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        PassiveSkillList l = go.GetComponent<PassiveSkillList>();
        return l.passiveSkills;
    }

    /// <summary>
    /// Replaces evoAbilityTree with the parsed tree instead of returning it.
    /// </summary>
    public void LoadEvoAbilityTree(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        string s = ObfuscatedText.Decode(text.bytes);
        this.evoAbilityTree = s.JsonToObject<EvoAbilityTree>();
    }

    public List<ArenaList> LoadPvPListData(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        string s = ObfuscatedText.Decode(text.bytes);
        return s.JsonToObject<ArenaListBin>().arenaLists;
    }

    public ArenaParamData LoadPvPParamData(UnityEngine.Object asset)
    {
        TextAsset text = asset as TextAsset;
        string s = ObfuscatedText.Decode(text.bytes);
        return s.JsonToObject<ArenaParamBin>().arenaParamData;
    }

    /// <summary>
    /// The first text per type is kept until ResetTextImageList clears idListTexts. Carriage
    /// returns are stripped so CRLF files split into clean lines, and the type's id-to-path table
    /// is then rebuilt from the stored text.
    /// </summary>
    public void LoadTextList(UnityEngine.Object asset, TextureNamesType type)
    {
        if (this.idListTexts.ContainsKey(type.ToString()))
        {
            return;
        }

        TextAsset text = null;
        string str = string.Empty;
        
        text = asset as TextAsset;
		        str = text.GetTextUTF8().Replace ("\r", string.Empty);
        if (!this.idListTexts.ContainsKey(type.ToString()))
        {
            string key = type.ToString();
            this.idListTexts.Add(key, str);
            this.LoadTextureNames(type);
            return;
        }
    }
    
    /// <summary>
    /// Stores the raw text under the enum name in the same dictionary as the texture lists; the
    /// names of the two enums do not overlap. Unlike LoadTextList, carriage returns are kept.
    /// </summary>
    public void LoadSpriteList(UnityEngine.Object asset, SpriteTextType type)
    {
        string key = type.ToString();
        if (this.idListTexts.ContainsKey(key))
        {
            return;
        }

        TextAsset text = null;
        
        text = asset as TextAsset;
        this.idListTexts.Add(key, text.GetTextUTF8());
    }

    public void LoadLocalImageList()
    {
    }

    /// <summary>
    /// Re-initializes the icon combiner with the same size values on every call, then queues the
    /// texture for LoadConvertTextrues to pack.
    /// </summary>
    public void LoadIconTextrue(UnityEngine.Object asset)
    {
        unitTextureCombiner.Init(2048, 2048, 128, 128, ShaderFormat.RGBA);
        UnityEngine.Texture2D texture = asset as UnityEngine.Texture2D;
        this.iconsTexture.Add(texture);
    }

    /// <summary>
    /// Story banner textures use 224 by 126 cell values, unlike the 128 by 128 used for icons and
    /// thumbnails.
    /// </summary>
    public void LoadStageBannerStoryTextrue(UnityEngine.Object asset)
    {
        stageBannerStoryTextureCombiner.Init(2048, 2048, 224, 126, ShaderFormat.RGBA);
        UnityEngine.Texture2D texture = asset as UnityEngine.Texture2D;
        this.stageBannerStoryTextures.Add(texture);
    }

    public void LoadThumbnailTextrue(UnityEngine.Object asset)
    {
        thumbnailTextureCombiner.Init(2048, 2048, 128, 128, ShaderFormat.RGBA);
        UnityEngine.Texture2D texture = asset as UnityEngine.Texture2D;
        this.thumbnailTextures.Add(texture);
    }

    /// <summary>
    /// Keyed by the asset's name; the first texture with a given name wins.
    /// </summary>
    public void LoadHomeButtons(UnityEngine.Object asset)
    {
        string name = asset.name;
        if (this.homeButtonsTexture.ContainsKey(name))
        {
            return;
        }
        UnityEngine.Texture2D texture = asset as Texture2D;
        this.homeButtonsTexture.Add(name, texture);
    }
    /// <summary>
    /// The key is the lower-cased file name without extension, so an asset named "Tutorial_5.txt"
    /// is stored as "tutorial_5" and is found by GetTutorialDataList(5). The asset is parsed before
    /// the duplicate check, so repeats are parsed and then dropped.
    /// </summary>
    public void LoadTutorialData(UnityEngine.Object asset)
    {
        string key = Path.GetFileNameWithoutExtension(asset.name).ToLower();
        List<TutorialData> tutorialDatas;
        {
            TextAsset text = asset as TextAsset;
            string str = ObfuscatedText.Decode(text.bytes);
            tutorialDatas = str.JsonToObject<List<TutorialData>>();
        }
        
        if (!this.tutorialData.ContainsKey(key))
        {
            this.tutorialData.Add(key, tutorialDatas);
        }
    }

    /// <summary>
    /// チュートリアルID情報を返却	
    /// </summary>
    public List<TutorialData> GetTutorialDataList(int _tutorial_id)
    {
        // Builds the key in the same lower-case form LoadTutorialData stores, for example id 12
        // gives "tutorial_12"; null means no data for that id.
        string key = string.Format("tutorial_{0}", _tutorial_id);
        if (tutorialData.ContainsKey(key))
        {
            return tutorialData[key];
        }
        return null;
    }

    /// <summary>
    /// Packs each non-empty holding list into its combiner, registers the ids from that type's text
    /// list, and clears the list. The text list for each packed type must already be loaded,
    /// because LoadCombinerTextureNames reads idListTexts by key.
    /// </summary>
    public void LoadConvertTextrues()
    {
        try
        {
            // Only UnityException is caught around the packing steps, so other exception types
            // still reach the caller.
            if (this.iconsTexture.Any())
            {
                this.unitTextureCombiner.Init(this.iconsTexture, 128, 128, ShaderFormat.RGBA);
                this.LoadCombinerTextureNames(TextureNamesType.Icon);
                this.iconsTexture.Clear();
            }

            if (this.stageBannerStoryTextures.Any())
            {
                this.stageBannerStoryTextureCombiner.Init(this.stageBannerStoryTextures, 224, 126, ShaderFormat.RGBA);
                this.LoadCombinerTextureNames(TextureNamesType.StageBannerStory);
                this.stageBannerStoryTextures.Clear();
            }

            if (this.thumbnailTextures.Any())
            {
                this.thumbnailTextureCombiner.Init(this.thumbnailTextures,
                    128, 128, ShaderFormat.RGBA);
                this.LoadCombinerTextureNames(TextureNamesType.Thumbnail);
                this.thumbnailTextures.Clear();
            }
        }
        catch (UnityException)
        {
        }
    }
    /// <summary>
    /// Throws KeyNotFoundException when no text has been stored for the key, so LoadTextList or
    /// LoadSpriteList must have run first.
    /// </summary>
    public List<string> LoadTextList(string type)
    {
        return GetTextList(this.idListTexts[type]);
    }

    /// <summary>
    /// Splits on '\n' and drops empty lines and lines starting with '#', ';' or "//";
    /// "1,a\n#x\n\n//y\n2,b" yields ["1,a", "2,b"]. Lines are not trimmed, so leading spaces keep a
    /// comment line.
    /// </summary>
    public static List<string> GetTextList(string text)
    {
        string[] split = text.Split('\n');
        List<string> textlist = new List<string>();

        foreach (string line in split)
        {
            if (line.Length == 0)
            {
                continue;
            }
            if (line[0] == '#' || line[0] == ';')
            {
                continue;
            }
            if (line.Length >= 2 && line[0] == '/' && line[1] == '/')
            {
                continue;
            }
            textlist.Add(line);
        }

        return textlist;
    }


    public List<string> LoadTextureList(TextureNamesType type)
    {
        return this.LoadTextList(type.ToString());
    }

    /// <summary>
    /// Builds the table from text passed in rather than from idListTexts, keeping assetName as
    /// given, directory included; the table for the type is replaced, not merged.
    /// </summary>
    public void LoadTextureNameLines(TextureNamesType type, string text)
    {
        this.TextureNames[(int)type] = new Dictionary<int, string>();

        foreach (var line in GetTextList(text))
        {
            var split = line.Split(',');

            // An id that fails to parse stays 0, so a line such as "abc,x" registers under id 0
            // unless id 0 already exists; negative ids are skipped.
            int id = 0;
            try
            {
                id = int.Parse(split[0]);
            }
            catch
            {
            }

            if (id < 0)
            {
                continue;
            }

            if (this.TextureNames[(int)type].ContainsKey(id))
            {
                continue;
            }

            var assetName = split[1];
            if (assetName == string.Empty)
            {
                continue;
            }
            // Prefixes the type's folder and adds ".png": for Icon, id 12 and name "foo" the path
            // is "Icon/foo.png".
            var path = string.Format("{0}/{1}", texturePathNames[(int)type], TrimTextureAssetName(type, id, assetName));
            path += ".png";

            this.TextureNames[(int)type].Add(id, path);
        }
    }

    /// <summary>
    /// The raw asset file name is the key here, added with Dictionary.Add, so loading the same name
    /// twice throws ArgumentException.
    /// </summary>
    public void LoadStoryTextures(string _assetName, string text)
    {
        string assetPathName = Path.GetFileName(_assetName);
        storyTextrueList.Add(assetPathName, new Dictionary<string, string>());

        foreach (var line in GetTextList(text))
        {
            var split = line.Split(',');

            string id = string.Empty;
            string name = string.Empty;
            // A line with fewer than two fields is kept: indexing fails into the empty catch and
            // leaves an empty name, or an empty id as well.
            try
            {
                id = split[0];
                name = split[1];
            }
            catch
            {
            }

            if (!storyTextrueList[assetPathName].ContainsKey(id))
            {
                storyTextrueList[assetPathName].Add(id, name);
            }
        }
    }

    /// <summary>
    /// Replaces the type's table with one parsed from the stored list text. Lines need at least two
    /// comma-separated fields, a non-negative id and a non-empty name; the first line for an id
    /// wins.
    /// </summary>
    public void LoadTextureNames(TextureNamesType type)
    {
        this.TextureNames[(int)type] = new Dictionary<int, string>();
        foreach (var line in this.LoadTextureList(type))
        {
            var split = line.Split(',');

            // A non-numeric id falls back to 0 through the empty catch, so such a line can claim
            // id 0.
            int id = 0;
            try
            {
                id = int.Parse(split[0]);
            }
            catch
            {
            }

            if (split.Length < 2)
            {
                continue;
            }
            if (id < 0)
            {
                continue;
            }
            if (this.TextureNames[(int)type].ContainsKey(id))
            {
                continue;
            }

            var assetName = split[1];
            if (assetName == string.Empty)
            {
                continue;
            }
            // Only the file name without extension is kept: for Icon, "12,sub/foo.png" becomes
            // "Icon/foo.png", and HomeHelp and CommonTextures get an extra subfolder from
            // TrimTextureAssetName.
            var path = string.Format("{0}/{1}", texturePathNames[(int)type], TrimTextureAssetName(type, id, Path.GetFileNameWithoutExtension(assetName)));
            path += ".png";

            this.TextureNames[(int)type].Add(id, path);
        }
    }

    /// <summary>
    /// Returns the raw text stored by LoadSpriteList; throws KeyNotFoundException if that type was
    /// never loaded.
    /// </summary>
    public string LoadSpriteText(SpriteTextType type)
    {
        return this.idListTexts[type.ToString()];
    }



    /// <summary>
    /// Registers every id in the type's stored list, in file order, with the matching combiner;
    /// StageBannerEvent and all other types add nothing. A non-numeric id parses as 0 and is still
    /// added.
    /// </summary>
    public void LoadCombinerTextureNames(TextureNamesType type)
    {
        var typeKey = type.ToString();

        foreach (var line in this.LoadTextList(typeKey))
        {
            var split = line.Split(',');

            uint id = 0;
            try
            {
                id = uint.Parse(split[0]);
            }
            catch
            {
            }

            if (id < 0)
            {
                continue;
            }

            switch (type)
            {
                case TextureNamesType.Icon: this.unitTextureCombiner.Add(id); break;
                case TextureNamesType.StageBannerStory: stageBannerStoryTextureCombiner.Add(id); break;
                case TextureNamesType.StageBannerEvent: break;
                case TextureNamesType.Thumbnail: thumbnailTextureCombiner.Add(id); break;
                default: break;
            }
        }
    }

    /// <summary>
    /// Only HomeHelp and CommonTextures get a subfolder. CommonTextures picks it from the id range:
    /// 500 gives "boot/name", 1500 "download/name", 2500 "&lt;language&gt;/boot/name", 3500
    /// "&lt;language&gt;/download/name", and 4000 or higher is left unchanged.
    /// </summary>
    private string TrimTextureAssetName(TextureNamesType type, int imageId, string assetName)
    {
        switch (type)
        {
            case TextureNamesType.HomeHelp:
            {
                assetName = this.ed.language.ToString() + "/download/" + assetName;
                break;
            }
            case TextureNamesType.CommonTextures:
            {
                if (imageId <= ResourceManager.CommonTetureIdCommonBoot)
                {
                    assetName = "boot/" + assetName;
                    break;
                }
                if (imageId <= ResourceManager.CommonTetureIdCommonDownload)
                {
                    assetName = "download/" + assetName;
                    break;
                }
                if (imageId <= ResourceManager.CommonTetureIdLanguageBoot)
                {
                    assetName = this.ed.language.ToString() + "/boot/" + assetName;
                    break;
                }
                if (imageId <= ResourceManager.CommonTetureIdLanguageDownload)
                {
                    assetName = this.ed.language.ToString() + "/download/" + assetName;
                    break;
                }
                break;
            }
        }
        return assetName;
    }

    /// <summary>
    /// Returns an empty list when the type's table has not been built, so callers can iterate
    /// without null checks.
    /// </summary>
    public List<int> GetTextureIds(TextureNamesType type)
    {
        var textureIndex = (int)type;
        if (this.TextureNames == null || this.TextureNames[textureIndex] == null)
        {
            return new List<int>();
        }
        try
        {
            return this.TextureNames[textureIndex].Keys.ToList<int>();
        }
        catch (Exception e)
        {
        }
        return new List<int>();
    }

    /// <summary>
    /// Gives the full path built by LoadTextureNames, such as "Icon/foo.png", or an empty string
    /// when the type is not loaded or the id is absent.
    /// </summary>
    public string GetTextureAssetName(TextureNamesType type, int imageId)
    {
        int textureIndex = (int)type;
        if (this.TextureNames == null || this.TextureNames[textureIndex] == null)
        {
            return string.Empty;
        }
        try
        {
            if (!this.TextureNames[textureIndex].ContainsKey(imageId))
            {
                return string.Empty;
            }
        }
        catch (Exception e)
        {
        }
        var tex = this.TextureNames[textureIndex][imageId];

        return tex;
    }

    /// <summary>
    /// Substring search across every loaded type in enum order, returning the first path containing
    /// textureName; "foo" matches both "Icon/foo.png" and "Card/myfoo.png", and the Icon entry is
    /// found first.
    /// </summary>
    public string GetTextureAssetName(string textureName)
    {
        if (this.TextureNames == null)
        {
            return string.Empty;
        }

        try
        {
            for (int i = 0; i < (int)TextureNamesType.Count; i++)
            {
                if (this.TextureNames[i] == null)
                {
                    continue;
                }

                foreach (var pair in this.TextureNames[i])
                {
                    if (pair.Value.IndexOf(textureName) >= 0)
                    {
                        return pair.Value;
                    }
                }
            }
        }
        catch (Exception e)
        {
        }
        return string.Empty;
    }

    /// <summary>
    /// Empties the holding lists, the three combiners and both banner path lists, so a later load
    /// starts from nothing.
    /// </summary>
    public void ClearTempTextrueList()
    {
        this.iconsTexture.Clear();
        this.thumbnailTextures.Clear();
        this.unitTextureCombiner.Clear();
        this.thumbnailTextureCombiner.Clear();

        this.ClearBannerTextureCombiner();

        this.stageBannerStoryPaths.Clear();
        this.stageBannerEventPaths.Clear();
    }

    public void AddStageBannerStoryPath(string path)
    {
        this.stageBannerStoryPaths.Add(path);
    }

    public void AddStageBannerEventPath(string path)
    {
        this.stageBannerEventPaths.Add(path);
    }

    /// <summary>
    /// Loads each queued banner path in turn, waiting on each nested coroutine, then polls until
    /// every load callback has run before packing the textures and registering their ids.
    /// </summary>
    public IEnumerator LoadStageBannerStoryTextrue(Action callback)
    {
        int count = 0;
        foreach (string path in this.stageBannerStoryPaths)
        {
            string fileName = Path.GetFileName(path);
            // Each loaded asset goes through the single-asset overload, which queues it in
            // stageBannerStoryTextures for packing below.
            yield return StartCoroutine(ABRManager.instance.LoadObfuscatedTextureCoroutine(path, fileName, true, true, asset =>
                {
                    this.LoadStageBannerStoryTextrue(asset);
                    count++;
                }));
        }

        // Counts callbacks rather than coroutines, so packing waits until the count equals the
        // number of queued paths.
        while (count < this.stageBannerStoryPaths.Count)
            yield return null;

        if (this.stageBannerStoryTextures.Any())
        {
            this.stageBannerStoryTextureCombiner.Init(this.stageBannerStoryTextures, 224, 126, ShaderFormat.RGBA);
            this.LoadCombinerTextureNames(TextureNamesType.StageBannerStory);
            this.stageBannerStoryTextures.Clear();
        }

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Runs the story banner load in its own coroutine and waits for its callback before calling
    /// the caller's callback.
    /// </summary>
    public IEnumerator LoadBannerTextureCombiner(Action callback = null)
    {
        int count = 0;
        StartCoroutine(LoadStageBannerStoryTextrue(() =>
            {
                count++;
            }));

        while (count < 1)
            yield return null;

        if (callback != null)
            callback();
    }

    public void ClearBannerTextureCombiner()
    {
        this.stageBannerStoryTextures.Clear();
        this.stageBannerEventTextures.Clear();
        this.stageBannerStoryTextureCombiner.Clear();
    }

    /// <summary>
    /// Drops every id-to-path table and all stored list texts, which lets LoadTextList and
    /// LoadSpriteList accept new text for types already loaded.
    /// </summary>
    public void ResetTextImageList()
    {
        this.TextureNames = new Dictionary<int, string>[(int)TextureNamesType.Count];
        this.idListTexts.Clear();
    }

    /// <summary>
    /// Uses Object.Destroy, which frees the texture and not just the reference; map object and UX
    /// textures are released through here.
    /// </summary>
    public void UnloadTextureBinary(Texture texture)
    {
        Destroy(texture);
        texture = null;
    }

    #region MapObj
    /// <summary>
    /// Map object textures keyed by image id; they are released with Destroy, while map effect
    /// textures use Resources.UnloadAsset.
    /// </summary>
    private Dictionary<int, UnityEngine.Texture2D> mapObjTextures = new Dictionary<int, UnityEngine.Texture2D>();  //Map OBJ Textures

    public bool IsLoadedMapObjTexture(int mapObjImageId)
    {
        return mapObjTextures.ContainsKey(mapObjImageId);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException for an id already present, so check
    /// IsLoadedMapObjTexture first.
    /// </summary>
    public void AddMapObjTexture(int mapObjImageId, UnityEngine.Texture2D texture)
    {
        mapObjTextures.Add(mapObjImageId, texture);
    }

    public UnityEngine.Texture2D LoadMapObjTexture(int mapObjImageId)
    {
        if (mapObjTextures.ContainsKey(mapObjImageId))
        {
            return mapObjTextures[mapObjImageId];
        }
        return null;
    }

    public void UnloadMapObjTexture(UnityEngine.Texture texture)
    {
        UnloadTextureBinary(texture);
    }

    public void UnloadMapObjTexture(int mapObjImageId)
    {
        if (mapObjTextures.ContainsKey(mapObjImageId))
        {
            UnloadMapObjTexture(mapObjTextures[mapObjImageId]);
            mapObjTextures.Remove(mapObjImageId);
        }
    }

    /// <summary>
    /// Destroys each non-null texture while only reading the dictionary, then clears it after the
    /// loop so the enumeration is not modified mid-walk.
    /// </summary>
    public void UnloadMapObjTextureAll()
    {
        foreach (int key in mapObjTextures.Keys)
        {
            if (mapObjTextures[key] != null)
            {
                UnloadMapObjTexture(mapObjTextures[key]);
            }
        }
        mapObjTextures.Clear();
    }
    #endregion

    #region MapEff
    /// <summary>
    /// Map effect textures keyed by image id; entries are released with Resources.UnloadAsset
    /// instead of Destroy.
    /// </summary>
    private Dictionary<int, UnityEngine.Texture2D> mapEffTextures = new Dictionary<int, UnityEngine.Texture2D>();  //Map Effect Textures

    public UnityEngine.Texture2D LoadMapEffTexture(int mapEffImageId)
    {
        if (mapEffTextures.ContainsKey(mapEffImageId))
        {
            return mapEffTextures[mapEffImageId];
        }
        return null;
    }

    /// <summary>
    /// Unknown ids are ignored; a stored texture is unloaded and its entry removed.
    /// </summary>
    public void UnloadMapEffTexture(int mapEffImageId)
    {
        if (mapEffTextures.ContainsKey(mapEffImageId))
        {
            UnityEngine.Resources.UnloadAsset(mapEffTextures[mapEffImageId]);
            mapEffTextures.Remove(mapEffImageId);
        }
    }

    public void UnloadMapEffTextureAll()
    {
        foreach (int key in mapEffTextures.Keys)
        {
            if (mapEffTextures[key] != null)
            {
                UnityEngine.Resources.UnloadAsset(mapEffTextures[key]);
            }
        }
        mapEffTextures.Clear();
    }
    #endregion

    #region Create Material
    /// <summary>
    /// RGB produces an opaque material; every other format falls through to the transparent one.
    /// </summary>
    static public Material CreateMaterial(Texture2D texture, ShaderFormat format)
    {
        if (format == ShaderFormat.RGB)
        {
            return CreateMaterialRGB(texture);
        }
        return CreateMaterial(texture);
    }

    static public Material CreateMaterial(Texture2D texture)
    {
        // A new Material is created on each call, so each caller owns its own instance sharing the
        // given texture.
        Material cmat = new Material(Shader.Find("Unlit/Transparent Colored"));
        cmat.mainTexture = texture;
        return cmat;
    }

    static public Material CreateMaterialRGB(Texture2D texture)
    {
        Material cmat = new Material(Shader.Find("Unlit/Texture"));
        cmat.mainTexture = texture;
        return cmat;
    }

    #endregion

    #region Create Object
    private List<CacheMapObject> _cacheMapObjects = new List<CacheMapObject>();
    public List<CacheMapObject> cacheMapObjects
    {
        get
        {
            return _cacheMapObjects;
        }
    }
    /// <summary>
    /// Matches only plain map objects: entries flagged as effect or SpriteStudio are ignored, and
    /// null is returned when none match.
    /// </summary>
    public CacheMapObject GetCacheMapObject(int id)
    {
        return _cacheMapObjects.Find(x => x.mapObjId == id && !x.isEffect && !x.isSpriteStudio);
    }

    /// <summary>
    /// Records what a cached map object holds so Clear can release the texture from the right
    /// dictionary.
    /// </summary>
    public class CacheMapObject
    {
        public int mapObjId;
        public bool isEffect;
        public bool isSpriteStudio;
        public UnityEngine.Texture2D objTex;

        public CacheMapObject()
        {
        }

        /// <summary>
        /// Effects unload from the map effect table and plain objects from the map object table;
        /// SpriteStudio objects release nothing here. Both paths run only when a ResourceManager
        /// instance exists.
        /// </summary>
        public void Clear()
        {
            if (isEffect)
            {
                if (SingleObject<ResourceManager>.isInstance)
                {
                    SingleObject<ResourceManager>.instance.UnloadMapEffTexture(mapObjId);
                }
            }
            else if (!isSpriteStudio)
            {
                if (SingleObject<ResourceManager>.isInstance)
                {
                    SingleObject<ResourceManager>.instance.UnloadMapObjTexture(mapObjId);
                }
            }
        }
    }


    /// <summary>
    /// Parents the clone to _parent, then resets local position and scale so it sits at the
    /// parent's origin at unit scale.
    /// </summary>
    static public GameObject CreateObject(GameObject _cloneTarget, Transform _parent)
    {
        GameObject cloneObject = Instantiate(_cloneTarget) as GameObject;
        Transform trans = cloneObject.transform;
        trans.parent        = _parent;
        trans.localPosition = UnityEngine.Vector3.zero;
        trans.localScale    = UnityEngine.Vector3.one;
        return cloneObject;
    }
    /// <summary>
    /// Loads the prefab from Resources and instantiates it; when _parent is null or destroyed the
    /// object stays at the scene root, and the result is null if the prefab lacks a T component.
    /// </summary>
    static public T CreateObject<T>(string _prefabResoucePath, Transform _parent)
    {
        GameObject go = Instantiate(Resources.Load(_prefabResoucePath)) as GameObject;
        var t = go.transform;
        if (_parent)
        {
            t.parent = _parent;
        }
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Same as the string overload but clones an object already in hand; parenting happens only for
    /// a live _parent.
    /// </summary>
    static public T CreateObject<T>(GameObject _cloneTarget, Transform _parent)
    {
        GameObject cloneObject = Instantiate(_cloneTarget) as GameObject;
        Transform trans = cloneObject.transform;
        if (_parent)
        {
            trans.parent = _parent;
        }
        trans.localPosition = UnityEngine.Vector3.zero;
        trans.localScale = UnityEngine.Vector3.one;
        return cloneObject.GetComponent<T>();
    }

    /// <summary>
    /// Applies the given local position and scale after parenting, so both are relative to _parent
    /// when one is given.
    /// </summary>
    static public T CreateObject<T>(GameObject _cloneTarget, Transform _parent, UnityEngine.Vector3 _position, UnityEngine.Vector3 _scale)
    {
        GameObject cloneObject = Instantiate(_cloneTarget) as GameObject;
        Transform trans = cloneObject.transform;
        if (_parent)
        {
            trans.parent = _parent;
        }
        trans.localPosition = _position;
        trans.localScale = _scale;
        return cloneObject.GetComponent<T>();
    }

    /// <summary>
    /// Convenience overloads that fill in unit scale or a null parent and delegate to the fuller
    /// versions.
    /// </summary>
    static public T CreateObject<T>(GameObject _cloneTarget, Transform _parent, UnityEngine.Vector3 _position)
    {
        return CreateObject<T>(_cloneTarget, _parent, _position, UnityEngine.Vector3.one);
    }

    static public T CreateObject<T>(GameObject _cloneTarget)
    {
        return CreateObject<T>(_cloneTarget, null);
    }

    static public T CreateObject<T>(string _prefabResoucePath)
    {
        return CreateObject<T>(_prefabResoucePath, null);
    }

    /// <summary>
    /// アセットバンドルからアセットを読み込んでキャッシュする (GetAsset で取り出す)
    /// </summary>
    public IEnumerator Load(string _directoryPath, string _filePath)
    {
        // Returns at once when the key is already cached, so repeated calls do not start another
        // bundle load.
        string key = GetAssetCacheKey(_directoryPath, _filePath);
        if (this.downLoadResourceCaches.ContainsKey(key))
        {
            yield break;
        }
        // Only a non-null asset is cached, so after a failed load GetAsset returns null and a
        // later Load tries again.
        yield return StartCoroutine(ABRManager.instance.LoadAssetBundleCoroutine(_directoryPath, _filePath, true, false,
            (UnityEngine.Object asset) =>
            {
                if (asset != null)
                {
                    AddDownLoadResourceCache(key, asset);
                }
            }));
    }

    /// <summary>
    /// Load で読み込んだアセットを取得する (無ければ null)
    /// </summary>
    public UnityEngine.Object GetAsset(string _directoryPath, string _filePath)
    {
        // Uses the same lower-cased key as Load; returns null when Load has not completed or
        // failed.
        UnityEngine.Object asset;
        if (this.downLoadResourceCaches.TryGetValue(GetAssetCacheKey(_directoryPath, _filePath), out asset))
        {
            return asset;
        }
        return null;
    }

    /// <summary>
    /// Joins directory and file with '/' and lower-cases: ("UI", "Icon") becomes "ui/icon".
    /// </summary>
    private static string GetAssetCacheKey(string _directoryPath, string _filePath)
    {
        return (_directoryPath + "/" + _filePath).ToLower();
    }

    #endregion

    #region CardTrimming
    public DataCardTrimming GetCardTrimming(uint id, TrimmingCardType type)
    {
        return cardTrimmingDatas.GetParam(id, type);
    }
    #endregion

    /// <summary>
    /// Checks a name in three steps: listed words for the language, then spaces, then a whitelist
    /// pattern; any hit returns true, meaning the word is rejected.
    /// </summary>
    public bool IsNgWord(string lang, string targetWord)
    {
        // Both strings are upper-cased so the containment test ignores letter case: target "xAbCx"
        // contains listed word "abc".
        string fixedTargetWord = targetWord.ToUpper();

        if (ngWords.ContainsKey(lang))
        {
            foreach (string ngWord in ngWords[lang])
            {
                string fixedNGWord = ngWord.ToUpper();
                if (fixedTargetWord.Contains(fixedNGWord))
                    return true;
            }
        }

        // 半角スペースは不正
        if (fixedTargetWord.Contains(" ") || fixedTargetWord.Contains("　"))
        {
            // Both the ASCII space and the full-width space U+3000 are rejected, even though the
            // pattern below would allow ASCII space.
            return true;
        }

        // 定数文字のみ許容
        const string REGEX_STEATE_CHECK = "^[ぁ-んァ-ヶ０-９ａ-ｚＡ-Ｚ一-龠ー々、。＿ -~\\n\\r]+$";
        // The pattern allows hiragana, katakana, full-width digits and letters, a kanji range, a
        // few Japanese punctuation marks, printable ASCII and line breaks; any other character, or
        // an empty string, fails the match and is rejected.
        if (!Regex.IsMatch(targetWord, REGEX_STEATE_CHECK))
        {
            return true;
        }         

        return false;
    }

    #region UX_Sprite
    /// <summary>
    /// Path builders for UX assets; the results double as keys in the UX texture and sprite tables.
    /// </summary>
    public string GetCommonUXTextureAssetPath(string assetName)
    {
        return string.Format("UXTexture/{0}", assetName);
    }

    public string GetCommonUXSpriteAssetPath(string subFolder)
    {
        return string.Format("UXSprite/{0}", subFolder);
    }

    /// <summary>
    /// The language value appears twice: with language L and subFolder "Menu" the path is
    /// "language/L/UXSprite/Menu_L".
    /// </summary>
    public string GetLanguageUXSpriteAssetPath(string subFolder)
    {
        return string.Format("language/{0}/UXSprite/{1}_{0}", ed.language, subFolder);
    }

    /// <summary>
    /// Keyed by the asset path strings built above; Add methods throw ArgumentException on a
    /// repeated path.
    /// </summary>
    private Dictionary<string, SSController> uxSpriteList = new Dictionary<string, SSController>();
    private Dictionary<string, Texture2D> uxTextureList = new Dictionary<string, Texture2D>();

    public bool IsLoadedUXTexture(string assetPath)
    {
        return uxTextureList.ContainsKey(assetPath);
    }

    public bool IsLoadedUXSprite(string assetPath)
    {
        return uxSpriteList.ContainsKey(assetPath);
    }

    public void AddUXTexture(string assetPath, UnityEngine.Texture2D texture)
    {
        uxTextureList.Add(assetPath, texture);
    }

    public void AddUXSprite(string assetPath, SSController controller)
    {
        uxSpriteList.Add(assetPath, controller);
    }

    public Texture2D LoadUXTexture(string assetPath)
    {
        Texture2D t;
        if (uxTextureList.TryGetValue(assetPath, out t))
        {
            return t;
        }
        return null;
    }

    public SSController LoadUXSprite(string assetPath)
    {
        SSController c;
        if (uxSpriteList.TryGetValue(assetPath, out c))
        {
            return c;
        }
        return null;
    }

    /// <summary>
    /// Destroys the texture through UnloadTextureBinary before removing its entry; unknown paths
    /// are ignored.
    /// </summary>
    public void UnloadUxTexture(string assetPath)
    {
        if (this.uxTextureList.ContainsKey(assetPath))
        {
            UnloadTextureBinary(this.uxTextureList[assetPath]);
            this.uxTextureList[assetPath] = null;

            this.uxTextureList.Remove(assetPath);
        }
    }
    /// <summary>
    /// Only drops the entry; the SSController is not destroyed here.
    /// </summary>
    public void UnloadUxSprite(string assetPath)
    {
        if (this.uxSpriteList.ContainsKey(assetPath))
        {
            this.uxSpriteList[assetPath] = null;

            this.uxSpriteList.Remove(assetPath);
        }
    }

    public void UnloadCommonUxTexture(string assetName)
    {
        UnloadUxTexture(this.GetCommonUXTextureAssetPath(assetName));
    }

    public void UnloadCommonUxSprite(string assetName, string subFolder)
    {
        UnloadUxSprite(this.GetCommonUXSpriteAssetPath(subFolder));
    }

    public void UnloadLanguageUxSprite(string assetName, string subFolder)
    {
        UnloadUxSprite(this.GetLanguageUXSpriteAssetPath(subFolder));
    }

    /// <summary>
    /// Iterates a copy of the keys because entries are assigned null inside the loop, which would
    /// otherwise invalidate the enumeration.
    /// </summary>
    public void UnloadAllUxTextures()
    {
        foreach (string key in this.uxTextureList.Keys.ToList())
        {
            if (this.uxTextureList[key] != null)
            {
                UnloadTextureBinary(this.uxTextureList[key]);
                this.uxTextureList[key] = null;
            }
        }
        this.uxTextureList.Clear();
    }

    /// <summary>
    /// Only clears references; no sprite controller is destroyed.
    /// </summary>
    public void UnloadAllUxSprites()
    {
        foreach (string key in this.uxSpriteList.Keys.ToList())
        {
            if (this.uxSpriteList[key] != null)
            {
                this.uxSpriteList[key] = null;
            }
        }
        this.uxSpriteList.Clear();
    }
    #endregion

    #region 文字画像
    /// <summary>
    /// Builds language-specific paths from ExternalData's language, e.g.
    /// "Language/L/StringTextures/name" for language L.
    /// </summary>
    public string GetStringTextureAssetPath(string assetName)
    {
        return string.Format("Language/{0}/StringTextures/{1}", ed.language, assetName);
    }

    public string GetEventBannerAssetPath(string assetName)
    {
        return string.Format("Language/{0}/StageBannerEvent/{1}", ed.language, assetName);
    }
    
    
    #endregion
}
