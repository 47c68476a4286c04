/*
 * Tracks one pointer each frame, from the first touch on iOS and Android or from the mouse
 * elsewhere, as a per-frame state machine. Update clears the frame state and then reads a position
 * with Y flipped so the origin is at the top. It then calls SetTouch, SetMoveOrHold or SetEnd. The
 * public getters expose the state that the most recent Update produced. Create must be called
 * first, because getInstance stays null until then.
 */
using System;
using UnityEngine;

public class InputManager : MonoBehaviour
{
	private bool isTouchDevice;
	public enum TouchAction
	{ 
		None,
		Touch,
		Hold,
		Move,
		End,
		/// <summary>
		/// Out shares the value of None, so isTouch_None also covers Out.
		/// </summary>
		Out = None,	// タッチしていない (None と同じ)
	}
	private TouchAction action;
	private int touchCount;
	private const float cDoubleTapTime = 0.3f;
	
	private Vector2 tapPos = Vector2.zero;
	private Vector2 inputPos = Vector2.zero;
	private Vector2 lastInputPos = Vector2.zero;
	private Vector2 inertia = Vector2.zero;
	/// <summary>
	/// An end-of-touch flick needs the smoothed per-frame inertia to exceed 12 units on an axis.
	/// </summary>
	private float flickInertia = 12;
	private PageFlickDir flickDir = PageFlickDir.None;
	private bool isHold;
	private float holdTime;

	private static InputManager instance = null;
	
	/// <summary>
	/// Creates at most one instance, on a new GameObject named after the type.
	/// </summary>
	public static void Create()
	{
		if(!instance)
		{
			instance = new GameObject(typeof(InputManager).ToString(), typeof(InputManager)).GetComponent<InputManager>();
		}
	}
	
	public static void Delete()
	{
		if(instance)
		{
			Destroy(instance.gameObject);
		}
		instance = null;
	}
	
	public static InputManager getInstance
	{
		get{return instance;}
	}

	public bool isTouch_None(){ return action == TouchAction.None;}
	public bool isTouch_Touch(){ return action == TouchAction.Touch;}
	public bool isTouch_Hold(){ return action == TouchAction.Hold;}
	public bool isTouch_Move(){ return action == TouchAction.Move;}
	public bool isTouch_End(){ return action == TouchAction.End;}
	
	private VirtualResolution _vr;
	
	private Vector2? cacheScreenSize;
	
	public void SetVR(VirtualResolution vr)
	{
		this._vr = vr;
		// Dropping the cached size makes ScreenSize recompute against the new virtual resolution.
		this.cacheScreenSize = null;
	}
	
	void Start()
	{
		isTouchDevice = (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android);
	}

	/// <summary>
	/// 前回フレームからの移動量
	/// </summary>
	public Vector2 Move
	{
		get {return inputPos - lastInputPos;}
	}
	
	public float HoldTime
	{
		get {return this.holdTime;}
	}
	
	/// <summary>
	/// タッチしている位置を取得する。
	/// </summary>
	public Vector2 TouchPos
	{
		get { return inputPos; }
	}
	
	public Vector2 ScreenSize
	{
		get
		{
			if(!cacheScreenSize.HasValue)
			{
				// The size is computed once and cached, so a later change in Screen size is not
				// picked up unless SetVR is called.
				cacheScreenSize = this._vr ? new Vector2(_vr.virtualWidth, _vr.virtualHeight) : new Vector2(Screen.width, Screen.height);
			}
			
			return cacheScreenSize.Value;
		}
	}

	public Vector2 TouchPos_Center
	{
		// For example, on a 640x960 screen a touch at (320, 480) gives (0, 0).
		get {return inputPos - ScreenSize * 0.5f;}
	}
	
	public Vector2 GetTouchAreaClamp(Rect Area,bool toCenter)
	{
		Vector2 pos = inputPos;
		
		pos.x = Mathf.Clamp(pos.x, Area.xMin, Area.xMax);
		pos.y = Mathf.Clamp(pos.y, Area.yMin, Area.yMax);
		if(toCenter)
		{
			pos -= this.ScreenSize * 0.5f;
		}
		
		return pos;
	}
	
