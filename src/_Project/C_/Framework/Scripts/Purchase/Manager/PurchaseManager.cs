using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseManager : SingleObject< PurchaseManager >
{
	/** PurchaseManager 프리팹 생성 유틸 */
	static public PurchaseManager Create() {
		// Resources.Load returns null when the prefab is missing, which makes Instantiate throw.
		PurchaseManager instance = ((GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/Manager/" + "PurchaseManager" ) )).GetComponent< PurchaseManager >();
		instance.gameObject.name = "PurchaseManager";
		Transform trans = instance.gameObject.transform;
		trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;
		return instance;
	}

	[HideInInspector]
	public Purchase.ProductManager productManager;

	bool _IsPurchaseOpen;
	public bool IsPurchaseOpen
	{
		get { return _IsPurchaseOpen; }
		// Opening the purchase flow switches the MultiplayManager's game-thread check off, and
		// closing it switches the check back on.
		set
		{
			_IsPurchaseOpen = value;
			SingleObject< ExitGames.Client.MultiplayCode.MultiplayManager >.instance.DoCheckGameThread = !value;
		}
	}

	PurchasePageManager _ppm;
	public PurchasePageManager ppm
	{
		get
		{
			// The PurchasePageManager is looked up once on this object and then cached.
			if ( _ppm == null )
			{
				_ppm = GetComponent< PurchasePageManager >();
			}
			return _ppm;
		}
	}

	// Use this for initialization
	void Awake()
	{
		// Going through the setter also re-enables the multiplay thread check at startup.
		IsPurchaseOpen = false;

		productManager = gameObject.AddComponent< Purchase.ProductManager >();
	}

	/** 모바일 페이먼트가 만들어질때 한번 사용되는 */
	IEnumerator Start()
	{
		yield break;
	}

	void Update()
	{
	}
}
