/*
 * Puts a gasha background texture chosen by image id into uiTexture. Initialize applies the
 * texture at once when the resource cache already holds it. Otherwise the Start coroutine, which
 * waits frame by frame until Initialize has run, loads it through ed.abrm and applies it in the
 * callback. Both paths build an RGB material and set the same fixed size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitGashaBgBase : MonoBehaviour {

	private bool isIsInitialize = false;
	//背景番号
	private int imageId;

	public UITexture uiTexture;

	private bool isUseMemCache = false;
	public ExternalData ed{ get { return SingleObject<ExternalData>.instance; } }


	public void Initialize ( int _imageId ) {

		isUseMemCache = ed.rm.IsDownLoadResourceCache( ResourceManager.TextureNamesType.UnitGashaBg , _imageId);
		if (isUseMemCache == true) { 
			

			Texture2D tmpTexture = ed.rm.GetDownLoadResourceCache (ResourceManager.TextureNamesType.UnitGashaBg, _imageId); 
			uiTexture.mainTexture = tmpTexture;
			uiTexture.material =  ResourceManager.CreateMaterialRGB (tmpTexture);
			uiTexture.width = 750;
			uiTexture.height = 492;
			
		}

		imageId = _imageId;
		isIsInitialize = true;
	}

	/// <summary>
	/// Start does nothing further for a cached image. The waiting loop has no limit, so loading
	/// proceeds only after Initialize is called.
	/// </summary>
	IEnumerator Start () {

		while(isIsInitialize == false){
			yield return null;
		}

		//メモリにキャッシュした
		if (isUseMemCache == true) {
			yield break; 
		}

		//一個だけロードしちゃう。
		yield return StartCoroutine (ed.abrm.LoadUnitGashaBgTextureCoroutine (imageId, ( Texture2D textrue ) => {	

			uiTexture.mainTexture = textrue;
			uiTexture.material =  ResourceManager.CreateMaterialRGB (textrue);
			
			uiTexture.width = 750;
			uiTexture.height = 492;
			
		}));



		
	}
}
