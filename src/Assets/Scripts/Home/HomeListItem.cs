/*
 * One entry of the home roll list. Initialize links the entry to the adviser, caches a reference x
 * 450 units left of homeScroll, and makes the entry drag the list. Update then scales and tints
 * the entry each frame from its x position.
 */
using UnityEngine;

public class HomeListItem : MonoBehaviour {

	public int index;
	public float maxInv;
	public Transform scrollView;
	public HomeRollListAdviser rollListAdviser;
	public UIPanel panel;
	public UISprite bg;
	public UITexture textureString;
	public bool isInitialize { get; private set; }

	private Transform _transform;
	private Vector3 _pos;
	[HideInInspector]public bool isOn;
	private float _from;
	private float _rate;
	public BoxCollider buttonCollider;

	public virtual void Initialize(HomeRollListAdviser _rollListAdviser){
		
		rollListAdviser = _rollListAdviser;
		_transform = transform;
		maxInv = 1.0f / rollListAdviser.max;
		_from = rollListAdviser.homeScroll.localPosition.x - 450.0f;
		_rate = 1.0f / 900.0f;

		gameObject.AddComponent<UIDragScrollView>();

		isInitialize = true;
	}
	
	// Update is called once per frame
	void Update () {

		if(!isInitialize) return;
		
		//数値を正規化(0～1)
		_pos = transform.localPosition;
		// rate is 0.5 when the item sits on homeScroll's x and 0 or 1 at 450 units to either side.
		// Sin of rate·π gives scale 1 at the centre, falling toward 0 at the edges, and the scale
		// is clamped up to 0.7.
		float rate = (_pos.x + rollListAdviser.scrollView.localPosition.x - _from) * _rate;
		float rad = Mathf.Sin(rate * Mathf.PI);
		float scale = Mathf.Abs(rad * 1.0f);

		_transform.localScale = scale >= 0.7f ? new Vector3(scale, scale, 1.0f) : new Vector3(0.7f, 0.7f, 1.0f);

		// Scale above 0.8 means the item is within about 184 units of the centre, so that item is
		// drawn on top in white and the others are grey.
		panel.depth			  = scale > 0.8f ? 3 : 2;
		bg.color			  = scale > 0.8f ? Color.white : Color.gray;
		textureString.color	  = scale > 0.8f ? Color.white : Color.gray;
		Vector3 pos 		  = buttonCollider.center;
		pos.z 				  = panel.depth > 0 ? -100 : 100;
		buttonCollider.center = pos;
	}
}
