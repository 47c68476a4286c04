/*
 * The label shows either a turn count or a countdown. A count of 0 or more is shown as is, while a
 * negative count, the starting state, shows remaining time rounded up to whole seconds. Both turn
 * warningColor at or below warningCount.
 */
using UnityEngine;

/// <summary>
/// マルチの思考時間・PvPの残りターンの表示
/// </summary>
public class BattleNetworkTimer : MonoBehaviour
{
	[SerializeField] UILabel label;

	/// <summary>
	/// この値以下で警告色にする
	/// </summary>
	public int warningCount;

	public Color normalColor = Color.white;
	public Color warningColor = Color.red;

	int count = -1;
	float limit;
	float time;

	public GameObject cachedGameObject { get { return gameObject; } }

	/// <summary>
	/// 残りターン (負の値でターン表示をやめて時間表示にする)
	/// </summary>
	public void SetCount(int count)
	{
		this.count = count;
		if (count < 0)
		{
			// Going back to time mode redraws from the limit and overwrites the stored remaining
			// time.
			SetTime(limit);
			return;
		}
		SetView(count.ToString(), count <= warningCount);
	}

	/// <summary>
	/// 思考時間の上限
	/// </summary>
	public void SetLimit(float limit)
	{
		this.limit = limit;
		if (count < 0)
		{
			SetTime(limit);
		}
	}

	/// <summary>
	/// 残り思考時間
	/// </summary>
	public void SetTime(float time)
	{
		this.time = Mathf.Max(0f, time);
		if (0 <= count)
		{
			return;
		}
		// Rounding up means 0.2 s left still shows 1, and only exactly 0 shows 0.
		int sec = Mathf.CeilToInt(this.time);
		SetView(sec.ToString(), sec <= warningCount);
	}

	void SetView(string text, bool warning)
	{
		if (label)
		{
			label.text = text;
			label.color = warning ? warningColor : normalColor;
		}
	}
}
