/*
 * Same roll logic as the home banner list, for title banners, with left and right buttons. The
 * buttons show only when there is more than one banner. A manual move restarts the 300-frame
 * auto-advance count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TitleBannerRollListAdviser : RollListAdviser
{
	private int moveTime;

	public List<BannerTitleBase> banners = new List<BannerTitleBase>();

	public float stockScrollWidth;

	public GameObject BannerRightButton;

	public GameObject BannerLeftButton;

	private UIScrollView uiScrollView;

	public float defaultHeight { get; private set; }

	public override void Awake()
	{
		base.Awake();
		defaultHeight = scrollView.localPosition.y;
		moveTime = 0;
	}

	public override void Start()
	{
		base.Start();
		Initialize();
		stockScrollWidth = scrollView.localPosition.x;
		uiScrollView = scrollView.GetComponent<UIScrollView>();
		// With one banner or none, both arrow buttons stay hidden.
		BannerRightButton.SetActive(banners.Count > 1);
		BannerLeftButton.SetActive(banners.Count > 1);
	}

	public void Update()
	{
		if (banners.Count > 1)
		{
			moveTime++;
			if (moveTime >= 300)
			{
				ImageMove(1);
				moveTime = 0;
			}
		}
		if (max >= 1)
		{
			if (uiScrollView != null && uiScrollView.enabled && banners.Count < 2)
			{
				uiScrollView.enabled = false;
			}
			// Same derivation as the home list. For example, itemSize 500 with x = -500 gives 1,
			// and with three banners x = 1000 gives 2 - 3 = -1, whose absolute value is 1.
			double num = Math.Round((double)(scrollView.localPosition.x / itemSize), 2);
			int num2 = (int)num % max;
			target = Mathf.Abs((num2 > 0) ? (num2 - ed.titleBanners.Count) : num2);
		}
	}

	public void ImageMove(int _dir)
	{
		int num = target;
		num += _dir;
		// Wraps around the ends; max is read from the base class.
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

	public void OnBannerRightButton()
	{
		ImageMove(1);
		// Resetting the counter keeps the auto-advance from firing right after a manual move.
		moveTime = 0;
	}

	public void OnBannerLeftButton()
	{
		ImageMove(-1);
		moveTime = 0;
	}
}
