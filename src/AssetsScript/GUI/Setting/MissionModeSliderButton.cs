/*
 * Mission-mode toggle that shows one of two language strings on the slider and swaps its sprites
 * and label position to match the state.
 */
using UnityEngine;

public class MissionModeSliderButton : SliderButton
{
	public GameObject labelObject;
	public UILabel buttonLabel;
	private string normalString;
	private string hardString;
	
	/// <summary>
	/// Hides SliderButton.Init rather than overriding it, so a call through a SliderButton
	/// reference skips loading the labels. The two strings are fetched once and kept.
	/// </summary>
	public void Init(bool _isEnable)
	{
		if(normalString == null)
		{	normalString = ed.GetLanguageData("common_name_375");}
		if(hardString == null)
		{	hardString = ed.GetLanguageData("common_name_376");}
		
		tweenPosition.from = startPosition;
		tweenPosition.to = endPositon;
		if(_isEnable){
			ThumbSprite.transform.localPosition = tweenPosition.to;
		}else{
			ThumbSprite.transform.localPosition = tweenPosition.from;
		}
		IsState = _isEnable;
		
		SetButtonBg();
	}
	public override void SetButtonBg ()
	{
		// The off state shows the first string with the label on the left; the on state shows the
		// second, nearer the middle.
		if(IsState != true)
		{
			Bg.spriteName = "05_switch_bl";
			ThumbSprite.spriteName = "05_botan_bl";
			labelObject.transform.localPosition = new Vector3(-63, -5,0f);
			buttonLabel.text = normalString;
		}else
		{
			Bg.spriteName = "05_switch_red";
			ThumbSprite.spriteName = "05_botan";
			labelObject.transform.localPosition = new Vector3(-16, -5,0f);
			buttonLabel.text = hardString;
		}
	}
}
