/*
 * Plays CRI Atom cues from the "nrb" cue sheet through one CriAtomSource per AudioCategory, all
 * added to this GameObject, with volumes read from and saved to ExternalData. Start sets up the
 * CRI objects once through the static isInitialized flag, builds a case-insensitive cue-name
 * lookup and creates the sources. The Play methods resolve names through TrimCueName before
 * playing, and Update polls the VOICE source to fire a one-shot callback. Static helpers write and
 * check .acf/.acb/.awb files in the cache folder that Start points CriAtom at, and OnDestroy tears
 * everything down and clears the flag.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CriAudioManager : SingleObject< CriAudioManager > {

	public enum AudioCategory {
		BGM = 0,
		SE = 1,
		JG = 2,
		VOICE = 3,
	};

	[SerializeField] private CriAtom _criware;
	[SerializeField] private GameObject _errorHandler;
	[SerializeField] private GameObject _initializer;
	private CriAtom criware;
	private GameObject errorHandler;
	private GameObject initializer;

	private const string dataOutputFolder = "/CriAudio/";
	private const string assetBundlePath = "CriAudio/";
	private Dictionary<AudioCategory, CriAtomSource> atomSourceDic = new Dictionary<AudioCategory, CriAtomSource>();

	/* クロスフェード */
	private const int crossFadeTime = 500;

	/// <summary>
	/// Static, so it is shared by every instance: only the first Start creates the CRI objects, and
	/// OnDestroy resets it so a later instance sets them up again.
	/// </summary>
	private static bool isInitialized = false;
	public static bool IsInitialized() { return isInitialized; }

	private AudioCategory audioCategory;
	/// <summary>
	/// Holds one pending VOICE callback; Update calls it once when the VOICE source reaches PlayEnd
	/// and then clears it.
	/// </summary>
	private System.Action audioCallback;

	private string cueSheetName = "nrb";
	private List<string> cueNameList = new List<string>();
	/// <summary>
	/// Maps each lowercased cue name to its spelling in the cue sheet, for example "title_bgm" to
	/// "Title_BGM".
	/// </summary>
	private Dictionary<string, string> cueNameDictionary = new Dictionary<string, string>();
	// Use this for initialization
	protected void Start ()
	{
		// assetsPath is set before Setup so CriAtom reads from the same cache folder the Deploy
		// methods write to.
		if (!isInitialized) {
			isInitialized = true;
			initializer = Object.Instantiate (_initializer) as GameObject;
			errorHandler = Object.Instantiate (_errorHandler) as GameObject;
			criware = Object.Instantiate (_criware) as CriAtom;
			criware.assetsPath = GetDataPath  ();
			criware.Setup();
		}

		// If the cue sheet isn't loaded, acb is null and both lookups stay empty, so TrimCueName
		// returns names unchanged. Two cue names that differ only by case would make
		// Dictionary.Add throw.
		CriAtomExAcb acb = CriAtom.GetAcb (cueSheetName);
		if (acb != null) {
			CriAtomEx.CueInfo[] cueInfos = acb.GetCueInfoList ();
			foreach (CriAtomEx.CueInfo cueInfo in cueInfos) {
				cueNameList.Add (cueInfo.name);
				cueNameDictionary.Add (cueInfo.name.ToLower (), cueInfo.name);
			}
		}

		// Sources already in atomSourceDic are reused. BGM gets a fader with fade-in and fade-out
		// of crossFadeTime, so changing the BGM cue cross-fades.
		foreach( AudioCategory category in System.Enum.GetValues(typeof(AudioCategory)) ){
			CriAtomSource atomSource;
			if(!atomSourceDic.ContainsKey(category)){
				atomSource = gameObject.AddComponent<CriAtomSource>();
				atomSource.cueSheet = cueSheetName;
				atomSource.cueName = string.Empty;
				atomSource.use3dPositioning = false;
				atomSourceDic.Add(category, atomSource);
			}else{
				atomSource = atomSourceDic[category];
			}

			if( category == AudioCategory.BGM ){
				atomSource.player.AttachFader();
				atomSource.player.SetFadeInTime(crossFadeTime);
				atomSource.player.SetFadeOutTime(crossFadeTime);
			}
		}
	}

	protected void Update()
	{
		if( audioCallback != null ){
			// Status is checked every frame. A later PlayVOICE without a callback leaves an
			// earlier callback in place, which then fires when that newer voice ends.
			if( GetAtomSource(AudioCategory.VOICE).status == CriAtomSource.Status.PlayEnd ) {
				audioCallback();
				audioCallback = null;
			}
		}
	}

	/// <summary>
	/// Get AtomSource from AudioCategory.
	/// </summary>
	private CriAtomSource GetAtomSource( AudioCategory _category )
	{
		// Creates a missing source lazily, but without the use3dPositioning setting or the BGM
		// fader that Start applies.
		CriAtomSource atomSource = null;
		if(!atomSourceDic.ContainsKey(_category)){
			atomSource = gameObject.AddComponent<CriAtomSource>();
			atomSource.cueSheet = cueSheetName;
			atomSource.cueName = string.Empty;
			atomSourceDic.Add(_category, atomSource);
		}else{
			atomSource = atomSourceDic[_category];
		}
		
		audioCategory = _category;
		
		return atomSource;
	}

	public string TrimCueName(string _cueName)
	{
		string outValue;
		// Lookup is case-insensitive, so "TITLE_BGM" becomes the sheet's spelling if it exists.
		// Otherwise the input is returned as given, and a null input throws on ToLower.
		if (cueNameDictionary.TryGetValue (_cueName.ToLower (), out outValue)) {
			return outValue;
		}
		return _cueName;
	}

	public void PlayBGM( string _cueName )
	{
		CriAtomSource atomSource = GetAtomSource(AudioCategory.BGM);
		string trimName = TrimCueName (_cueName);
		// Asking again for the cue already set is ignored, so the current track doesn't restart.
		// StopBGM clears cueName so the same cue can play again after a stop.
		if (atomSource.cueName == trimName) {
			return;
		}

		atomSource.cueName = trimName;
		atomSource.volume = SingleObject<ExternalData>.instance.getBgmVolume;
		atomSource.Play();
	}
	
	public void PlayJG( string _cueName )
	{
		CriAtomSource atomSource = GetAtomSource(AudioCategory.JG);
		atomSource.cueName = TrimCueName(_cueName);
		// JG has no volume setting of its own and uses the SE volume.
		atomSource.volume = SingleObject<ExternalData>.instance.getSEVolume;
		atomSource.Play();
	}
	
	public void PlaySE( string _cueName )
	{
		CriAtomSource atomSource = GetAtomSource(AudioCategory.SE);
		atomSource.cueName = TrimCueName(_cueName);
		atomSource.volume = SingleObject<ExternalData>.instance.getSEVolume;
		atomSource.Play();
	}
	
	public void PlayVOICE( string _cueName, System.Action _callback = null )
	{
		CriAtomSource atomSource = GetAtomSource(AudioCategory.VOICE);
		atomSource.cueName = TrimCueName(_cueName);
		atomSource.volume = SingleObject<ExternalData>.instance.getVoiceVolume;
		atomSource.Play();
		// A null callback keeps any pending one instead of clearing it.
		if( _callback != null ){
			audioCallback = _callback;
		}
	}

	/// <summary>
	/// Get saved data and return.
	/// </summary>
	public float GetCategoryVolume( int _category )
	{
		// Integers outside 0 to 3 fall to the default branch and return 1f.
		AudioCategory category = (AudioCategory)_category;
		switch (category) {
		case AudioCategory.BGM:
			return SingleObject<ExternalData>.instance.getBgmVolume;
		case AudioCategory.SE:
		case AudioCategory.JG:
			return SingleObject<ExternalData>.instance.getSEVolume;
		case AudioCategory.VOICE:
			return SingleObject<ExternalData>.instance.getVoiceVolume;
		default:
			return 1f;
		}
	}

	/// <summary>
	/// Set volume on AtomSource.
	/// </summary>
	public void SetVolume( AudioCategory _category, float _volume )
	{
		SetVolume ((int)_category, _volume);
	}
	public void SetVolume( int _category, float volume)
	{
		// Changes only the live source and saves nothing. An out-of-range integer still creates a
		// source through GetAtomSource but sets no volume.
		CriAtomSource atomSource = GetAtomSource((AudioCategory)_category);

		switch ((AudioCategory)_category)
		{
		case AudioCategory.BGM:
			atomSource.volume = volume;
			break;

		case AudioCategory.SE:
		case AudioCategory.JG:
			atomSource.volume = volume;
			break;

		case AudioCategory.VOICE:
			atomSource.volume = volume;
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Save volume data and set to atomSource.
	/// </summary>
	public void SaveVolume( AudioCategory _category, float _volume )
	{
		SaveVolume ((int)_category, _volume);
	}
	public void SaveVolume( int _category, float volume)
	{
		// SE and JG share one saved value, but only the source for the given category is updated
		// now. For example, SaveVolume(SE, 0.5f) leaves the current JG source alone until the next
		// PlayJG reads getSEVolume.
		CriAtomSource atomSource = GetAtomSource((AudioCategory)_category);
		
		switch( (AudioCategory)_category )
		{
		case AudioCategory.BGM:
			SingleObject<ExternalData>.instance.setBgmVolume = volume;
			atomSource.volume = volume;
			break;
			
		case AudioCategory.SE: 
		case AudioCategory.JG:
			SingleObject<ExternalData>.instance.setSEVolume = volume;
			atomSource.volume = volume;
			break;
			
		case AudioCategory.VOICE:
			SingleObject<ExternalData>.instance.setVoiceVolume = volume;
			atomSource.volume = volume;
			break;

		default:
			break;
		}
	}

	public void StopBGM()
	{
		CriAtomSource atomSource = GetAtomSource(AudioCategory.BGM);
		atomSource.Stop();
		atomSource.cueName = string.Empty;
	}
	
	/// <summary>
	/// Only the SE source is stopped, and StopAll calls no stop for JG.
	/// </summary>
	public void StopSE()
	{
		CriAtomSource atomSource = GetAtomSource(AudioCategory.SE);
		atomSource.Stop();
	}
	
	public void StopVOICE()
	{
		CriAtomSource atomSource = GetAtomSource(AudioCategory.VOICE);
		atomSource.Stop();
	}

	public void StopAll(bool isForced){
		// Detaching the fader means the BGM stop isn't subject to the fade-out.
		if (isForced) {
			CriAtomSource atomSource = GetAtomSource (AudioCategory.BGM);
			atomSource.player.DetachFader ();
		}
		StopBGM ();
		StopSE ();
		StopVOICE ();
	}

	/// <summary>
	/// Get directory path.
	/// </summary>
	public static string GetDataPath() {
		// Cache path plus "/CriAudio/"; Start, the Deploy methods and the existence checks all
		// build on it.
		return FileUtility.AssetBundle.CachePath() + dataOutputFolder;
	}

	/// <summary>
	/// Get acfFile from file path.
	/// </summary>
	public static string GetAcfFileName(string path) {
		// Drops the directory and the last extension, so "sound/nrb.acb" gives "nrb.acf".
		string fileName = System.IO.Path.GetFileNameWithoutExtension(path);
		return fileName + ".acf";
	}

	/// <summary>
	/// Get acbFile from file path.
	/// </summary>
	public static string GetAcbFileName(string path) {
		string fileName = System.IO.Path.GetFileNameWithoutExtension(path);
		return fileName + ".acb";
	}

	/// <summary>
	/// Get acwFile from file path.
	/// </summary>
	public static string GetAwbFileName(string path) {
		string fileName = System.IO.Path.GetFileNameWithoutExtension(path);
		return fileName + ".awb";
	}

	/// <summary>
	/// Deploys an audio acf data file.
	/// </summary>
	public static void DeployAcf(UnityEngine.Object asset) {
		
		// The asset must be a TextAsset, or ta is null and ta.bytes throws.
		TextAsset ta = asset as TextAsset;
		string outputPath = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
		string fileName = System.IO.Path.GetFileNameWithoutExtension(asset.name);
		// Only the last extension is stripped, so an asset named "nrb.acf.bytes" gives "nrb.acf"
		// and gets no second suffix. A plain "nrb" becomes "nrb.acf".
		string fileFormat = fileName.Contains (".acf") ?  "" : ".acf";
		if (!System.IO.Directory.Exists(outputPath)) {
			System.IO.Directory.CreateDirectory(outputPath);
		}
		string filePath = outputPath + fileName + fileFormat; 
		// The directory is created first, and any existing file at filePath is overwritten.
		System.IO.File.WriteAllBytes(filePath, ta.bytes);
	}
	
	/// <summary>
	/// Deploys an audio acb data file.
	/// </summary>
	public static void DeployAcb(UnityEngine.Object asset) {
		
		// Same steps as DeployAcf, with the .acb suffix.
		TextAsset ta = asset as TextAsset;
		string outputPath = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
		string fileName = System.IO.Path.GetFileNameWithoutExtension(asset.name);
		string fileFormat = fileName.Contains (".acb") ?  "" : ".acb";
		if (!System.IO.Directory.Exists(outputPath)) {
			System.IO.Directory.CreateDirectory(outputPath);
		}
		string filePath = outputPath + fileName + fileFormat;
		System.IO.File.WriteAllBytes(filePath, ta.bytes);
	}
	
	/// <summary>
	/// Deploys an audio awb data file.
	/// </summary>
	public static void DeployAwb(UnityEngine.Object asset) {
		// Same steps as DeployAcf, with the .awb suffix.
		TextAsset ta = asset as TextAsset;
		string outputPath = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
		string fileName = System.IO.Path.GetFileNameWithoutExtension(asset.name);
		string fileFormat = fileName.Contains (".awb") ?  "" : ".awb";
		if (!System.IO.Directory.Exists(outputPath)) {
			System.IO.Directory.CreateDirectory(outputPath);
		}
		string filePath = outputPath + fileName + fileFormat; 
		System.IO.File.WriteAllBytes(filePath, ta.bytes);
	}
	
	public static bool IsDeployedAcf(string fileName){
		string path = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
		// The given extension is replaced, so IsDeployedAcf("nrb.acb") checks for "nrb.acf".
		string filePath = path + System.IO.Path.GetFileNameWithoutExtension(fileName) + ".acf";
		return System.IO.File.Exists(filePath);
	}
	
	public static bool IsDeployedAcb(string fileName){
		string path = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
		string filePath = path + System.IO.Path.GetFileNameWithoutExtension(fileName) + ".acb";
		return System.IO.File.Exists(filePath);
	}
	
	public static bool IsDeployedAwb(string fileName){
		string path = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
		string filePath = path + System.IO.Path.GetFileNameWithoutExtension(fileName) + ".awb";
		return System.IO.File.Exists(filePath);
	}
	
	/// <summary>
	/// Determines if exists audio file.
	/// </summary>
	public static bool ExistFile(string name) {
		string path = GetDataPath();
		// Unlike the IsDeployed checks, the name is appended as given, so it must include its
		// extension.
		path += name;
		return System.IO.File.Exists(path);
	}
	
	/// <summary>
	/// Deletes cashed all audio files.
	/// </summary>
	public static void DeleteAll() {
		// Deletes the whole cache folder and everything in it, and does nothing if the folder is
		// absent.
		string cashed = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
		if ( System.IO.Directory.Exists( cashed ) ) {
			System.IO.Directory.Delete( cashed, true );
		}
	}

	/// <summary>
	/// Stops BGM with its fader detached, SE and VOICE, then clears the lookups and sources. It
	/// destroys the CRI objects this instance created, which stay null on instances that skipped
	/// setup, and resets isInitialized so the next Start recreates them.
	/// </summary>
	void OnDestroy(){
		StopAll (true);

		cueNameDictionary.Clear ();
		cueNameList.Clear ();
		atomSourceDic.Clear ();
		if (criware != null) {
			GameObject.DestroyObject (criware.gameObject);
			criware = null;
		}
		if (errorHandler != null) {
			GameObject.DestroyObject (errorHandler);
			errorHandler = null;
		}
		if (initializer != null) {
			GameObject.DestroyObject (initializer);
			initializer = null;
		}
		isInitialized = false;
	}
}
