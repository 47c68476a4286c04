/*
 * Switches one tab of the unit detail screen between selected and unselected looks and sets its
 * draw order. Selected puts label, frame and background at the local origin and tints the
 * background with ACTIVE_COLOR_TRUE. Unselected shifts all three by ACTIVE_OFFSET_Y and uses
 * ACTIVE_COLOR_FALSE.
 */
using UnityEngine;



/// <summary>
/// ユニット詳細画面のタブ....
/// </summary>
public class UnitDetailTab : MonoBehaviour
{
	public const string ACTIVE_COLOR_TRUE  = "#993300";
	public const string ACTIVE_COLOR_FALSE = "#557733";
	public const int ACTIVE_OFFSET_Y = -5;
	
	public UISprite frame; //!< 背景枠
	public UISprite bg; //!< 背景
	
	public UILabel label;
	
	
	/// <summary>Activeの設定....</summary>	
	/// <param name="_isActive">どっちにするか...</param>
	public void SetActive(bool _isActive)
	{
		if (_isActive)
		{
			Active();
		}
		else
		{
			Passive();
		}
	}
	
	
	/// <summary>選択時....</summary>	
	private void Active()
	{
		label.transform.localPosition = Vector2.zero;
		frame.transform.localPosition = Vector2.zero;
		bg.transform.localPosition    = Vector2.zero;
		
		Color resultColor;
		// The parse result is not checked; bg gets whatever TryParseHtmlString wrote to
		// resultColor.
		ColorUtility.TryParseHtmlString(ACTIVE_COLOR_TRUE, out resultColor);
		bg.color = resultColor;
	}
	
	
	/// <summary>非選択時....</summary>	
	private void Passive()
	{
		label.transform.localPosition = new Vector3(0, ACTIVE_OFFSET_Y);
		frame.transform.localPosition = new Vector3(0, ACTIVE_OFFSET_Y);
		bg.transform.localPosition    = new Vector3(0, ACTIVE_OFFSET_Y);
		
		Color resultColor;
		ColorUtility.TryParseHtmlString(ACTIVE_COLOR_FALSE, out resultColor);
		bg.color = resultColor;
	}
	
	
	/// <summary>Depth設定....</summary>	
	/// <param name="depth">背景の描画深度</param>
	public void Depth( int depth)
	{
		// Label and frame draw one step above the background, so a tab given depth d occupies d
		// and d+1.
		label.depth 	= depth + 1;
		frame.depth 	= depth + 1;
		bg.depth 		= depth;
	}
}
