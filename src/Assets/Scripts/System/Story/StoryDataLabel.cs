/*
 * Text label for story scenes. Its content comes from textData, or from language data when langID
 * is set. When animeFlag is on, the text is revealed progressively by the animatable textLen
 * fraction. Each frame it also applies m_rotation, copies the float depthAnime into the integer
 * depth, redraws after a colour change, and drives its sound cues from the parent StoryDataList
 * clock.
 */
using System;
using UnityEngine;

/// <summary>
/// ストーリー用ラベル
/// </summary>
[System.Serializable]
public class StoryDataLabel : UILabel
{
    /// <summary>
    /// リソースマネージャの取得用プロパティ.
    /// </summary>
    /// <returns>リソースマネージャのインスタンス.</returns>
    public ResourceManager rm
    {
        get { return SingleObject<ResourceManager>.instance; }
    }
	public string	textData = string.Empty;		// 内容
	public string	langID = string.Empty;			// 言語ID
	
	public bool	animeFlag = false;
	public float textLen = 0;
	protected Color cColor;
	
	public float	depthAnime = 0;
	
	
	public StoryDataAudio	storyDataAudio = new StoryDataAudio();		// サウンド用
	public float m_rotation = 0;
	
	private StoryDataList	parentStoryDataList;		// 親のStoryDataListの参照
	
	/// <summary>
	/// Startメソッド
	/// </summary>
	new private void Start()
	{
		if(!string.IsNullOrEmpty(langID)){
			// A non-empty langID replaces the stored text with the text looked up for that ID.
			textData = rm.ed.GetLanguageData(langID);
		}
		
		if(animeFlag)
		{
			// With the reveal enabled, only the first character is shown at start.
			this.text = string.Empty + textData[0];
		}else
		{
			this.text = string.Empty + textData;
		}
		
		// Seeds the animatable depth and the colour tracker from the label's current values, so
		// the first Update makes no spurious change.
		depthAnime = this.depth;
		cColor = this.mColor;
		
		parentStoryDataList = transform.parent.gameObject.GetComponent<StoryDataList>();
		
		base.Start();
	}
	
	/// <summary>
	/// Updateメソッド
	/// </summary>
	private void Update()
	{
		// Any channel differing from the previous frame's colour triggers a redraw.
		if(cColor.r != mColor.r || cColor.g != mColor.g || cColor.b != mColor.b || cColor.a != mColor.a)
		{
			Invalidate(true);
		}
		cColor = this.mColor;

		// The text is rebuilt each frame from a fraction of textData. For example, 10 characters
		// with textLen 0.34 round to 3 shown. Once textLen exceeds 1, the text is left as it is.
		if(animeFlag && textLen <= 1)
		{
			this.text = string.Empty;
			int action = Mathf.RoundToInt(textData.Length*textLen);

			for(int i=0;i<action;i++)
			{
				this.text += textData[i];
			}
		}
		this.transform.localRotation = Quaternion.AngleAxis(m_rotation, Vector3.forward);

		// depthAnime is a float so curves can drive it. It is truncated to an integer, so 2.9
		// gives depth 2.
		if(this.depth != (int)depthAnime)
		{
			this.depth = (int)depthAnime;
		}

		if(parentStoryDataList != null)
		{
			storyDataAudio.Update(Mathf.RoundToInt(parentStoryDataList.currentTime));
		}
		
		base.Update();
	}
}