	public TouchAction Action
	{
		get {return action;}
	}
	
	public Vector2 Inertia
	{
		get {return inertia;}
	}

	public PageFlickDir FlickDir
	{
		get {return this.flickDir;}
	}

	/// <summary>
	/// タッチ開始時の処理
	/// </summary>
	private void SetTouch()
	{
		// Setting lastInputPos to the current position makes Move read zero on the touch-down
		// frame.
		lastInputPos = tapPos = inputPos;
		inertia = Vector2.zero;
		isHold = true;
		holdTime = 0.0f;
		action = TouchAction.Touch;
	}

	/// <summary>
	/// タッチ中の処理
	/// 移動、ホールド
	/// </summary>
	private void SetMoveOrHold()
	{
		if(isHold)
		{
			action = TouchAction.Hold;
			holdTime += Time.deltaTime;
			// 36 is 6 squared, so the touch becomes a move once it drifts more than 6 units from
			// the tap point. For example, a drift of (4, 5) gives 41. After that it stays a move
			// until the touch ends.
			if(36.0f < (inputPos - tapPos).sqrMagnitude)
			{
				action = TouchAction.Move;
				isHold = false;
			}
		}
		else
		{
			holdTime = 0.0f;
			action = TouchAction.Move;
		}
		Vector3 move = inputPos - lastInputPos;
		// Moves the inertia halfway toward this frame's movement. For example, from (0,0) two
		// moves of (20,0) give (10,0) and then (15,0).
		inertia = Vector2.Lerp(inertia, move, 0.5f);
	}

	/// <summary>
	/// タッチ終了時の処理
	/// </summary>
	private void SetEnd()
	{
		isHold = false;
		holdTime = 0.0f;
		action = TouchAction.End;
		
		flickDir = PageFlickDir.None;
		// The horizontal axis wins when both axes exceed the threshold. A negative x gives Left
		// and a negative y gives Down.
		if(Mathf.Abs(inertia.x) > flickInertia )
		{
			flickDir = inertia.x < 0.0f ? PageFlickDir.Left : PageFlickDir.Right;
		}
		else if(Mathf.Abs(inertia.y) > flickInertia)
		{
			flickDir = inertia.y < 0.0f ? PageFlickDir.Down : PageFlickDir.Up;
		}
	}

	void Update()
	{
		touchCount = 0;
		lastInputPos = inputPos;
		action = TouchAction.None;
		// Clearing the state each frame means Touch and End last for one frame and FlickDir is set
		// only on the end frame.
		flickDir = PageFlickDir.None;
		
		if (isTouchDevice)
		{
			touchCount = Input.touchCount;
			if( 0 < touchCount )
			{
				// Only the first touch is tracked, so extra fingers are ignored.
				Touch touch = Input.GetTouch(0);

				if(_vr)	{	inputPos = _vr.GetMousePosition(touch.position).FlipY();			}
				else	{	inputPos = touch.position;	inputPos.y = (float)Screen.height - inputPos.y;}
				
				// Ended and Canceled both reach SetEnd.
				switch(touch.phase)
				{
				case TouchPhase.Began:
					SetTouch();
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					SetMoveOrHold();
					break;
				default:
					SetEnd();
					break;
				}
			}
		}
		else
		{
			// Either button counts as pressed, but only the left button starts a touch. The right
			// button alone only drives move and hold.
			touchCount = (Input.GetMouseButton(0) ? 1 : 0) + (Input.GetMouseButton(1) ? 1 : 0);
			if( touchCount > 0 )
			{
				if(_vr){		inputPos = _vr.GetMousePosition(Input.mousePosition).FlipY();			}
				else{			inputPos = Input.mousePosition;	inputPos.y = (float)Screen.height - inputPos.y;}
				
				if(Input.GetMouseButtonDown(0))
				{
					SetTouch();
				}
				else
				{
					SetMoveOrHold();
				}
			}
			// Checked outside the pressed block because on the release frame the left button no
			// longer reads as held.
			if(Input.GetMouseButtonUp(0))
			{
				SetEnd();
			}
		}
	}
}
