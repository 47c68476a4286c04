/*
 * UI sprite that can flip through spriteList frames, follow a float depth and a Z rotation, and
 * drive audio from the parent StoryDataList's clock. Start caches the first frame, depth and
 * colour, and Update compares and applies them each frame.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StoryDataSprite : UISprite {
	protected Color cColor;
	public bool animeFlag;
	public float atlasId;
	public float depthAnime;
	public float m_rotation = 0;

	private StoryDataList parentStoryDataList;

	public List<string> spriteList = new List<string>();  //ｽﾌ･ﾗｲﾈ｡ﾒｻｶ｡･ﾁ･・ﾈ｡
	public StoryDataAudio storyDataAudio = new StoryDataAudio();

	private void Start() {
		atlasId = 0;
		if (spriteList.Count > 0) {
			spriteName = spriteList[0];
		}
		depthAnime = depth;

		cColor = mColor;
		parentStoryDataList = this.transform.parent.gameObject.GetComponent<StoryDataList>();

		base.Start();
	}

	private void Update() {
		if (cColor.r != mColor.r || cColor.g != mColor.g || cColor.b != mColor.b || cColor.a != mColor.a) {
			Invalidate(true);
		}
		cColor = mColor;

		// atlasId is truncated to pick a frame, so 2.7 shows spriteList[2]; a negative id or an
		// empty list leaves the sprite unchanged.
		if (animeFlag && atlasId >= 0 && atlasId < spriteList.Count) {
			if (spriteName != spriteList[(int)atlasId])
				spriteName = spriteList[(int)atlasId];
		}
		transform.localRotation = Quaternion.AngleAxis(m_rotation, Vector3.forward);

		if(depth != (int)depthAnime) {
			depth = (int)depthAnime;
		}
		if(parentStoryDataList != null)
			storyDataAudio.Update(Mathf.RoundToInt(parentStoryDataList.currentTime));
		base.Update();
	}
	void OnDestroy() {
		mAtlas = null;
	}
}
