// Stand-in for NGUI's UILabel (with this project's language hooks): keeps its text, font, effects and lays the text out in lines.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	/// <summary>The languages the label texts come in (their names are the language codes).</summary>
	public enum Language { ja, en, zh, ko }

	/// <summary>Which of the project's fonts a localized label asks for.</summary>
	public enum LanguageFontType { MainFont, SubFont }

	/// <summary>What a label sends upwards (OnGetLanguage / OnGetLanguageString) to get its font or text; the answer goes to returnTarget's returnMethod.</summary>
	public class LanguageStringArguments
	{
		public LanguageFontType fontType;
		public string id;
		public GameObject returnTarget;
		public string returnMethod;
	}

	static readonly Regex markup = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisuc]|/?sub|/?sup)\]");

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mMaxLineCount;
	[SerializeField] int mSpacingY;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	/// <summary>When set, a BoxCollider on the label follows its size.</summary>
	public bool autoResizeBoxCollider;
	/// <summary>True for a label whose font is chosen by language (it asks with OnGetLanguage).</summary>
	public bool IsLanguage;
	public LanguageFontType targetLanguage = LanguageFontType.MainFont;
	/// <summary>The language string id whose text the label shows (it asks with OnGetLanguageString).</summary>
	public string languageID = "";

	bool mChanged = true;
	int mProcessedWidth;
	Vector2 mPrinted;

	public string text
	{
		get { return mText; }
		set
		{
			value = value ?? "";
			if (mText == value) return;
			mText = value;
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { if (mFontSize != value) { mFontSize = Mathf.Clamp(value, 0, 256); MarkAsChanged(); } }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { mTrueTypeFont = value; MarkAsChanged(); }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; MarkAsChanged(); } }
	}

	/// <summary>At most this many lines are printed (0: no limit).</summary>
	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { if (mMaxLineCount != value) { mMaxLineCount = Mathf.Max(value, 0); MarkAsChanged(); } }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { if (mSpacingY != value) { mSpacingY = value; MarkAsChanged(); } }
	}

	/// <summary>The size of the printed text in pixels.</summary>
	public Vector2 printedSize
	{
		get
		{
			if (mChanged || mProcessedWidth != mWidth) ProcessText();
			return mPrinted;
		}
	}

	void MarkAsChanged()
	{
		mChanged = true;
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight || autoResizeBoxCollider) ProcessText();
	}

	float CharWidth(char c) { return c < 0x80 ? mFontSize * 0.5f : mFontSize; }

	/// <summary>Breaks text (markup removed) into lines no wider than the widget (unless the label resizes freely).</summary>
	List<string> WrapLines(string value, out float widest)
	{
		List<string> lines = new List<string>();
		widest = 0f;
		bool wrap = mOverflow != Overflow.ResizeFreely;
		foreach (string paragraph in markup.Replace(value ?? "", "").Replace("\r", "").Split('\n'))
		{
			string line = "";
			float lineWidth = 0f;
			foreach (char c in paragraph)
			{
				float w = CharWidth(c);
				if (wrap && line.Length > 0 && lineWidth + w > mWidth)
				{
					lines.Add(line);
					widest = Mathf.Max(widest, lineWidth);
					line = "";
					lineWidth = 0f;
				}
				line += c;
				lineWidth += w;
			}
			lines.Add(line);
			widest = Mathf.Max(widest, lineWidth);
		}
		return lines;
	}

	float LinesHeight(int count) { return count * mFontSize + (count - 1) * mSpacingY; }

	/// <summary>Wraps text as this label would print it; false when it does not all fit (too many lines or too high).</summary>
	public bool Wrap(string text, out string final)
	{
		float widest;
		List<string> lines = WrapLines(text, out widest);
		bool fits = true;
		if (mMaxLineCount > 0 && lines.Count > mMaxLineCount)
		{
			lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);
			fits = false;
		}
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight && LinesHeight(lines.Count) > mHeight) fits = false;
		final = string.Join("\n", lines);
		return fits;
	}

	/// <summary>Works out the printed text and its size; a resizing label takes that size.</summary>
	void ProcessText()
	{
		mChanged = false;
		float widest;
		List<string> lines = WrapLines(mText, out widest);
		if (mMaxLineCount > 0 && lines.Count > mMaxLineCount) lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);
		mPrinted = mText.Length == 0 ? Vector2.zero : new Vector2(widest, LinesHeight(lines.Count));
		if (mOverflow == Overflow.ResizeFreely)
		{
			mWidth = Mathf.Max(Mathf.CeilToInt(mPrinted.x), minWidth);
			mHeight = Mathf.Max(Mathf.CeilToInt(mPrinted.y), minHeight);
		}
		else if (mOverflow == Overflow.ResizeHeight) mHeight = Mathf.Max(Mathf.CeilToInt(mPrinted.y), minHeight);
		mProcessedWidth = mWidth;
		if (autoResizeBoxCollider) ResizeCollider();
	}

	void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = (c[0] + c[2]) * 0.5f;
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	/// <summary>Lays the text out again when it or the width changed since.</summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (mChanged || mProcessedWidth != mWidth) ProcessText();
	}

	public override void MakePixelPerfect()
	{
		ProcessText();
		base.MakePixelPerfect();
	}

	/// <summary>A localized label asks upwards for its font, then for its text.</summary>
	protected override void OnStart()
	{
		if (IsLanguage) SendLanguageRequest("OnGetLanguage", null, "OnLanguageFontReady");
		else OnLanguageFontReady();
	}

	void OnLanguageFontReady()
	{
		if (!string.IsNullOrEmpty(languageID)) SendLanguageRequest("OnGetLanguageString", languageID, "OnLanguageString");
	}

	void OnLanguageString(string value) { text = value; }

	void SendLanguageRequest(string message, string id, string returnMethod)
	{
		LanguageStringArguments args = new LanguageStringArguments { fontType = targetLanguage, id = id, returnTarget = gameObject, returnMethod = returnMethod };
		gameObject.SendMessageUpwards(message, args, SendMessageOptions.DontRequireReceiver);
	}
}
