/*
 * Applies size, depth and a normal or grayed-out style to the UILabel on the same object. Start
 * caches the label and applies isGray. ChangeGrayOutMode can switch the style later; before Start
 * has found the label it only records the flag, which Start then applies.
 */
using UnityEngine;

public class CommonLabelSetting : MonoBehaviour
{
	public CommonButtonSetting.ButtonType labelType;
	public bool isGray;
	public int depth;
	public int width;
	public int height;
	public bool isButtonLabel;

	private UILabel label;

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
		// ラベルの場合.
		label = GetComponent<UILabel>();
		if (label == null)
		{
			return;
		}
		
		label.pivot = UIWidget.Pivot.Center;
		label.depth = depth;
		label.width = width;
		label.height = height;

		ChangeGrayOutMode(isGray);
	}

	/// <summary>
	/// グレースケール(off)スイッチ.
	/// </summary>
	/// <param name="_isGray">If set to <c>true</c> is gray.</param>
	public void ChangeGrayOutMode(bool _isGray)
	{
		isGray = _isGray;
		
		// ラベルの場合.
		if (label == null)
		{
			return;
		}

		// グレースケール.
		if (isGray )
		{
			// Grayed out: light grey text, an outline distance of 1 instead of 2, and a gradient
			// down to mid grey.
			Color grayColor = new Color(0.8f, 0.8f, 0.8f);
			label.color = grayColor;
			label.effectStyle = UILabel.Effect.Outline8;
			label.effectColor = new Color(0, 0, 0);
			label.effectDistance = new Vector2(1, 1);
			
			label.applyGradient = true;
			label.gradientTop = label.color;
			label.gradientBottom = new Color(0.5019608f,0.5019608f,0.5019608f);
		}
		else
		{
			label.color = new Color(1, 1, 1);
			label.effectStyle = UILabel.Effect.Outline8;
			label.effectColor = new Color(0, 0, 0);
			label.effectDistance = new Vector2(2, 2);
			// Colored button types get a gradient from white to a fixed bottom color, and panel
			// types get none. Any other type keeps its previous gradient setting.
			switch(labelType)
			{
				case CommonButtonSetting.ButtonType.beige:
				case CommonButtonSetting.ButtonType.orange:
				case CommonButtonSetting.ButtonType.wineRed:
				case CommonButtonSetting.ButtonType.yellow:
				case CommonButtonSetting.ButtonType.green:
				case CommonButtonSetting.ButtonType.blueGray:
					label.applyGradient = true;
					label.gradientTop = label.color;
					label.gradientBottom = new Color(1 ,0.8784314f, 0.1254902f);
					break;
				case CommonButtonSetting.ButtonType.panelOn:
				case CommonButtonSetting.ButtonType.panelOff:
					label.applyGradient = false;
					break;
			}
		}
		// Button labels are moved to (-4, 6) on every call.
		if (isButtonLabel)
		{
			label.transform.localPosition = new Vector3(-4f, 6f, 0f);
		}
	}
}
