/*
 * Holds a vertical scroll offset y, kept between 0 and height, and writes it each Update into the
 * localPosition of every Transform in targetList. Velocity vy is added to y and then decays by a
 * factor of 0.8 per call. StartTouch classifies a touch as a content drag or a scroll-bar touch,
 * and a bar touch only becomes active after DELAY_FRAME Update calls. Move then either subtracts
 * the drag delta or maps the pointer onto the bar, and Scroll either sets vy or leaves bar mode.
 * Update must run once per frame, since it does clamping, the bar-delay countdown and the ticky
 * distance count behind PlaySe.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スクロールビュークラス
/// 主に最大スクロール量、現在のスクロール量の制御を行う
/// </summary>
public class ScrollView {

	/// <summary>
	/// Distance ticky must reach before UpdateSe calls PlaySe.
	/// </summary>
	private const float DISTANCE_SOUND = 25f;
	private const float BAR_ENABLE_RANGE = 40f;
	private const float BAR_BASE_POS_Y = 260f;
	/// <summary>
	/// Number of Update calls a bar touch waits before BarActive turns on.
	/// </summary>
	private const int DELAY_FRAME = 10;

	#region 旧型
	/// <summary>
	/// スクロールさせる親
	/// </summary>
	public float viewTop;
	/// <summary>
	/// 表示する親
	/// </summary>
	public float viewHeight;
	/// <summary>
	/// スクロールする最大高さ
	/// </summary>
	public float height;
	/// <summary>
	/// 前スクロールの現在地(y)
	/// </summary>
	public float prevY;
	/// <summary>
	/// 現在位置のスクロール量(y)
	/// </summary>
	public float y;
	/// <summary>
	/// 現在スクロールしているスピード量(y)
	/// </summary>
	public float vy;
	/// <summary>
	/// スクロールバーの高さオフセット
	/// </summary>
	public float barOffset;
	/// <summary>
	/// スクロールバーのサイズオフセット
	/// </summary>
	public float barHeightOffset;
	/// <summary>
	/// ループ使用
	/// </summary>
	public bool isLoop;
	/// <summary>
	/// Used only when isLoop is true or repeatCount is read; loopHeight must then be non-zero,
	/// because both use it as an integer divisor or modulus.
	/// </summary>
	public int loopTop;
	public int loopHeight;
	/// <summary>
	/// Set by StartTouch; Scroll ignores input unless this or a bar mode is on.
	/// </summary>
	public bool dragEnable;
	#endregion
	/// <summary>
	/// 初期位置
	/// </summary>
	public float ticky;
	/// <summary>
	/// 遅延時間
	/// </summary>
	public float delay;
	/// <summary>
	/// isBarDelay marks a pending bar touch, and waitFrame counts the Update calls left until it
	/// activates.
	/// </summary>
	private bool isBarDelay;
	private int waitFrame;
	private VirtualResolution cacheVr;
	/// <summary>
	/// Touch position replayed into BarMove when the bar delay ends, so the bar jumps to where the
	/// touch began.
	/// </summary>
	private Vector3 cacheStartMousePos = Vector3.zero;

	public List<Transform> targetList = new List<Transform>();

	/*=========================================================================================
	//	外部クラスが扱う
	*///==========================================================================================
	public ScrollView( Transform target, float viewTop, float viewHeight, float height, float y, float barOffset = 0f ) {
		targetList.Add( target );
		this.viewTop = viewTop;
		this.viewHeight = viewHeight;
		// A negative height becomes 0, which makes isEnable false and disables Move and Scroll.
		this.height = Mathf.Max( height, 0f );
		this.y = this.prevY = y;
		this.barOffset = barOffset;

		ticky = y;
		vy = 0f;
		isLoop = false;
		BarActive = false;
		isBarDelay = false;
		waitFrame = 0;
	}

	public Transform target {
		// The first entry is always the constructor's target; StartTouch uses its parent's
		// position for hit testing.
		get { return targetList[ 0 ]; }
	}
	public bool BarActive { get; set; }

	public void BarDisable() {
		BarActive = false;
		isBarDelay = false;
		waitFrame = 0;
	}

	public void AddFollow( params Transform[] targets ) {
		foreach( Transform trm in targets ){
			// Nulls are skipped so Update never writes to a missing Transform.
			if( trm != null ){
				targetList.Add( trm );
			}
		}
	}

	public void Update() {
		// Example: vy 10 moves y by 10, 8, 6.4, and so on over successive calls, decaying toward
		// zero.
		y += vy;
		vy *= 0.8f;

		height = Mathf.Max( 0f, height );
		// Clamping happens here, after Move or BarMove may have pushed y out of range.
		y = Mathf.Clamp( y, 0f, height );

		if( isLoop ) {
			foreach( Transform trm in targetList ){
				// Example: loopTop 0, loopHeight 100, y 250.7 gives floor 250, and 250 % 100 = 50,
				// so the targets sit at 50.
				trm.localPosition = new Vector3( 0f, loopTop + ((Mathf.FloorToInt( y ) - loopTop) % loopHeight), 0f );
			}
		} else {
			foreach( Transform trm in targetList ){
				trm.localPosition = new Vector3( 0f, y, 0f );
			}
		}

		// UpdateSe needs the old prevY to measure this frame's travel, so prevY is updated only
		// afterwards.
		UpdateSe();
		prevY = y;

		if( isBarDelay ) {
			--waitFrame;
			// When the countdown ends, the bar becomes active and BarMove is replayed with dy 0;
			// isBarDelay is already false, so the zero-delta early return does not apply.
			if( waitFrame <= 0 ) {
				isBarDelay = false;
				BarActive = true;
				if( isEnable )
					BarMove( cacheStartMousePos, 0f );
			}
		}
	}

	public void StartTouch( IVirtualResolution vr, Vector2 mousePosition ) {
		BarDisable();
		// The touch is inside the view when its y lies above the parent's flipped virtual y and at
		// most viewHeight beyond it.
		var virtualPosition = vr.TransformToVirtual( target.transform.parent.position ).FlipY();
		var isEnableTop = ( virtualPosition.y + viewHeight ) >= mousePosition.y;
		var isEnableBottom = virtualPosition.y < mousePosition.y;
		// Touches with x beyond 600 count as the bar area rather than content.
		var isBarArea = mousePosition.x > 600f;
		dragEnable = isEnableTop && isEnableBottom && !isBarArea;
		isBarDelay = isEnableTop && isEnableBottom && isBarArea;
		if( isBarDelay ) {
			waitFrame = DELAY_FRAME;
			if( vr is VirtualResolution && cacheVr != vr ) {
				cacheVr = vr as VirtualResolution;
			}
			cacheStartMousePos = mousePosition;
		}
		// Clearing delay lets the next sound play as soon as ticky reaches DISTANCE_SOUND.
		ResetDelay();
	}

	public void Move( Vector3 mousePosition, float dy ) {
		if( !isEnable )
			return;

        // Bar handling is used both while the bar is active and while it is still pending.
        if( !BarActive && !isBarDelay )
		{
			Move( dy );
        }
		else
		{
			BarMove( mousePosition, dy );
		}
	}

	private void Move( float dy ) {
		// y may leave the valid range here; Update clamps it.
		y -= dy;
	}

	private void BarMove( Vector3 mousePosition, float dy ) {
		if( isBarDelay ) {
			// During the delay, calls without movement do nothing; real movement zeroes waitFrame
			// so the next Update activates the bar at once.
			if( dy == 0f ) {
				return;
			}
			if( waitFrame > 0 ) {
				waitFrame = 0;
			}
		}

		// Example: viewHeight 400, height 600, y 0 gives start 0, end 0.4, size 400 and barSize
		// 160; diff 300 gives clamp(220, 0, 240) / 240 ≈ 0.917, so y ≈ 550.
		var diff = mousePosition.y - ( BAR_BASE_POS_Y - top );
		var barSize = size * ( end - start );
		var per = Mathf.Clamp( diff - ( barSize / 2f ), 0f, size - barSize ) / ( size - barSize );
		y = height * per;
	}

	public void Scroll( float dy ) {
		if( !isEnable )
			return;
		if( !dragEnable && !BarActive && !isBarDelay)
			return;

		// A scroll in bar mode ends bar mode without giving the content any velocity.
		if( BarActive || isBarDelay ) {
			BarDisable();
		} else {
			vy = dy;
		}
	}

	private void UpdateSe() {
		var delta = Mathf.Abs( y - prevY );
		// Tiny movements below 0.2 neither add distance nor count down delay.
		if( delta < 0.2f )
			return;

		ticky += delta;
		// delay only counts down on frames where the view moves.
		delay -= Time.deltaTime;
		if( delay > 0f )
			return;
		if( ticky < DISTANCE_SOUND )
			return;

		// PlaySe resets ticky through ResetSe, so the next sound needs another 25 units of travel.
		PlaySe();
	}

	private void ResetSe() {
		ResetTicky();
		SetSeDelay();
	}

	private void ResetTicky() {
		ticky = 0f;
	}

	private void ResetDelay() {
		delay = 0f;
	}

	private void SetSeDelay() {
	}

	private void PlaySe() {
		ResetSe();
	}

	public bool isEnable { get { return height > 0f; } }

	// ----------------------------------
	// 汎用的なプロパティ
	public int repeatCount { get { return ( Mathf.FloorToInt( y ) - loopTop ) / loopHeight; } }

	/// <summary>
	/// Fractions of height plus viewHeight; for example y 0, height 600, viewHeight 400 gives start
	/// 0 and end 0.4.
	/// </summary>
	public float start { get { return y / ( height + viewHeight ); } }
	public float end { get { return ( y + viewHeight ) / ( height + viewHeight ); } }
	public float top { get { return viewTop + barOffset; } }
	public float size { get { return viewHeight + barHeightOffset; } }
}
