/*
 * A dialogue box made of a name label, a name background sprite, a body text label and a window
 * sprite. The four parts are adopted as children through StoryDataLibrary.AddCild. Each frame it
 * applies m_rotation, redraws its UIPanel when the panel's alpha changes, and feeds the parent
 * StoryDataList clock to its sound cues. SetDefault applies a fixed layout to all four parts and
 * to the panel.
 */
using UnityEngine;

/// <summary>
/// 会話データ
/// </summary>
[System.Serializable]
public class StoryDataDialogue : StoryDataLibrary
{
	public StoryDataLabel	m_nameText;			// 名前テキスト
	public StoryDataSprite	m_nameBg;			// 名前背景
	public StoryDataLabel	m_cildText;			// 内容テキスト
	public StoryDataSprite	m_cildWindow;		// ウインドウ
	
	public StoryDataAudio	storyDataAudio = new StoryDataAudio();		// サウンド用
	public float m_rotation = 0;
	
	private StoryDataList	parentStoryDataList;		// 親のStoryDataListの参照
	
	/// <summary>
	/// カセット上の名札を子に追加する
	/// </summary>
	/// <param name="cild"> 追加する名札</param>
	public void AddName(StoryDataLabel cild)
	{
		m_nameText = cild;
		// The part is re-parented under this object and recorded in m_cildDataList, so
		// StoryDataLibrary.Start can copy the layer onto it.
		AddCild(m_nameText.transform.gameObject);
	}
	
	/// <summary>
	/// カセット上の名前背景を子に追加する
	/// </summary>
	/// <param name="cild"> 追加する名前背景</param>
	public void AddNameBg(StoryDataSprite cild)
	{
		m_nameBg = cild;
		AddCild(m_nameBg.transform.gameObject);
	}
	
	/// <summary>
	/// カセット上のテキストを子に追加する
	/// </summary>
	/// <param name="cild"> 追加するテキスト</param>
	public void AddText(StoryDataLabel cild)
	{
		m_cildText = cild;
		AddCild(m_cildText.transform.gameObject);
	}
	
	/// <summary>
	/// カセット上のウインドウを子に追加する
	/// </summary>
	/// <param name="cild"> 追加するウインドウ</param>
	public void AddWindow(StoryDataSprite cild)
	{
		m_cildWindow = cild;
		AddCild(m_cildWindow.transform.gameObject);
	}
	
	/// <summary>
	/// カセット上の画像を子を解除します。
	/// </summary>
	public void RemoveCilds()
	{
		// Each of the four parts must already be assigned. Each one is detached to the scene root
		// and dropped from the child list.
		RemoveCild(m_nameText.transform.gameObject);
		RemoveCild(m_nameBg.transform.gameObject);
		RemoveCild(m_cildText.transform.gameObject);
		RemoveCild(m_cildWindow.transform.gameObject);
	}
	
	/// <summary>
	/// 会話データから名前テキストを取得する。
	/// </summary>
	/// <returns>名前テキスト</returns>
	public StoryDataLabel GetName()
	{
		return m_nameText;
	}
	
	/// <summary>
	/// 会話データから名前背景を取得する。
	/// </summary>
	/// <returns>名前背景</returns>
	public StoryDataSprite GetNameBg()
	{
		return m_nameBg;
	}
	
	/// <summary>
	/// 会話データからテキストを取得する。
	/// </summary>
	/// <returns>テキスト</returns>
	public StoryDataLabel GetText()
	{
		return m_cildText;
	}
	
	/// <summary>
	/// 会話データからウインドウを取得する。
	/// </summary>
	/// <returns>ウインドウ</returns>
	public StoryDataSprite GetWindow()
	{
		return m_cildWindow;
	}
	/// <summary>
	/// Startメソッド
	/// </summary>
	new protected void Start()
	{
		// The dialogue must sit directly under a StoryDataList so that its sound cues follow that
		// list's clock. If it does not, Update skips the audio.
		parentStoryDataList = transform.parent.gameObject.GetComponent<StoryDataList>();
		m_panel = gameObject.GetComponent<UIPanel>();

		// The name label is shrunk to 24x24, then MakePixelPerfect resizes it to its content. The
		// background is made 112 wider than the result. For example, a pixel-perfect width of 96
		// gives a background width of 208.
		GetName().width = 24;
		GetName().height = 24;
		GetName().MakePixelPerfect();
		GetNameBg().width = 112 + GetName().width;
		
		// The base Start runs after the panel and sizes are set, and copies the parent's layer
		// onto this object and its adopted parts.
		base.Start();
	}
	
