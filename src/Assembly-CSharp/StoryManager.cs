/*
 * Plays a story scene by id and tears it down afterwards. StartStory opens the connecting
 * indicator, loads the shared story atlas from an asset bundle and waits for it, then has abrm
 * load the story, clones its StoryDataList under cm.storyPlayerEvent, gives the atlas to its
 * sprites and plays it with StoryEnd as the end callback. StoryEnd hands the story to endStory and
 * fires the stored finish callback once. On the next Update the ended story is destroyed and the
 * atlas released. AddStory is separate: it refills storyDataList from a Resources prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;

public class StoryManager : SingleObject<StoryManager>
{
	public delegate void FinishCallBack();
		
	public List<StoryDataList> storyDataList;
	public Transform		storyParent;
	protected StoryDataList playStory;
	protected StoryDataList endStory;
	protected FinishCallBack finishCallBack;
	protected int storyId = -1;

	protected UIAtlas atlas;

	public ResourceManager rm{ get{ return SingleObject<ResourceManager>.instance; } }
	public CommonManager cm{ get{ return SingleObject<CommonManager>.instance; } }
	public ABRManager abrm{ get{ return SingleObject<ABRManager>.instance; } }

	/// <summary>
	/// ﾘ･ﾂ･ﾎｽ・ﾝ･ﾈ
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// ﾅ･ﾊｹ・
	/// </summary>
	void Update()
	{
		// endStory is set only by DestroyStory. The object is hidden, destroyed and its atlas
		// released together, and both references are cleared, so IsPlayingStory returns false from
		// here on.
		if (endStory != null) { //ｽｪﾎｻ
			endStory.gameObject.SetActive(false);
			GameObject.DestroyImmediate(endStory.transform.gameObject);
			CleanAtlas();
			playStory = null;
			endStory = null;
		}
	}

	/// <summary>
	/// ｽ・ｰ
	/// </summary>
	public void AddStory(int _id)
	{
		StoryList storyList = null;

		//ｽ・ｰﾇｲ
		storyDataList = new List<StoryDataList>();
		// The prefab is instantiated only to read its StoryList and is destroyed again before the
		// method returns.
		var prefab = Instantiate(Resources.Load(StoryList.GetAssetPath() + StoryList.GetPrefixList())) as GameObject;
		if (prefab != null) {

			//ﾟ･ﾈﾐ・
			if (cm.storyPlayerEvent != null) {
				Transform parent = prefab.transform;
				parent.parent = cm.storyPlayerEvent;
				parent.localScale = Vector3.one;
				parent.localPosition = Vector3.zero;
			}

			//ｽ・ｰ・･ﾈﾊｼ
			storyList = prefab.GetComponent<StoryList>();
			playStory = null;
			if (storyList != null) {
				for (int i = 0; i < storyList.storyDataList.Count; i++) {
					if (storyList.storyDataList[i].id == _id) {
						storyDataList.Add(storyList.storyDataList[i].Clone());
						break;
					}
				}
			}
			GameObject.DestroyImmediate(prefab);
		}
	}

	/// <summary>
	/// ・･ﾈﾊｼ
	/// </summary>
	public void StartStory(uint _story_id)
	{
		StartCoroutine(StartLoad(_story_id));
	}

	IEnumerator StartLoad(uint _story_id)
	{
		StoryDataList storyList = null;
		cm.ConnectOpen(null);

		CleanAtlas();

		// The callback sets waitLoad, and the loop yields one frame at a time until then, so the
		// story is never built before the atlas load completes.
		bool waitLoad = false;
		LoadAtlas((UIAtlas asset) => {
			atlas = asset;
			waitLoad = true;
		});
		while (!waitLoad) yield return null;

		StartCoroutine(abrm.LoadObfuscatedStoryCoroutine(_story_id, (Transform trans) => {

			// This closes the indicator opened at the top of StartLoad. If the loaded object has
			// no StoryDataList, nothing plays, StoryEnd never runs and any stored finish callback
			// stays pending.
			cm.ConnectClose();

			//ﾗｰﾆ・ﾈﾄｲｿ｡ﾈｵﾟ
			storyList = trans.transform.gameObject.GetComponent<StoryDataList>();
			playStory = null;
			if (storyList != null) {
				playStory = GameObject.Instantiate(storyList);

				// StoryDataSpriteにatlasのセットを行う
				StoryDataSprite[] sprites = playStory.GetComponentsInChildren<StoryDataSprite>(true);
				foreach (StoryDataSprite sprite in sprites) {
					// Only sprites that name a sprite receive the atlas.
					if (!string.IsNullOrEmpty(sprite.spriteName)) {
						sprite.atlas = atlas;
					}
				}

				if (cm.storyPlayerEvent != null) {
					Transform parent = playStory.transform;
					parent.parent = cm.storyPlayerEvent;
					parent.localScale = Vector3.one;
					parent.localPosition = Vector3.zero;
					// The story takes its parent's layer, so it is drawn on the same layer as
					// cm.storyPlayerEvent.
					parent.gameObject.layer = parent.parent.gameObject.layer;
				}

				playStory.SetStoryAtlas(atlas);
				playStory.Play(StoryEnd);
			}
		}));
	}

	void LoadAtlas(System.Action<UIAtlas> callback) {
		StartCoroutine(abrm.LoadAssetBundleCoroutine("commontextures/download/storyatlas.prefab", "storyatlas.prefab", false, true,
			(Object asset) => {
				// The atlas field is set here as well as in StartLoad's callback.
				atlas = GameObject.Instantiate<GameObject>(asset as GameObject).GetComponent<UIAtlas>();

				callback(atlas);
			}, null));
	}
	void CleanAtlas() {
		// StartLoad calls this before each load, so starting a new story first releases the
		// previous atlas.
		if (atlas == null) {
			return;
		}
		rm.UnloadAssetBundleMaterial(atlas.spriteMaterial);
		GameObject.Destroy(atlas.gameObject);
		atlas = null;
	}

	/// <summary>
	/// IDﾘｿ・･ﾈﾊｼ
	/// </summary>
	public void StartStory(uint _story_id, FinishCallBack callBack)
	{
		// The callback is stored before the load starts. Calling StartStory(uint) alone keeps
		// whatever callback was stored earlier.
		finishCallBack = callBack;
		StartStory(_story_id);
	}
	/// <summary>
	/// ﾑ｡･ﾖ・ｯ・北ｳ
	/// </summary>
	void DestroyStory(){
		endStory = playStory;
	}

	public bool IsPlayingStory()
	{
		if (playStory != null) {
			return playStory.IsPlaying();
		}
		return false;
	}

	public void StoryEnd()
	{
		DestroyStory();
		// The field is cleared before the call, so the callback runs at most once. A callback that
		// starts another story with a new callback also keeps that new one.
		FinishCallBack callBack = finishCallBack;
		finishCallBack = null;
		if (callBack != null) {
			callBack();
		}
	}
}
