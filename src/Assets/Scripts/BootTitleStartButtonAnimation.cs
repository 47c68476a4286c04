/*
 * Scales the button's transform a little each frame toward a size set by state. The button shrinks
 * while disabled, pulses while normal and grows while pressed. Enable and Disable change the state
 * and the collider together, and OnPress switches between Normal and Pressed only when the button
 * isn't disabled.
 */
using UnityEngine;

//
// タイトル開始ボタン.cs
//
public class BootTitleStartButtonAnimation : MonoBehaviour
{

//SeriazlizeField
	public Transform	tweenTarget					= default(Transform);
	public UIWidget		widgets						= default(UIWidget);
	public	Collider	startButtonCollider			= default(Collider);

	public	float		loopTime					= 2.5f;
	public	 Vector3	popupScale					= new Vector3(0.01f,0.01f,0.01f);
	public	 Vector3	loopScale					= new Vector3(0.05f,0.05f,0.05f);
	public	 Vector3	pressedScale				= new Vector3(1.2f,1.2f,1.2f);

//public
	public float	duration				= 0.2f;

	public State	state					= State.Normal;


//
//	State
//
	public enum State
	{
		Disable,
		Normal,
		Pressed
	}

//
//	Use For This
//
	void Start()
	{

	}

//
//	Update is called once per frame
//	フレーム終了などの処理
//
	void Update()
	{
		//ポップアップしてからループアニメーション
		if(state == State.Disable)
		{
			tweenTarget.localScale = Vector3.Lerp (tweenTarget.localScale, popupScale, duration);
		}

		//ノーマルなら小状態
		if(state == State.Normal)
		{
			// The sine runs from -1 to 1 once every loopTime seconds, so with loopScale 0.05 each
			// axis swings between 1.0 and 1.1 every 2.5 s; realtimeSinceStartup keeps it pulsing
			// even when timeScale is zero.
			Vector3 newScale = (Vector3.one + (this.loopScale * (1.0f + Mathf.Sin(Time.realtimeSinceStartup * Mathf.PI * 2 / loopTime))));
			// duration is used as the lerp fraction, so each frame closes 20% of the remaining
			// gap, and the speed depends on the frame rate.
			tweenTarget.localScale = Vector3.Lerp (tweenTarget.localScale, newScale, duration);
		}
		else if (state == State.Pressed)
		{
			tweenTarget.localScale = Vector3.Lerp (tweenTarget.localScale, pressedScale, duration);
		}
	}


//
//	無効化をする
//
	public void Disable()
	{
		state = State.Disable;
		startButtonCollider.enabled = false;
	}

//
//  有効化をする
//
	public void Enable()
	{
		state = State.Normal;
		startButtonCollider.enabled = true;
		// Snapping to popupScale makes the button grow back from tiny into the pulse.
		tweenTarget.localScale = popupScale;
	}

//
//  押下判定
//
	public void OnPress (bool isPressed)
	{
		// Presses are ignored while the component is disabled or in the Disable state, so a press
		// can't restore Normal.
		if (enabled == true && (state) != State.Disable)
		{
			if(isPressed)
			{
				state = State.Pressed;
			}
			else
			{
				state = State.Normal;
			}
		}
	}

//
//  ホバースタート
//
	public void OnHover (bool isOver)
	{
		if (enabled)
		{

		}
	}

//
//  OnValidate　エディット時に値を自動入力
//
	public void OnValidate()
	{
		if(tweenTarget == null)
		{
			// Defaults to this object's own transform when none is assigned in the editor.
			tweenTarget = transform;
		}
	}
}
