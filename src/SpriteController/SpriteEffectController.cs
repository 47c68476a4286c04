/*
 * Sprite controller for effects: it plays label ranges of the data already on the player and
 * remembers the last label range and play count. Every PlayEffect overload ends in the count-based
 * one, where 0 means loop and 1 means play once; it starts the player only while active but stores
 * the request every time. SetActive replays the stored request when the object turns on, and saves
 * the play count and pauses when it turns off. The color setters write through the root.
 */
using UnityEngine;
using SpriteStudioForUnity;

public class SpriteEffectController : SpriteController
{
	/// <summary>
	/// Null until the first PlayEffect or label step; SetActive reads null as nothing stored.
	/// </summary>
	private string startLabel;
	private string endLabel;
	private int playCount;

	/// <summary>
	/// Setting one color resets the other: mulColor clears the addition, and addColor resets the
	/// multiply to white.
	/// </summary>
	public Color? mulColor
	{
		set
		{
			if (value != null)
			{
				root.SetColorAndAddition(value.Value, Color.clear);
			}
			else
			{
				root.SetColorAndAddition(Color.white, Color.clear);
			}
		}
	}

	public Color? addColor
	{
		set
		{
			if (value != null)
			{
				root.SetColorAndAddition(Color.white, value.Value);
			}
			else
			{
				root.SetColorAndAddition(Color.white, Color.clear);
			}
		}
	}

	public bool unscaledTime
	{
		get
		{
			return player.unscaledTime;
		}
		set
		{
			player.unscaledTime = value;
		}
	}

	public override bool isPlayLoop()
	{
		return playCount == 0;
	}

	public void TextureChange(int index, Texture2D tex)
	{
		root.SetTexture(index, tex);
	}

	public void OffsetFrame(int frame)
	{
		player.offsetFrame = frame;
	}

	/// <summary>
	/// A negative label time counts as the full length for the end and as 0 for the start, e.g.
	/// start 0.5, no end and length 2 give 1.5.
	/// </summary>
	public float GetCurrentLabelTime()
	{
		SSTRData data = player.animeData;
		float endTime = data.GetLabelTime(endLabel);
		float startTime = data.GetLabelTime(startLabel);

		return (endTime < 0 ? data.length : endTime) - (startTime < 0 ? 0 : startTime);
	}

	public float GetTimeLength()
	{
		return player.animeData.length;
	}

	public void PlayEffect()
	{
		PlayEffect(string.Empty, string.Empty, 1, false);
	}

	public void PlayEffect(bool loop, bool isRandomTime = false)
	{
		PlayEffect(string.Empty, string.Empty, loop ? 0 : 1, isRandomTime);
	}

	public void PlayEffect(int count)
	{
		PlayEffect(string.Empty, string.Empty, count, false);
	}

	public void PlayEffect(string start, string end)
	{
		PlayEffect(start, end, 1, false);
	}

	public void PlayEffect(string start, string end, bool loop, bool isRandomTime = false)
	{
		PlayEffect(start, end, loop ? 0 : 1, isRandomTime);
	}

	/// <summary>addLabel: 今の開始ラベルのまま end まで続ける</summary>
	public void PlayEffect(string start, string end, bool loop, bool addLabel, bool isRandomTime = false)
	{
		PlayEffect(addLabel && !string.IsNullOrEmpty(startLabel) ? startLabel : start, end, loop ? 0 : 1, isRandomTime);
	}

	/// <summary>
	/// A null start is stored as empty.
	/// </summary>
	public void PlayEffect(string start, string end, int count, bool isRandomTime = false)
	{
		if (isActive)
		{
			player.startLabel = start;
			player.endLabel = end;
			player.Play(null, count, isRandomTime);
		}

		playCount = count;
		startLabel = start == null ? string.Empty : start;
		endLabel = end;
	}

	public void SetPlayFirst()
	{
		playCount = player.playCountOrder = 1;
	}

	/// <summary>
	/// Steps through label segments: index 0 plays from the beginning to the first label, index k
	/// from label k-1 to label k, and index length from the last label to the end; larger indexes
	/// wrap to 0. E.g. labels [a,b]: 0 → start..a, 1 → a..b, 2 → b..end, 3 → start..a.
	/// </summary>
	public void PlayEffectLabelNext(ref int index)
	{
		if (player.animeData == null)
		{
			PlayEffect(string.Empty, string.Empty, 1, false);
			return;
		}

		SSTRData.LabelData[] data = player.animeData.labels;
		int length = data.Length;
		if (length == 0)
		{
			PlayEffect(string.Empty, string.Empty, 1, false);
			return;
		}

		if (length < index) index = 0;

		startLabel = index == 0 ? string.Empty : data[index - 1].label;
		endLabel = length == index ? string.Empty : data[index].label;

		if (isActive)
		{
			player.startLabel = startLabel;
			player.endLabel = endLabel;
			player.Play(null, 1, false);
		}

		playCount = 1;
		++index;
	}

	/// <summary>
	/// Takes the first SSController among the children, inactive ones included, as the root.
	/// </summary>
	public void CloneSet()
	{
		SetRoot(GetComponentsInChildren<SSController>(true)[0]);
	}

	/// <summary>
	/// Acts only when the active state really changes; activeInHierarchy is used, so the parents'
	/// state counts too.
	/// </summary>
	public override void SetActive(bool enable)
	{
		bool last = isActive;

		base.SetActive(enable);

		if (last == isActive)
			return;

		if (enable)
		{
			if (startLabel == null)
			{
				startLabel = player.startLabel;
				endLabel = player.endLabel;
				playCount = player.playCountOrder;
			}
			PlayEffect(startLabel, endLabel, playCount, false);
			Pause(false);
		}
		else
		{
			playCount = player.playCountOrder;
			Pause(true);
		}
	}
}
