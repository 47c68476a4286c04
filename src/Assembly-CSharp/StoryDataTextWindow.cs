/*
 * Story element that groups one text label and one window sprite as children. Each frame it
 * rotates itself about Z and feeds the parent StoryDataList's current time, rounded to an int, to
 * its audio track.
 */
using UnityEngine;

[System.Serializable]
public class StoryDataTextWindow : StoryDataLibrary {
	public StoryDataLabel m_cildText;
	public StoryDataSprite m_cildWindow;
	public float m_rotation = 0;

	private StoryDataList parentStoryDataList;
	public StoryDataAudio storyDataAudio = new StoryDataAudio();

	public void AddText(StoryDataLabel cild) {
		m_cildText = cild;
		AddCild(m_cildText.transform.gameObject);
	}
	public void AddWindow(StoryDataSprite cild) {
		m_cildWindow = cild;
		AddCild(m_cildWindow.transform.gameObject);
	}
	/// <summary>
	/// AddText and AddWindow must both have run first, since both children are dereferenced here.
	/// </summary>
	public void RemoveCilds() {
		RemoveCild(m_cildText.transform.gameObject);
		RemoveCild(m_cildWindow.transform.gameObject);
	}
	public StoryDataLabel GetText() {
		return m_cildText;
	}
	public StoryDataSprite GetWindow() {
		return m_cildWindow;
	}

	protected void Start() {
		// Requires a parent object; if the parent has no StoryDataList, audio updates are skipped.
		parentStoryDataList = this.transform.parent.gameObject.GetComponent<StoryDataList>();

		base.Start();
	}
	private void Update() {
		transform.localRotation = Quaternion.AngleAxis(m_rotation, Vector3.forward);
		if(parentStoryDataList != null)
			storyDataAudio.Update(Mathf.RoundToInt(parentStoryDataList.currentTime));
	}
}
