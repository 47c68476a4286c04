/*
 * Builds a focus frame on a game object: SetFocus adds a sliced frame sprite sized to a hole plus
 * margin, and the optional ping-pong tweens pulse its scale or alpha on a linear curve.
 */
using UnityEngine;
using System.Collections.Generic;

/*
**	チュートリアルのフォーカス制御
*/
public class TutorialFocus : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetFocus( Rect hole , UIAtlas focusAtlas ,float offset )
	{
		UISprite sprite = gameObject.AddComponent<UISprite>();
		sprite.atlas		= focusAtlas;
		sprite.spriteName	= "00_frame_light";
		sprite.MakePixelPerfect();
		sprite.type			= UIBasicSprite.Type.Sliced;
		// The margin is added on both sides and truncated to int: a 200x80 hole with offset 35
		// gives 270x150.
		sprite.width		= (int)(hole.width+offset*2.0f );
		sprite.height		= (int)(hole.height+offset*2.0f );
		sprite.depth        = 1;
	}

	public void SetFocusScaling( float w , float h )
	{
		TweenScale	tween			= gameObject.AddComponent<TweenScale>();
		// PingPong scales from 1 to (w, h) and back without end; the two keys make the change
		// linear.
		tween.style						= UITweener.Style.PingPong;
		tween.from						= new Vector3( 1.0f , 1.0f );
		tween.to						= new Vector3( w , h );
		
		// 自作加減速
		List< Keyframe > AB				= new List<Keyframe>();
		Keyframe A						= new Keyframe( 0.0f , 0.0f );
		Keyframe B						= new Keyframe( 1.0f , 1.0f );
		AB.Add(A);
		AB.Add(B);
		tween.animationCurve			= new AnimationCurve( AB.ToArray() );
	}

	public void SetFocusAlpha( float to )
	{
		TweenAlpha	tween			= gameObject.AddComponent<TweenAlpha>();
		tween.style						= UITweener.Style.PingPong;
		tween.from						= 1.0f;
		tween.to						= to;
		
		// 自作加減速
		List< Keyframe > AB				= new List<Keyframe>();
		Keyframe A						= new Keyframe( 0.0f , 0.0f );
		Keyframe B						= new Keyframe( 1.0f , 1.0f );
		AB.Add(A);
		AB.Add(B);
		tween.animationCurve			= new AnimationCurve( AB.ToArray() );
	}
}
