/*
 * A title-screen banner item that shows the texture stored in ExternalData.titleBanners under its
 * banner id, and destroys its own object when no texture exists for that id. After Initialize,
 * Update resizes and tints the item each frame based on how far the roll list's scroll view is
 * from this item's centred position. SetRate sets the distance scale. Until SetRate is called,
 * _rate is 0, so dis stays 0 and the item stays at full size and white. A click forwards the
 * banner data to UIManager.
 */
using UnityEngine;

public class BannerTitleBase : MonoBehaviour {
	public int index;
	public UITexture uiTexture;
	public Net.BannerData data;
	private TitleBannerRollListAdviser rollListAdviser;
	public float maxInv;
	private float range;

	private Vector3 _pos;
	private float _from;
	private float _rate;
	private Transform _transform;
	
	private UIDragScrollView view;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	public bool isInitialize { get; private set; }

	public void Initialize(TitleBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index)
	{	
		data = _bannerData;
		if( ed.titleBanners.ContainsKey( ( uint )data.banner_id ) ){
			index = _index;
			Texture2D texture2d = ed.titleBanners[ ( uint )data.banner_id ] ;
			uiTexture.mainTexture = texture2d;
			uiTexture.material = ResourceManager.CreateMaterial( texture2d );
			uiTexture.width = 374;
			uiTexture.height = 87;
				
			gameObject.AddComponent<UIDragScrollView>();
		}
		else {
			// Destroy takes effect later in the frame, so the assignments below still run and
			// isInitialize still becomes true.
			DestroyObject (gameObject);
		}
		
		_transform = transform;
		rollListAdviser = _rollListAdviser;
		range = rollListAdviser.itemSize;
		// Scroll x at which this item is centred, e.g. adviser x 0, itemSize 400, index 2 gives
		// -800.
		_from = rollListAdviser.transform.localPosition.x - index * rollListAdviser.itemSize;
		
		isInitialize = true;
	}

	public void SetRate( int num ) {
		// With range 400 and num 3 the rate is 1/1200, so dis reaches 1 after 1200 units of
		// scroll.
		_rate = 1f / ( range * num );
	}

	void Update() {
		if (!isInitialize)
			return;

		float dis = ( rollListAdviser.scrollView.localPosition.x - _from ) * _rate;
		
		float sinVal = Mathf.Sin (dis * Mathf.PI);
		// Scale goes from 1 at dis 0 down to 0.6 at dis 0.5, e.g. dis 0.25 gives 1 - 0.4 * 0.707,
		// about 0.717, which is drawn gray because it is below 0.85.
		float _scale = 1 - Mathf.Abs (sinVal * 0.4f);

		// Values below 0.7 are clamped, so dis 0.5 shows at 0.7 rather than 0.6.
		_transform.localScale = _scale >= 0.7f ? new Vector3 (_scale, _scale, 1) : new Vector3 (0.7f, 0.7f, 1);
		uiTexture.color = _scale >= 0.85f ? Color.white : Color.gray;
	}

	public void OnClickHomeBanner() {
		um.OnClickHomeBanner(data);
	}
}
