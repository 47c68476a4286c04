/*
 * Auto-rotates the home banner roll list. After every 300 Update calls with more than one banner
 * it advances one item, and each frame it recomputes target from the scroll offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomeBannerRollListAdviser : RollListAdviser
{
	private int moveTime;

	public List<BannerHomeBase> bannerHomes = new List<BannerHomeBase>();

	public float stockScrollWidth;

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
	}

	public void Update()
	{
		if (bannerHomes.Count > 1)
		{
			// Counts frames rather than seconds, so the interval depends on frame rate.
			moveTime++;
			if (moveTime >= 300)
			{
				ImageMove(1);
				moveTime = 0;
			}
		}
		if (max >= 1)
		{
			if (uiScrollView != null && uiScrollView.enabled && bannerHomes.Count < 2)
			{
				uiScrollView.enabled = false;
			}
			// Derives the centered item from the scroll x. For example, with itemSize 600 and
			// three banners, x = -1200 gives 2, and x = 600 gives 1 - 3 = -2, whose absolute value
			// is 2.
			double num = Math.Round((double)(scrollView.localPosition.x / itemSize), 2);
			int num2 = (int)num % max;
			target = Mathf.Abs((num2 > 0) ? (num2 - ed.homeBanners.Count) : num2);
		}
	}

	public void ImageMove(int _dir)
	{
		int num = target;
		num += _dir;
		// Wraps around the ends. With max 3, target 2 + 1 becomes 0, and 0 - 1 becomes 2.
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
}
