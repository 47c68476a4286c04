/*
 * Collects asset names for unit sprites, unit textures, unit animations, effects, cut-ins and
 * backgrounds, loads them through ResourceManager into per-category caches, and hands them out by
 * name. Callers first register base names with the Add methods, which append a category suffix and
 * drop duplicates. A Load coroutine (or LoadAll for five of the categories) then empties that
 * category's cache and refills it from the matching name list, checking each name against an
 * ExternalData manifest list. Each cached value is a Module wrapper around the loaded asset, or
 * null when the name was missing from the manifest or the asset was not found. The Is and Get
 * methods rebuild the same suffixed key, Get falls back to an Error method when the entry is
 * absent or null, and OnDestroy releases every cached module.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SpriteStudio = SpriteStudioForUnity;

/// <summary>スプライトリソースマネージャ</summary>
public class SpriteResourceManager : SingleObject<SpriteResourceManager>
{
	/// <summary>強い敵名前付与文字</summary>
	public const string cAddUnitName		= "_mock";
	/// <summary>強い敵専用付与文字</summary>
	public const string cAddUniqueName		= ":u";
	/// <summary>強い敵名前付与強い敵文字</summary>
	public const string cAddUniqueUnitName	= cAddUnitName + cAddUniqueName;
	/// <summary>テクスチャ名付与文字</summary>
	public const string cAddTexName			= "_unit";
	/// <summary>アニメーション名付与文字</summary>
	public const string cAddAnimName		= "";
	/// <summary>エフェクト名付与文字</summary>
	public const string cAddEfName			= "_effect";
	/// <summary>CutIn名付与文字</summary>
	public const string cAddCutInName		= "_cutin";
	/// <summary>レアCutIn名付与文字</summary>
	public const string cAddRareCutInName	= "_rarecutin";
	/// <summary>Chain名付与文字</summary>
	public const string cAddChainName		= "_chain";
	/// <summary>背景名付与文字</summary>
	public const string cAddBgName			= "";

//		Sprite file information

	/// <summary>ユニットのスプライトリソース</summary>
	private Dictionary<string, Sprite> units = new Dictionary<string, Sprite>();
	/// <summary>ユニットのテクスチャリソース</summary>
	private Dictionary<string, Texture> uTexs = new Dictionary<string, Texture>();
	/// <summary>ユニットのアニメーションリソース</summary>
	private Dictionary<string, Animation> uAnims = new Dictionary<string, Animation>();
	/// <summary>エフェクトのリソース</summary>
	private Dictionary<string, Effect> effects = new Dictionary<string, Effect>();
	/// <summary>カットインのリソース</summary>
	private Dictionary<string, CutIn> cutins = new Dictionary<string, CutIn>();
	/// <summary>背景のリソース</summary>
	private Dictionary<string, Sprite> bgs = new Dictionary<string, Sprite>();

	/// <summary>ユニット情報リスト</summary>
	private List<string> unitList = new List<string>();
	/// <summary>ユニットのテクスチャリスト</summary>
	private List<string> uTexList = new List<string>();
	/// <summary>ユニットのアニメーション情報リスト</summary>
	private List<string> uAnimList = new List<string>();
	/// <summary>エフェクト情報リスト</summary>
	private List<string> efList = new List<string>();
	/// <summary>キャラクター情報リスト</summary>
	private List<string> cutinList = new List<string>();
	/// <summary>背景情報リスト</summary>
	private List<string> bgList = new List<string>();

	/// <summary>アニメーションのインスタンス格納型</summary>
	private System.Type animationType = typeof(Animation);
	/// <summary>エフェクトのインスタンス格納型</summary>
	private System.Type effectType = typeof(Effect);
	/// <summary>カットインのインスタンス格納型</summary>
	private System.Type cutinType = typeof(CutIn);
//		Properties  /////////////////////////////

	/// <summary>ユニットリソースのファイルパス</summary>
	private string UnitPath			{ get { return "Sprite/Unit/Sprite/"; } }
	/// <summary>テクスチャリソースのファイルパス</summary>
	private string UnitTexPath		{ get { return "Sprite/Unit/Textures/"; } }
	/// <summary>アニメーションリソースのファイルパス</summary>
	private string UnitAnimPath		{ get { return "Sprite/Unit/MockAnimations/"; } }
	/// <summary>エフェクトリソースのファイルパス</summary>
	private string EffectPath		{ get { return "Sprite/Effect/"; } }
	/// <summary>カットインリソースのファイルパス</summary>
	private string CutInPath		{ get { return "CutIn/"; } }
	/// <summary>背景のファイルパス</summary>
	private string BgPath			{ get { return "Sprite/Bg/Sprite/"; } }
	/// <summary>共通バンドルファイル名</summary>
	public string CommonName		{ get { return "common"; } }
//		Functions  /////////////////////////////

	/// <summary>SpriteStudioオブジェクトから独自オブジェクトを作成</summary>
	/// <param name="target">SSControllerの親オブジェクト</param>
	public static T CreateControllerObject<T>( SpriteStudio.SSController target ) where T : SpriteController
	{
		// Unity's overloaded bool test treats both a null reference and a destroyed SSController
		// as false, so either case returns null before any GameObject is created.
		if( !target ) { return null; }
		// Creates a new GameObject carrying the target's name, with a T component added at
		// construction, and takes that component as the wrapper.
		T spCtrl	= new GameObject( target.name, typeof(T) ).GetComponent<T>();

		spCtrl.enabled	= true;
		Transform sscTrans	= target.cachedTransform;

		// Reparents the SpriteStudio object under the wrapper and resets its local position, scale
		// and rotation, so it sits exactly at the wrapper's origin and placement is done by moving
		// the wrapper.
		sscTrans.parent			 = spCtrl.cacheTrans;
		sscTrans.localPosition	 = Vector3.zero;
		sscTrans.localScale		 = Vector3.one;
		sscTrans.localRotation	 = Quaternion.identity;

		// The wrapper receives the SSController as its root only after reparenting; the returned T
		// is the new parent object, not the target.
		spCtrl.SetRoot( target );
		return spCtrl;
	}
//		Unity function  /////////////////////////

	void Awake ()
	{
		// Parents the manager under the GameManager object when one exists; otherwise it stays
		// where it was created.
		if( GameManager.instance ) {
			transform.parent = GameManager.instance.transform;
		}
	}

	void Start ()
	{
		GetGameObject().SetActive( false );
	}
	/// <summary>オブジェクトデストロイ</summary>
	void OnDestroy ()
	{
		// The six caches are released in turn; values are iterated as Module so one helper covers
		// every module type, and null entries left by failed loads are skipped inside
		// SafeModuleDestroy.
		foreach( Module module in units.Values ) {
			SafeModuleDestroy( module );
		}
		units.Clear();
		foreach( Module module in uTexs.Values ) {
			SafeModuleDestroy( module );
		}
		uTexs.Clear();
		foreach( Module module in uAnims.Values ) {
			SafeModuleDestroy( module );
		}
		uAnims.Clear();
		foreach( Module module in effects.Values ) {
			SafeModuleDestroy( module );
		}
		effects.Clear();
		foreach( Module module in cutins.Values ) {
			SafeModuleDestroy( module );
		}
		cutins.Clear();
		foreach( Module module in bgs.Values ) {
			SafeModuleDestroy( module );
		}
		bgs.Clear();
	}
	/// <summary>モジュール破棄関数</summary>
	/// <param name="module">モジュールのインスタンスデータ</param>
	private void SafeModuleDestroy (Module module)
	{
		// Null entries are normal here, because _Load stores null for names missing from the
		// manifest or whose asset lookup failed.
		if( module != null ) {
			module.Destroy();
		}
	}

//		Functions  /////////////////////////////

	/// <summary>強い敵ユニットであるかがどうか判定</summary>
	public bool IsUniqueUnit (string mock_name)
	{
		// Looks up the suffixed name in the unit sprite manifest, e.g. "goblin" becomes
		// "goblin_mock:u"; it reads the manifest only, not the loaded units cache.
		return ExternalData.getSSUnitSpriteList.Contains( mock_name + cAddUniqueUnitName );
	}
	/// <summary>ユニット情報をリストへ追加</summary>
	/// <param name="name">モジュール名</param>
	public void Add_Unit (string name)
	{
		// The compound assignment rewrites the local parameter before the Contains test, so both
		// the check and the Add use the suffixed name, e.g. "goblin" becomes "goblin_mock"; a
		// repeat call adds nothing, which keeps keys unique when _Load later calls Dictionary.Add.
		if( !unitList.Contains( name += cAddUnitName ) ) {
			unitList.Add( name );
		}
	}
	/// <summary>テクスチャ情報をリストへ追加</summary>
	public void Add_UnitTexture (string name)
	{
		// Same pattern with the "_unit" suffix, so "goblin" is stored as "goblin_unit".
		if( !uTexList.Contains( name += cAddTexName ) ) {
			uTexList.Add( name );
		}
	}
	/// <summary>アニメーション情報をリストへ追加</summary>
	public void Add_UnitAnimation (string name)
	{
		// The animation suffix is empty, so the name is stored unchanged and this only removes
		// duplicates.
		if( !uAnimList.Contains( name += cAddAnimName ) ) {
			uAnimList.Add( name );
		}
	}
	/// <summary>エフェクト情報をリストへ追加</summary>
	public void Add_Effect (string name)
	{
		if( !efList.Contains( name += cAddEfName ) ) {
			efList.Add( name );
		}
	}
	/// <summary>カットイン情報をリストへ追加</summary>
	public void Add_CutIn (string name)
	{
		// Cut-ins, rare cut-ins and chains share cutinList and later the cutins cache; only the
		// suffix ("_cutin", "_rarecutin", "_chain") turns one name "x" into three distinct keys.
		if( !cutinList.Contains( name += cAddCutInName ) ) {
			cutinList.Add( name );
		}
	}
	/// <summary>レアカットイン情報をリストへ追加</summary>
	public void Add_RareCutIn (string name)
	{
		if( !cutinList.Contains( name += cAddRareCutInName ) ) {
			cutinList.Add( name );
		}
	}
	/// <summary>チェイン情報をリストへ追加</summary>
	public void Add_Chain (string name)
	{
		if( !cutinList.Contains( name += cAddChainName ) ) {
			cutinList.Add( name );
		}
	}
	/// <summary>背景情報をリストへ追加</summary>
	public void Add_Bg (string name)
	{
		// The background suffix is empty, so the background name itself becomes the key.
		if( !bgList.Contains( name += cAddBgName ) ) {
			bgList.Add( name );
		}
	}

	/// <summary>リストをクリア</summary>
	public void ListClear ()
	{
		// Clears only the name lists; loaded caches stay until the next Load of each category
		// empties them.
		unitList.Clear();
		uTexList.Clear();
		uAnimList.Clear();
		efList.Clear();
		cutinList.Clear();
		bgList.Clear();
	}

	////////////////////////////

	/// <summary>ユニットスプライトリソースロード</summary>
	public IEnumerator Load_Unit ()
	{
		// Inside this class Sprite, Texture and Animation name the nested module classes, hiding
		// the UnityEngine types of the same name. Only the unit load passes true for the unique
		// search.
		return _Load<Sprite>( unitList, UnitPath, units, true, ExternalData.getSSUnitSpriteList );
	}
	/// <summary>ユニットテクスチャリソースロード</summary>
	public IEnumerator Load_UnitTexture ()
	{
		return _Load<Texture>( uTexList, UnitTexPath, uTexs, false, ExternalData.getSSUnitTextureList );
	}
	/// <summary>ユニットアニメーションリソースロード</summary>
	public IEnumerator Load_UnitAnimation ()
	{
		return _Load<Animation>( uAnimList, UnitAnimPath, uAnims, false, ExternalData.getSSUnitMotionList );
	}
	/// <summary>エフェクトリソースロード</summary>
	public IEnumerator Load_Effect ()
	{
		return _Load<Effect>( efList, EffectPath, effects, false, ExternalData.getSSEffectList );
	}
	/// <summary>カットインリソースロード</summary>
	public IEnumerator Load_CutIn ()
	{
		// Cut-ins, rare cut-ins and chains all load in this one pass from cutinList, checked
		// against the cut-in texture manifest.
		return _Load<CutIn>( cutinList, CutInPath, cutins, false, ExternalData.getSSCutInTextureList );
	}
	/// <summary>背景リソースロード</summary>
	public IEnumerator Load_Bg ()
	{
		return _Load<Sprite>( bgList, BgPath, bgs, false, ExternalData.getSSBgSpriteList );
	}

	////////////////////////////

	/// <summary>ロードコルーチン（ジェネリック）</summary>
	/// <param name="list">リスト</param>
	/// <param name="path">ファイルパス</param>
	/// <param name="cache">キャッシュテーブルのインスタンス</param>
	/// <param name="uniqueSearch">検索名候補</param>
	/// <param name="check">存在チェックリスト</param>
	private IEnumerator _Load<T>( List<string> list, string path, Dictionary<string, T> cache, bool uniqueSearch, List<string> check ) where T : class, Module, new()
	{
		System.Type type	= typeof(T);	// ジェネリック処理用
		// キャッシュテーブルを初期化する。
		if( cache == null )	{
			cache = new Dictionary<string, T>();
		}
		// Because _Load is an iterator, this reset runs only when the coroutine is first advanced,
		// not when a Load method is called; modules are destroyed before Clear so their assets are
		// released rather than just dropped.
		foreach( string name in cache.Keys ) {
			if( cache[ name ] != null ) {
				cache[ name ].Destroy();
			}
		}
		cache.Clear();

		// searchName carries over between iterations, but it is read only when isUnique was set in
		// the same iteration, which also assigns it.
		string searchName	= "";
		// 数値つきの共通リストからアイテムをリスト分取り出す。（ファイル先行読み込み
		foreach( string listName in list ) {
			// 更新ファイル確認
			bool isUnique = false;
			{
				// For a registered "goblin:u" the list name is "goblin:u_mock", the last ":u" is
				// at index 6, searchName becomes "goblin", and the entry counts as unique when the
				// manifest lists "goblin_mock".
				if( uniqueSearch == true ) {
					// 名前（アニメーション名を除く）
					int index = listName.LastIndexOf( cAddUniqueName );
					if( 0 <= index ) {
						// 検索候補
						searchName = listName.Substring( 0, index );
						// 検索
						if( check.Contains( searchName + cAddUnitName ) ) {
							isUnique = true;
						}
					}
				}
				// A unique name skips the manifest test on its full name; otherwise, including a
				// ":u" name whose base is not listed, the full list name must appear in the
				// manifest.
				if( !isUnique ) {
					if( check.Contains( listName ) == false ) {
						// 存在チェック実施
						Debug.LogError( "not exist in Manifest Data !! :" + listName );
						// A null entry records the miss, so the Is methods still report the key
						// and the Get methods fall through to their Error fallback.
						cache.Add( listName, null );
						continue;
					}
				}
			}

			// アセットバンドルからロードする
			//	アセットバンドル取得
			string directoryPath = path + listName;
			// For a unique unit the directory keeps the full name but the file points at the base
			// unit, e.g. directory "Sprite/Unit/Sprite/goblin:u_mock" with file
			// "Sprite/Unit/Sprite/goblin_mock"; otherwise the empty animation suffix makes the
			// file path equal the directory path.
			string filePath = 
				(isUnique)
				? 
				path + searchName + cAddUnitName
				:
				directoryPath + cAddAnimName;
			if( filePath[ 0 ] == '/' ) {
				filePath = filePath.Substring( 1 );
			}
			//	バンドルロード
			yield return ResourceManager.instance.Load( directoryPath, filePath );
			//	Assetを取得する
			Object asset = ResourceManager.instance.GetAsset( directoryPath, filePath );
			// A null asset after the Load yield means the bundle did not supply it; the unique
			// flag and both paths are logged and a null entry is stored, as for a manifest miss.
			if( asset == null )	{
				// リソースが存在しない
				Debug.LogError( isUnique );
				Debug.LogError( directoryPath );
				Debug.LogError( filePath );
				cache.Add( listName, null );
				continue;
			}
			// new T() is why T needs a parameterless constructor; Set takes what the module needs
			// from the asset, and an asset of the wrong kind leaves the module's field null while
			// the entry itself is non-null.
			T val = new T();
			val.Set( asset );
			cache.Add( listName, val );
		}

		// ファイルは読み終わった
		// 失敗した場合は null が入っているので続行する
		yield break;
	}

	/// <summary>すべてのロードリクエスト</summary>
	public IEnumerator LoadAll ()
	{
		// ユーザーデータの初期化
		SpriteUserSettingManager.ResetUserDataDetail();

		// すべてをロードする
		IEnumerator routine = null;

		// Each sub-load is pumped by hand and every value it yields is passed up, so the five
		// categories load one after another inside the caller's single coroutine: units, textures,
		// animations, effects, then cut-ins.
		routine = Load_Unit();
		while( routine.MoveNext() ) {
			yield return routine.Current;
		}
		routine = Load_UnitTexture();
		while( routine.MoveNext() ) {
			yield return routine.Current;
		}
		routine = Load_UnitAnimation();
		while( routine.MoveNext() ) {
			yield return routine.Current;
		}
		routine = Load_Effect();
		while( routine.MoveNext() ) {
			yield return routine.Current;
		}
		routine = Load_CutIn();
		while( routine.MoveNext() ) {
			yield return routine.Current;
		}
	}

	////////////////////////////

	/// <summary>ユニットスプライトがあるかどうか</summary>
	public bool IsUnitSprite (string name)
	{
		// Also true for names whose load failed, because failures are stored as null values under
		// the same key.
		return units.ContainsKey( name + cAddUnitName );
	}
	/// <summary>ユニットテクスチャがあるかどうか</summary>
	public bool IsUnitTexture (string name)
	{
		return uTexs.ContainsKey( name + cAddTexName );
	}
	/// <summary>ユニットアニメーションがあるかどうか</summary>
	public bool IsUnitAnimation (string name)
	{
		return uAnims.ContainsKey( name + cAddAnimName );
	}
	/// <summary>エフェクトがあるかどうか</summary>
	public bool IsEffect (string name)
	{
		return effects.ContainsKey( name + cAddEfName );
	}
	/// <summary>カットインがあるかどうか</summary>
	public bool IsCutIn (string name)
	{
		// The three cut-in kinds share one cache and differ only in suffix.
		return cutins.ContainsKey( name + cAddCutInName );
	}
	/// <summary>レアカットインがあるかどうか</summary>
	public bool IsRareCutIn (string name)
	{
		return cutins.ContainsKey( name + cAddRareCutInName );
	}
	/// <summary>チェインがあるかどうか</summary>
	public bool IsChain (string name)
	{
		return cutins.ContainsKey( name + cAddChainName );
	}
	/// <summary>背景があるかどうか</summary>
	public bool IsBg (string name)
	{
		return bgs.ContainsKey( name + cAddBgName );
	}

	////////////////////////////

	/// <summary>ユニットスプライトを取得</summary>
	public SpriteStudio.SSController GetUnitSprite (string name)
	{
		string searchKeyName;
		// The key is assigned inside the condition and reused for the lookup; both a missing key
		// and a null entry from a failed load lead to ErrorSprite.
		if( units.ContainsKey( searchKeyName = name + cAddUnitName ) && units[ searchKeyName ] != null ) {
			return units[ searchKeyName ].root;
		} else {
			return ErrorSprite( name );
		}
	}
	/// <summary>ユニットテクスチャを取得</summary>
	public Texture2D GetUnitTexture (string name)
	{
		string searchKeyName;
		if( uTexs.ContainsKey( searchKeyName = name + cAddTexName ) && uTexs[ searchKeyName ] != null ) {
			return uTexs[ searchKeyName ].tex;
		} else {
			return ErrorTexture( name );
		}
	}
	/// <summary>ユニットアニメーションを取得</summary>
	public SSTRData GetUnitAnimation (string name)
	{
		string searchKeyName;
		if( uAnims.ContainsKey( searchKeyName = name + cAddAnimName ) && uAnims[ searchKeyName ] != null ) {
			// The module's SSTRData can itself be null when the loaded object had no such
			// component.
			return uAnims[ searchKeyName ].anim;
		} else {
			return ErrorAnimation( name );
		}
	}
	/// <summary>エフェクトを取得</summary>
	public SpriteStudio.SSController GetEffect (string name)
	{
		string searchKeyName;
		if( effects.ContainsKey( searchKeyName = name + cAddEfName ) && effects[ searchKeyName ] != null ) {
			return effects[ searchKeyName ].root;
		} else {
			return ErrorEffect( name );
		}
	}
	/// <summary>カットインを取得</summary>
	public Texture2D GetCutIn (string name)
	{
		string searchKeyName;
		if( cutins.ContainsKey( searchKeyName = name + cAddCutInName ) && cutins[ searchKeyName ] != null ) {
			return cutins[ searchKeyName ].tex;
		} else {
			return ErrorCutIn( name );
		}
	}
	/// <summary>レアカットインを取得</summary>
	public Texture2D GetRareCutIn (string name)
	{
		string searchKeyName;
		if( cutins.ContainsKey( searchKeyName = name + cAddRareCutInName ) && cutins[ searchKeyName ] != null ) {
			return cutins[ searchKeyName ].tex;
		} else {
			return ErrorRareCutIn( name );
		}
	}
	/// <summary>チェインを取得</summary>
	public Texture2D GetChain (string name)
	{
		string searchKeyName;
		if( cutins.ContainsKey( searchKeyName = name + cAddChainName ) && cutins[ searchKeyName ] != null ) {
			return cutins[ searchKeyName ].tex;
		} else {
			return ErrorChain( name );
		}
	}
	/// <summary>背景を取得</summary>
	public SpriteStudio.SSController GetBg (string name)
	{
		string searchKeyName;
		if( bgs.ContainsKey( searchKeyName = name + cAddBgName ) && bgs[ searchKeyName ] != null ) {
			return bgs[ searchKeyName ].root;
		} else {
			return ErrorBg( name );
		}
	}

	////////////////////////////

	/// <summary>ユニットスプライトロード失敗時のダミーオブジェクト取得</summary>
	private SpriteStudio.SSController ErrorSprite (string name)
	{
		// Any loaded unit stands in for the missing one: the first non-null module found is used,
		// and Dictionary enumeration order is not defined, so which unit is not fixed. Its root
		// may still be null if that asset had no SSController, and with no loaded units the result
		// is null.
		foreach( Sprite sprite in units.Values ) {
			if( sprite != null ) {
				return sprite.root;
			}
		}
		return null;
	}
	/// <summary>ユニットテクスチャロード失敗時のダミーオブジェクト取得</summary>
	private Texture2D ErrorTexture (string name)
	{
		// A missing or failed texture entry yields Unity's built-in white texture instead of null.
		return Texture2D.whiteTexture;
	}
	/// <summary>ユニットアニメーションロード失敗時のダミーオブジェクト取得</summary>
	private SSTRData ErrorAnimation (string name)
	{
		// Missing animations, effects, cut-ins, rare cut-ins and chains all return null, so
		// callers of those Get methods must test the result.
		return null;
	}
	/// <summary>エフェクトロード失敗時のダミーオブジェクト取得</summary>
	private SpriteStudio.SSController ErrorEffect (string name)
	{
		return null;
	}
	/// <summary>カットインロード失敗時のダミーオブジェクト取得</summary>
	private Texture2D ErrorCutIn (string name)
	{
		return null;
	}
	/// <summary>レアカットインロード失敗時のダミーオブジェクト取得</summary>
	private Texture2D ErrorRareCutIn (string name)
	{
		return null;
	}
	/// <summary>チェインロード失敗時のダミーオブジェクト取得</summary>
	private Texture2D ErrorChain (string name)
	{
		return null;
	}
	/// <summary>背景ロード失敗時のダミーオブジェクト取得</summary>
	private SpriteStudio.SSController ErrorBg (string name)
	{
		// Same fallback as ErrorSprite, drawn from the background cache.
		foreach( Sprite sprite in bgs.Values ) {
			if( sprite != null ) {
				return sprite.root;
			}
		}
		return null;
	}


	/// <summary>モジュールインターフェイス</summary>
	public interface Module
	{
		/// <summary>
		/// Called by _Load before a cache is cleared and by OnDestroy, to release what the module
		/// holds.
		/// </summary>
		void Destroy();
		/// <summary>
		/// Asset extension of the module kind: ".prefab" for animations and sprites, ".png" for
		/// textures.
		/// </summary>
		string extension { get; }
		/// <summary>
		/// Receives the object returned by ResourceManager.GetAsset and keeps the part the module
		/// needs.
		/// </summary>
		void Set( Object obj );
	}

	/// <summary>アニメーションがアセットバンドルから切り出さないタイプのモジュール</summary>
	public class Animation : Module
	{
		/// <summary>アニメーション情報</summary>
		public SSTRData anim;

		/// <summary>破棄関数</summary>
		public void Destroy ()
		{
			// Only drops the reference; nothing is unloaded for animation data.
			anim = null;
		}

		/// <summary>モジュールの拡張子</summary>
		public string extension	{ get { return ".prefab"; } }

		/// <summary>インスタンスを設定</summary>
		public void Set( Object obj )
		{
			// Only a GameObject asset is accepted; its SSTRData component becomes the animation
			// data, and any other object leaves anim null.
			GameObject go = obj as GameObject;
			if( go != null ) {
				anim = go.GetComponent<SSTRData>();
			}
		}
	}
	/// <summary>テクスチャのモジュール</summary>
	public class Texture : Module
	{
		/// <summary>テクスチャ情報</summary>
		public Texture2D tex;

		/// <summary>破棄関数</summary>
		public void Destroy ()
		{
			// Unity's bool test skips a null or destroyed texture before Resources.UnloadAsset
			// releases it.
			if( tex ) {
				Resources.UnloadAsset( tex );
			}
			tex = null;
		}

		/// <summary>モジュールの拡張子</summary>
		public string extension	{ get { return ".png"; } }

		/// <summary>インスタンスを設定</summary>
		public void Set( Object obj )
		{
			// The as cast leaves tex null when the asset is not a Texture2D; CutIn inherits this,
			// so cut-in textures load and unload the same way.
			tex = obj as Texture2D;
		}
	}
	/// <summary>スプライトのモジュール</summary>
	public class Sprite : Module
	{
		/// <summary>スプライト情報</summary>
		public SpriteStudio.SSController root;

		/// <summary>破棄関数</summary>
		public void Destroy ()
		{
			// Free is called on the SSController before the reference is dropped.
			if( root ) {
				root.Free();
			}
			root = null;
		}

		/// <summary>モジュールの拡張子</summary>
		public string extension	{ get { return ".prefab"; } }

		/// <summary>インスタンスを設定</summary>
		public void Set( Object obj )
		{
			// The loaded GameObject's SSController component becomes the root; Effect inherits
			// this, so effects load the same way as sprites.
			GameObject go = obj as GameObject;
			if( go != null ) {
				root = go.GetComponent<SpriteStudio.SSController>();
			}
		}
	}
	/// <summary>エフェクトのモジュール</summary>
	public class Effect : Sprite
	{
	}
	/// <summary>カットインのモジュール</summary>
	public class CutIn : Texture
	{
	}
}
