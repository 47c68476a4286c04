/*
 * Tracks the current item of a vertical roll list once it is initialized. Each frame the spring
 * panel is active, it works out the index from the scroll view's y offset. It hides the top arrow
 * at the first item and the bottom arrow at the last.
 */
using System;
using UnityEngine;

public class GashaRollListAdviser : RollListAdviser
{
	public UISprite TopArrowButton;

	public UISprite BottomArrowButton;

	public GashaRollListAdviser()
	{
	}

	public void Update()
	{
		if (!this.initFlag)
		{
			return;
		}
		if (this.springPanel.isActiveAndEnabled)
		{
			double num = 0.0;
			// Negating y uses the same index mapping as the horizontal carousel. Example: itemSize
			// 100 and y 200 give -2.0, so target is 2.
			num = Math.Round((double)(this.scrollView.localPosition.y * -1f / (float)this.itemSize), 1);
			int num2 = (int)num % this.max;
			this.target = Mathf.Abs((num2 > 0) ? (num2 - this.max) : num2);
			if (this.target <= 0)
			{
				this.TopArrowButton.enabled = false;
			}
			else if (this.target > 0)
			{
				this.TopArrowButton.enabled = true;
			}
			if (this.target >= this.max - 1)
			{
				this.BottomArrowButton.enabled = false;
			}
			else if (this.target < this.max - 1)
			{
				this.BottomArrowButton.enabled = true;
			}
		}
	}
}
