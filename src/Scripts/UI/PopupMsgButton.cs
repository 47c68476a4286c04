/*
 * Press-and-hold help popup. Awake loads the Popup prefab, registers OnPress and OnRelease with a
 * UIEventTrigger, and ensures a BoxCollider. The first press instantiates the popup as a child;
 * later presses just reactivate it. Each press refills the title and content and raises the icon.
 * Release hides the popup and lowers the icon. End destroys the popup. If the prefab fails to
 * load, Awake returns before registering, so presses do nothing.
 */
using UnityEngine;

public class PopupMsgButton : MonoBehaviour {

	public UISprite icon;
	public string titleText = "";
	public string contentText = "";
	public BoxCollider boxcollider;

	Popup popup;
	GameObject popupPrefab;
	bool initFlag=false;

	void Awake () {
		popupPrefab = Resources.Load( "Prefabs/Common/Popup" ) as GameObject;
		if( popupPrefab == null ) {
			return;
		}

		UIEventTrigger _EventTrigger = GetComponent<UIEventTrigger>();

		if( _EventTrigger == null ) {
			_EventTrigger = gameObject.AddComponent<UIEventTrigger>();
		}

		_EventTrigger.onPress.Add( new EventDelegate( OnPress ) );
		_EventTrigger.onRelease.Add( new EventDelegate( OnRelease ) );
		
		BoxCollider Obj = GetComponent<BoxCollider>();
		
		if( Obj == null ) {
			boxcollider = gameObject.AddComponent<BoxCollider>();;
		}
		else {
			boxcollider = gameObject.GetComponent<BoxCollider>();
		}

		// The two-argument Vector3 gives depth 0, so the hit area is 50 by 50.
		boxcollider.size = new Vector3( 50, 50 );
	}

	void End() {
		if( popup != null ) {
			DestroyObject( popup.gameObject );
			popup = null;
		}
	}

	public void OnPress()
	{
		if(initFlag)
		{
			// initFlag is set only after a popup exists. If instantiation fails, OnPress returns
			// before setting it, so the next press tries again.
			popup.gameObject.SetActive(true);
		}
		else if( popup == null ) {
			popup = ResourceManager.CreateObject<Popup>( popupPrefab,transform );
			if( popup == null )
			{
				return;
			}
		}
		
		if( icon != null ) {
			// Raised to 30 while the popup is shown; OnRelease puts it back to 25.
			icon.depth = 30;
		}

		popup.Initialize( titleText, contentText, popup.Bg);

		initFlag = true;
	}

	public void OnRelease()
	{
		if(initFlag)
		{
			if( icon != null ) {
				icon.depth = 25;
			}
			// The popup is only hidden, so the next press reuses it.
			popup.gameObject.SetActive(false);
		}
	}
}