	/// <summary>
	/// OnEnableメソッド
	/// </summary>
	protected void OnEnable()
	{
		// Resizes again on each enable, because the name text may have changed while the object
		// was disabled.
		GetName().width = 24;
		GetName().height = 24;
		GetName().MakePixelPerfect();
		GetNameBg().width = 112 + GetName().width;
	}
	
	private UIPanel m_panel;
	/// <summary>
	/// This holds the alpha from the previous frame. It starts at 0, so a visible panel is
	/// invalidated on its first Update.
	/// </summary>
	private float	m_oldAlpha;
	
	/// <summary>
	/// Updateメソッド
	/// </summary>
	private void Update()
	{
		transform.localRotation = Quaternion.AngleAxis(m_rotation, Vector3.forward);
		
		// Redraws the panel only in frames where its alpha changed, for example while a curve
		// fades it.
		if(m_panel.alpha != m_oldAlpha)
		{
			m_panel.Invalidate(true);
		}
		m_oldAlpha = m_panel.alpha;
		
		if(parentStoryDataList != null)
		{
			// The story time is in frames, as StoryDataList.currentTime is seconds times 60. It is
			// rounded to match the integer cue times.
			storyDataAudio.Update(Mathf.RoundToInt(parentStoryDataList.currentTime));
		}
	}

	public static void SetDefault(StoryDataDialogue dialogue)
	{
		GameObject window,text,nameBg,name;
		UIPanel dialoguePanel = dialogue.transform.gameObject.GetComponent<UIPanel>();

		window = dialogue.GetWindow().transform.gameObject;
		nameBg = dialogue.GetNameBg().transform.gameObject;
		text = dialogue.GetText().transform.gameObject;
		name = dialogue.GetName().transform.gameObject;

		//Cassette Default Setting.
		window.transform.localPosition = new Vector3(0, -355, 0);
		dialogue.GetWindow().type = UIBasicSprite.Type.Sliced;

		text.transform.localPosition = new Vector3(-335, -285, 0);


		dialogue.GetName().pivot = UIWidget.Pivot.TopLeft;
		dialogue.GetName().fontSize = 28;
		dialogue.GetName().textLen = 1.0f;
		name.transform.localPosition = new Vector3(-298, -220, 0);

		dialogue.GetNameBg().pivot = UIWidget.Pivot.TopLeft;
		dialogue.GetNameBg().type = UIBasicSprite.Type.Sliced;
		nameBg.transform.localPosition = new Vector3(-364, -205, 0);

		// Without name text, the name background is hidden.
		if(string.IsNullOrEmpty(dialogue.GetName().text))
		{
			dialogue.GetNameBg().transform.gameObject.SetActive(false);
			
		}

		// The panel depth of 40 falls between the letterbox panel (30) and the front panel (50)
		// that StoryDataList creates.
		dialoguePanel.depth = 40;

		// The window is 736 wide when a name is shown and 750 when it is not.
		if(!string.IsNullOrEmpty(dialogue.GetName().text))
		{
			dialogue.GetWindow().width = 736;
		}else
		{
			dialogue.GetWindow().width = 750;
		}
		dialogue.GetWindow().height = 238;
		// Draw order inside the panel: the window at 0, the text and name background at 1, and the
		// name at 2 on top.
		dialogue.GetWindow().depth = 0;

		dialogue.GetText().width = 670;
		dialogue.GetText().height = 150;
		dialogue.GetText().depth = 1;
		
		dialogue.GetName().width = 24;
		dialogue.GetName().height = 24;
		dialogue.GetName().depth = 2;
		dialogue.GetName().MakePixelPerfect();
		
		dialogue.GetNameBg().width = 112 + dialogue.GetName().width;
		dialogue.GetNameBg().height = 63;
		dialogue.GetNameBg().depth = 1;
	}
}
