/*
 * On/off slider: Init places the thumb at one end without animating, SetState flips the state and
 * plays the thumb tween forward or back, and SetButtonBg picks the background sprite.
 */
using UnityEngine;

public class SliderButton : MonoBehaviour
{
	public UISprite Bg;
	public UISprite ThumbSprite;
	public TweenPosition tweenPosition;
	public bool IsState;
	public Vector3 startPosition;
	public Vector3 endPositon;
	
	public ExternalData ed
	{	get { return SingleObject<ExternalData>.instance;}}
	
	//ボタン状態_Initalize_必ずやる.
	public void Init(bool _isEnable)
	{
		// The tween ends are reset on each Init, so Play and PlayReverse move between
		// startPosition and endPositon.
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
	/// <summary>
	/// Does not refresh the background, so SetButtonBg must be called separately for the sprite to
	/// follow.
	/// </summary>
	public virtual void SetState()
	{
		IsState = ! IsState;
		if(IsState){
			tweenPosition.Play();
		}else{
			tweenPosition.PlayReverse();
		}
	}
	public virtual void SetButtonBg()
	{
		if(IsState){
			Bg.spriteName = "00_on";
		}else{
			Bg.spriteName = "00_off";
		}
	}
}
