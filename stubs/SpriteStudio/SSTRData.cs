// Stand-in for SpriteStudio's SSTRData (global namespace, as src names it): one animation's length, frame rate, labels and user data (times in seconds).
using System;
using UnityEngine;

public class SSTRData : MonoBehaviour
{
	[Serializable]
	public class LabelData
	{
		public string label;
		public float time;
	}

	[Serializable]
	public class UserData
	{
		public float time;
		public string data;
	}

	public int fps = 30;
	public float length;
	public LabelData[] labels;
	public UserData[] userdata;

	/// <summary>Time of the label with that name (case ignored), or -1 when there is none.</summary>
	public float GetLabelTime(string label)
	{
		if (string.IsNullOrEmpty(label) || labels == null) return -1f;
		foreach (LabelData l in labels)
			if (string.Compare(l.label, label, true) == 0) return l.time;
		return -1f;
	}
}
