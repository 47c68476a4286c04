// Stand-in for NGUI's UIInput and UISlider: an edited text and a 0..1 value that keep what is set and report changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	static UIInput selection;

	/// <summary>The label that shows the text.</summary>
	public UILabel label;
	/// <summary>At most this many characters are kept (0: no limit).</summary>
	public int characterLimit;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	/// <summary>The text typed in; setting it cuts it to characterLimit, shows it on the label and runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = mValue;
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>The older name of value.</summary>
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	/// <summary>True while this input has the keyboard focus (one input at a time).</summary>
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

	/// <summary>Where the caret is: typing adds at the end, so it stays after the last character.</summary>
	public int selectionStart { get { return mValue.Length; } }

	void Start()
	{
		if (label != null && mValue.Length > 0) label.text = mValue;
	}

	void OnSelect(bool selected) { isSelected = selected; }

	void OnDisable() { isSelected = false; }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>The slider's position, 0..1; a change runs onChange.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
