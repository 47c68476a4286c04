/*
 * Turns a game object into a looping finger cursor: SetCursor adds the sprite at the start point,
 * then a looping position tween and a looping alpha tween, each shaped by a three-key curve whose
 * end tangents come from GetLinearTangent.
 */
using UnityEngine;
using System.Collections.Generic;


/*
 **	チュートリアルのカーソル制御
*/
public class TutorialCursor : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetCursor( Vector2 from , Vector2 to , UIAtlas cursorAtlas )
	{
		UISprite sprite = gameObject.AddComponent<UISprite>();
		sprite.atlas		= cursorAtlas;
		sprite.spriteName	= "00_icon_finger";
		sprite.MakePixelPerfect();
		// Depth 2 draws the cursor above the focus frame, which TutorialFocus gives depth 1.
		sprite.depth		= 2;

		transform.localPosition = new Vector3( from.x , from.y );

		SetCursorMove( from , to );
		SetCursorAlpha();
	}

	public void SetCursorMove( Vector2 from , Vector2 to )
	{
		TweenPosition	tween			= gameObject.AddComponent<TweenPosition>();
		tween.style						= UITweener.Style.Loop;
		tween.from						= new Vector3( from.x , from.y );
		tween.to						= new Vector3( to.x , to.y );

		// 自作加減速
		List< Keyframe > AB				= new List<Keyframe>();
		// The finger reaches to at 75% of each loop and holds there; A's out-tangent is 1/0.75 ≈
		// 1.33 and C's in-tangent 0.
		Keyframe A = new Keyframe( 0.00f , 0.00f );
		Keyframe B = new Keyframe( 0.75f , 1.00f );
		Keyframe C = new Keyframe( 1.00f , 1.00f );
		float AtangentB = GetLinearTangent(A,B);
		float BtangentC = GetLinearTangent(B,C);
		A.outTangent = AtangentB;
		C.inTangent = BtangentC;
		AB.Add(A);
		AB.Add(B);
		AB.Add(C);
		tween.animationCurve = new AnimationCurve( AB.ToArray() );
	}

	public void SetCursorAlpha()
	{
		TweenAlpha	tween	= gameObject.AddComponent<TweenAlpha>();
		tween.style			= UITweener.Style.Loop;
		tween.from			= 1.0f;
		tween.to			= 0.0f;

		// 自作加減速
		List< Keyframe > AB				= new List<Keyframe>();
		// Curve value 0 keeps alpha at from (1) for the first 75% of the loop, then it fades to 0
		// by the end; C's in-tangent is 1/0.25 = 4.
		Keyframe A = new Keyframe( 0.00f , 0.00f );
		Keyframe B = new Keyframe( 0.75f , 0.00f );
		Keyframe C = new Keyframe( 1.00f , 1.00f );
		float AtangentB = GetLinearTangent(A,B);
		float BtangentC = GetLinearTangent(B,C);
		A.outTangent = AtangentB;
		C.inTangent = BtangentC;
		AB.Add(A);
		AB.Add(B);
		AB.Add(C);
		tween.animationCurve = new AnimationCurve( AB.ToArray() );
	}

	protected float GetLinearTangent( Keyframe from_keyframe , Keyframe to_keyframe )
	{
		// フレーム間の差分を取る
		Vector2 v2from		= new Vector2();
		Vector2 v2to		= new Vector2();
		Vector2 v2temp		= new Vector2();

		v2from.x	= from_keyframe.time;
		v2from.y	= from_keyframe.value;
		v2to.x		= to_keyframe.time;
		v2to.y		= to_keyframe.value;
		
		v2temp = v2to - v2from;
		
		// Slope between two keys; keys with equal time divide by zero and give an infinite or NaN
		// float.
		return ( v2temp.y / v2temp.x );
	}

}
