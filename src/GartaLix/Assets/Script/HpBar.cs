/*
 * Drives a health gauge sprite whose horizontal scale follows a fill value, easing toward each new
 * target over half a second. SetProgress records the start value and the change, Update counts the
 * shared timer down each frame and recomputes the value, and UpdateProgress writes it to the gauge
 * scale unless escape is set. Init should run first so the gauge starts full.
 */
using UnityEngine;

/// <summary>
/// Hp Bar.
/// 敵、味方HpBar
/// </summary>
public class HpBar : MonoBehaviour
{
	private const float			cProgressTime		= 0.5f;
	/// <summary>
	/// Multiplying by this turns the remaining time into a fraction of the animation; with 0.5 s it
	/// is 2.
	/// </summary>
	private const float			cProgressTimeInv	= ( 1.0f / cProgressTime );
	private Transform			_cacheTrans;
	private GameObject			_cacheObject;

	[SerializeField] private float width;
	[SerializeField] private float height;
	
	private Vector3				v3;
	private float				from;
	private float				toVec;
	/// <summary>
	/// Current displayed fill, 1 for full; Update moves it from from toward from + toVec.
	/// </summary>
	private float				progress;
	/// <summary>
	/// Seconds left in the current animation; zero means idle, which is what isUpdateProgress
	/// reports.
	/// </summary>
	private float				time;

	[HideInInspector]
	public bool					escape;

	#region
	[SerializeField] private UISprite AttributeUI;
	[SerializeField] private UISprite hpGaugeTexture;
	[SerializeField] private UISprite hpFrameTexture;


	#endregion

	#region MonoBehaviour methods
	//----------------------------------------------------
	public Transform cacheTrans {
		get {
			if( _cacheTrans == null )
			{
				_cacheTrans = base.transform;
			}
			return _cacheTrans;
		}
	}

	public GameObject cacheObject {
		get {
			if( _cacheObject == null )
			{
				_cacheObject = base.gameObject;
			}
			return _cacheObject;
		}
	}

	void Start () {

	}
	#endregion

	#region
	//----------------------------------------------------
	public void Init()
	{
		from = 1.0f;
		toVec = 0;
		progress = 1.0f;
		time = 0;
		hpFrameTexture.alpha = 0.5f;
	}
	#endregion


	#region MonoBehaviour methods
	//----------------------------------------------------
	void Update ()
	{
		if( 0.0f < time )
		{
			time = Mathf.Max( time - Time.deltaTime, 0.0f );

			// Example: from 1, toVec -0.6 and 0.25 s left give 1 + -0.6 * (1 - 0.5) = 0.7; once
			// time reaches zero the result is exactly the target.
			progress = from + toVec * ( 1.0f - time * cProgressTimeInv );
			UpdateProgress();
		}
	}
	#endregion


	#region Public method
	//----------------------------------------------------
	public void SetProgress( float toProgress )
	{
		// Starting from the current progress lets a new target interrupt a running animation
		// without a jump.
		from = progress;
		toVec = toProgress - progress;

		time = cProgressTime;
	}

	public void SetActiveGauge(bool enable)
	{
		hpGaugeTexture.cachedGameObject.SetActive( enable );
		hpFrameTexture.cachedGameObject.SetActive( enable );
	}


	public bool isUpdateProgress()
	{
		return 0.0f < time;
	}
	#endregion


	#region Local method
	//----------------------------------------------------
	private void UpdateProgress()
	{
		// escape only stops writing the scale; progress and time still advance meanwhile.
		if( escape == true )
		{
			return;
		}

		v3 = Vector3.one;
		v3.x = progress;
		hpGaugeTexture.cachedTransform.localScale = v3;
	}

	public void SetProgressColor( Color color )
	{
		hpGaugeTexture.color = color;
	}


	//属性表示
	private static readonly Vector3 cAttributeScale = Vector3.one * 0.5f;
	public void SetAttributeName( int attrID )
	{
		// Parses as (attrID equals its clamp) == false, so any ID outside 1 to 5 hides the icon.
		if( attrID == Mathf.Clamp( attrID, 1, 5) == false)
		{
			AttributeUI.cachedGameObject.SetActive( false );
		}else{
			AttributeUI.cachedGameObject.SetActive( true );
			AttributeUI.spriteName = GameConfig.mainAttrIconLargeNameList[attrID];

			AttributeUI.MakePixelPerfect();
            // Applied after MakePixelPerfect so the icon ends up at half its pixel-perfect size.
            AttributeUI.cachedTransform.localScale = cAttributeScale;
		}
	}
	#endregion
}
