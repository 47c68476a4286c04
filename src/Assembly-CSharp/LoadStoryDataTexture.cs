/*
 * Describes one image used by a story scene and turns it into a texture plus material at run time.
 * CreateTexture starts a coroutine on the ResourceManager singleton that loads the image by name,
 * with category choosing the loader. Its callback fills texture and material. Destroy later hands
 * the texture back to ResourceManager and drops the material. Only category, imageId, effect and
 * name are serialized; texture and material exist only after loading.
 */
using UnityEngine;

using System;

using AssetBundleResource;

[System.Serializable]
public class LoadStoryDataTexture {
	public enum StoryEffect {
		None = 0,
		Memory = 1,	//memory_lost
	};

	[NonSerialized] public Texture2D texture;
	[NonSerialized] public Material material;
	public int category;
	public int imageId;
	public int effect;
	public string name = string.Empty;

	/// <summary>
	/// Indexed by effect: 0 has no path and gets a plain material, while 1 loads the material at
	/// this path.
	/// </summary>
	public static string[] StoryEffectPath = new string[2] {
		string.Empty,
		"StoryEffect/Material/EventMaterial",
	};

	public static string GetAssetBinName( int _id ){
		return "StoryTextrueList_"+_id+".txt";
	}
	public static string GetAssetBinDir(){
		return "SourceResources/StoryTextureList/";
	}

	public void CreateTexture() {
		// A negative category picks LoadStringTextureCoroutine instead; both callbacks build the
		// material the same way.
		if(category >= 0)
		{
		//ｿﾈｳ・
		SingleObject<ResourceManager>.instance.StartCoroutine (SingleObject<ABRManager>.instance.LoadStoryEditorTextureCoroutine (name,
			(Texture2D tex) => {
				texture = tex;

				if( effect == 0 ){
					material = ResourceManager.CreateMaterial(texture);
				}
				else {
					// For effect 1, a copy of the loaded material receives the texture, then the
					// loaded asset is unloaded.
					UnityEngine.Object obj = Resources.Load(StoryEffectPath[effect], typeof(Material));
					if (obj != null) {
						// Materialを作成
						material = GameObject.Instantiate (obj) as Material;
						material.mainTexture = texture;
						// assetdataは開放（Effect Materialなのでキャッシュから開放しなくても良いかも）
						Resources.UnloadAsset (obj);
						obj = null;
					}
				}
		}));
		}
		else
		{
		//ﾌﾘｷ・
		SingleObject<ResourceManager>.instance.StartCoroutine (SingleObject<ABRManager>.instance.LoadStringTextureCoroutine(name,
			(Texture2D tex) => {
				texture = tex;

				if( effect == 0 ){
					material = ResourceManager.CreateMaterial(texture);
				}
				else {
					UnityEngine.Object obj = Resources.Load(StoryEffectPath[effect], typeof(Material));
					if (obj != null) {
						// Materialを作成
						material = GameObject.Instantiate (obj) as Material;
						material.mainTexture = texture;
						// assetdataは開放（Effect Materialなのでキャッシュから開放しなくても良いかも）
						Resources.UnloadAsset (obj);
						obj = null;
					}
				}
		}));
		}
	}
	public void Destroy() {
		SingleObject<ResourceManager>.instance.UnloadAssetBundleTexture (texture);
		material = null;
	}
}
