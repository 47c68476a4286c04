/*
 * Rotates event banners by switching which child is active instead of scrolling. Each move starts
 * a short UIOperator slide. When the slide ends, it activates only bannerHomes[target] and closes
 * the operator. Update triggers a move after every 300 frames when there is more than one banner,
 * and ImageMove wraps indices within max.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomeBannerSwapListAdviser : MonoBehaviour
{
	public float itemSize;

	public UIPanel panel;

	public Transform swapView;

	public int current;

	public int target;

	protected UIScrollView scrollViewScript;

	protected InputManager input;

	protected bool initFlag;

	private UIOperator uiOperator;

	private int moveTime;

	public List<BannerEventHomeBase> bannerHomes = new List<BannerEventHomeBase>();

	public int max { get; protected set; }

	public float positionValue { get; protected set; }

	public float positionRate { get; protected set; }

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	public void Awake()
	{
		if (!InputManager.getInstance)
		{
			InputManager.Create();
		}
		input = InputManager.getInstance;
		initFlag = false;
	}

	public void Initialize(int _setIndex = 0)
	{
		// max comes from swapView's children, while ReturnBannarMove indexes bannerHomes. Each
		// list needs an entry at every index up to max-1.
		max = swapView.childCount;
		SetCenterChild(_setIndex);
		initFlag = true;
	}

	public void SetCenterChild(int _setIndex = 0)
	{
		// An empty view leaves target unchanged and starts no move. Initialize still sets
		// initFlag.
		if (swapView.childCount < 1)
		{
			return;
		}
		target = _setIndex;
		// Passed as the second argument, to, with Vector3.one as from.
		Vector3 value = new Vector3(-1f * itemSize, 0f);
		Vector3 vector = Vector3.one;
		SetBannarMove(vector, value, ReturnBannarMove);
	}

	public void ReturnBannarMove()
	{
		foreach (BannerEventHomeBase bannerHome in bannerHomes)
		{
			// Deactivates every banner, then activates only the target, so exactly one stays
			// visible.
			bannerHome.transform.gameObject.SetActive(false);
		}
		bannerHomes[target].transform.gameObject.SetActive(true);
		// uiOperator is set by SetBannarMove before the slide that calls this back.
		StartCoroutine(uiOperator.Close());
	}

	public void Start()
	{
		Initialize();
	}

	public void Update()
	{
		if (bannerHomes.Count > 1)
		{
			moveTime++;
			if (moveTime >= 300)
			{
				ImageMove(1);
				moveTime = 0;
			}
		}
	}

	public void ImageMove(int _dir)
	{
		int num = target;
		num += _dir;
		if (num >= max)
		{
			num = 0;
		}
		else if (num < 0)
		{
			num = max - 1;
		}
		SetCenterChild(num);
	}

	public void ResetListItems()
	{
		if ((bool)swapView)
		{
			// Destroy is deferred to the end of the frame, so childCount does not drop right away.
			foreach (Transform item in swapView.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
	}

	public void SetBannarMove(Vector3 from, Vector3 to, Action _disableCallBack = null)
	{
		// Reuses an existing UIOperator on swapView, or adds one the first time.
		if (uiOperator == null)
		{
			uiOperator = swapView.gameObject.GetComponent<UIOperator>();
		}
		if (uiOperator == null)
		{
			uiOperator = swapView.gameObject.AddComponent<UIOperator>();
		}
		// Each move lasts 0.1s in and 0.1s out, with circular easing.
		uiOperator.animeTimeIn = 0.1f;
		uiOperator.animeTimeOut = 0.1f;
		uiOperator.equationsIn = Easing.Equations.CircEaseIn;
		uiOperator.equationsOut = Easing.Equations.CircEaseOut;
		uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, null, _disableCallBack);
		uiOperator.Open();
	}
}
