/*
 * Runs a horizontal paged carousel with page dots and side arrows. Start adds one dot per item by
 * copying the first dot. Update moves to the next page every 300 frames outside tutorials. While
 * the spring panel is active, Update also works out the current page from the scroll offset and
 * updates the dots and arrows. The drag and press handlers pass mostly vertical drags to an outer
 * scroll view and keep horizontal drags on the carousel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GashaDetailRollListAdviser : RollListAdviser
{
	public GameObject pageSymbol;

	public List<UISprite> images;

	public GameObject leftArrow;

	public GameObject rightArrow;

	public UIScrollView scroller;

	private bool scrollFlagV;

	private bool scrollFlagH;

	private int moveTime;

	public GashaDetailRollListAdviser()
	{
	}

	public float defaultHeight { get; private set; }

	public override void Awake()
	{
		base.Awake();
		this.defaultHeight = this.scrollView.localPosition.y;
		if (!InputManager.getInstance)
		{
			InputManager.Create();
		}
	}

	public void ResetImages(int _current)
	{
		foreach (UISprite uisprite in this.images)
		{
			uisprite.spriteName = "slide_paging_off";
		}
		// Turns every dot off, then turns on only the dot at _current; _current must be a valid
		// index into images.
		this.images[_current].spriteName = "slide_paging_on";
	}

	public override void Start()
	{
		base.Start();
		this.Initialize(0);
		GameObject gameObject = this.pageSymbol.transform.GetChild(0).gameObject;
		this.images.Add(gameObject.GetComponent<UISprite>());
		// The first dot is the template, so max - 1 copies give exactly one dot per item.
		for (int i = 0; i < this.max - 1; i++)
		{
			UISprite component = UnityEngine.Object.Instantiate<GameObject>(gameObject).GetComponent<UISprite>();
			Transform transform = component.transform;
			transform.parent = this.pageSymbol.transform;
			transform.localScale = Vector3.one;
			this.images.Add(component);
		}
		this.pageSymbol.GetComponent<UIGrid>().Reposition();
		this.moveTime = 0;
		this.ResetImages(0);
	}

	public void Update()
	{
		if (!this.ed.isNowTutorialPlay && this.max > 1)
		{
			// Counts Update calls, so the automatic step happens every 300 frames whatever the
			// frame rate.
			this.moveTime++;
			if (this.moveTime >= 300)
			{
				this.ImageMove(1);
				this.moveTime = 0;
			}
		}
		if (this.springPanel.isActiveAndEnabled)
		{
			// The page comes from the x offset divided by item width, rounded to one decimal and
			// then truncated. Example: itemSize 600 and x -1260 give -2.1, then -2, so target is
			// 2. A positive remainder r maps to max - r.
			double num = Math.Round((double)(this.scrollView.localPosition.x / (float)this.itemSize), 1);
			int num2 = (int)num % this.max;
			this.target = Mathf.Abs((num2 > 0) ? (num2 - this.max) : num2);
			this.ResetImages(this.target);
			if (this.leftArrow && this.target <= 0)
			{
				this.leftArrow.SetActive(false);
			}
			else if (this.leftArrow && this.target > 0)
			{
				this.leftArrow.SetActive(true);
			}
			if (this.rightArrow && this.target >= this.max - 1)
			{
				this.rightArrow.SetActive(false);
			}
			else if (this.rightArrow && this.target < this.max - 1)
			{
				this.rightArrow.SetActive(true);
			}
		}
	}

	public void ImageMove(int _dir)
	{
		int num = this.target;
		num += _dir;
		// Wraps around: stepping past the last page goes to 0, and stepping before the first goes
		// to max - 1.
		if (num >= this.max)
		{
			num = 0;
		}
		else if (num < 0)
		{
			num = this.max - 1;
		}
		this.SetCenterChild(num);
	}

	public void OnDrag(Vector2 delta)
	{
		if (this.scroller != null)
		{
			if (!this.scrollFlagH)
			{
				// A vertical move of more than 32 in total, made before any horizontal lock, turns
				// off the carousel's own scrolling. The rest of the drag then goes to the outer
				// scroller.
				if (Mathf.Abs(UICamera.currentTouch.totalDelta.y) > 32f)
				{
					this.scrollFlagV = true;
					this.scrollViewScript.enabled = false;
					this.springPanel.enabled = true;
				}
				if (this.scrollFlagV)
				{
					this.scroller.Drag();
				}
			}
			// A horizontal move of more than 32, made first, locks the drag to the carousel, so
			// later vertical movement is ignored.
			if (!this.scrollFlagV && Mathf.Abs(UICamera.currentTouch.totalDelta.x) > 32f)
			{
				this.scrollFlagH = true;
			}
		}
	}

	public void OnPress(bool isDown)
	{
		// Every press or release clears both direction locks and turns the carousel's scroll
		// script back on.
		this.scrollFlagV = false;
		this.scrollFlagH = false;
		this.scrollViewScript.enabled = true;
		if (this.scroller != null)
		{
			this.scroller.Press(isDown);
		}
	}
}
