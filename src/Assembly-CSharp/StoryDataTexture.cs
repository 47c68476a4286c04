/*
 * UI texture that animates between loaded story images, follows a float depth and a Z rotation,
 * drives audio from the parent StoryDataList's clock and feeds a looping time vector to its
 * shader. Start loads every textureList entry through ResetTexture. Update picks the entry named
 * by atlasId and pushes _MyTime. OnDestroy releases each entry's texture.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StoryDataTexture : UITexture {
	protected Color cColor;
	public bool animeFlag;
	public float atlasId;
	public bool textureFlag;
	public float depthAnime;
	public float m_rotation = 0;

	private StoryDataList parentStoryDataList;

	public List<LoadStoryDataTexture> textureList = new List<LoadStoryDataTexture>();
	public StoryDataAudio storyDataAudio = new StoryDataAudio();

	private void Start() {
		ResetTexture();

		depthAnime = depth;

		cColor = mColor;
		parentStoryDataList = this.transform.parent.gameObject.GetComponent<StoryDataList>();

		base.Start();
	}
	void OnDestroy()
	{
		foreach (LoadStoryDataTexture texture in textureList) {
			texture.Destroy();
		}
		textureList.Clear();
	}

	private void Update() {
		if (cColor.r != mColor.r || cColor.g != mColor.g || cColor.b != mColor.b || cColor.a != mColor.a) {
			Invalidate(true);
		}
		cColor = mColor;

		// atlasId is truncated to an index, so 1.9 shows entry 1; texture and material are swapped
		// together from the same entry.
		if (animeFlag && atlasId >= 0 && atlasId < textureList.Count) {
			if (mainTexture != textureList[(int)atlasId].texture) {
				mainTexture = textureList[(int)atlasId].texture;
				material = textureList[(int)atlasId].material;
			}
		}
		transform.localRotation = Quaternion.AngleAxis(m_rotation, Vector3.forward);

		if(depth != (int)depthAnime) {
			depth = (int)depthAnime;
		}
		if(parentStoryDataList != null)
			storyDataAudio.Update(Mathf.RoundToInt(parentStoryDataList.currentTime));
		// Four fractional clocks running at different rates; at Time.time 12.3 the vector is
		// (0.615, 0.3, 0.6, 0.9).
		Vector4 time = new Vector4(
			Time.time / 20.0f % 1,
			Time.time % 1,
			Time.time * 2 % 1,
			Time.time * 3 % 1);
		if(material != null)
			material.SetVector("_MyTime", time);
		if(drawCall != null)
			drawCall.dynamicMaterial.SetVector("_MyTime", time);
		base.Update();
	}

	public void ResetTexture() {
		if (textureList.Count > 0) {
			for(int i = 0; i < textureList.Count; i++) {
				textureList[i].CreateTexture();
			}
			// CreateTexture loads asynchronously, so these are whatever the entry holds at this
			// moment, possibly still null.
			mainTexture = textureList[(int)atlasId].texture;
			material = textureList[(int)atlasId].material;
		} else {
			// With no entries, atlasId -1 keeps Update from animating, and an 8×8 white texture is
			// shown instead.
			atlasId = -1;

			Texture2D createTexAsset = CreateFrameTex(8, 8, new Color(1, 1, 1, 1));
			mainTexture = createTexAsset;
			material = ResourceManager.CreateMaterial(createTexAsset);
		}
		Resources.UnloadUnusedAssets();
	}


    private Texture2D CreateFrameTex(int w, int h, Color color)
    {
        Texture2D pix = new Texture2D(w, h);

        pix.hideFlags = HideFlags.DontSave;
        int y;
        for (y = 0; y < h; ++y) {
            for (int x = 0; x < w; ++x) {
                pix.SetPixel(x, y, color);
            }
        }
        pix.Apply();

        pix.filterMode = FilterMode.Point;
        pix.wrapMode = TextureWrapMode.Repeat;

        return pix;
    }
}
