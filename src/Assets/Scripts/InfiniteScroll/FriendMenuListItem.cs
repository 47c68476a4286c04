/*
 * Sets up one friend menu row from a menu id and an optional count. Each SetData overload stores
 * the id and hides the campaign object. The overloads that take a count show the count badge only
 * when the count is above zero. The four-argument overload caps the number shown and adds a symbol
 * when the cap is hit.
 */
using UnityEngine;

public class FriendMenuListItem : LanguageUtil
{
	[HideInInspector]
	public int menuId;

	public UILabel name;

	public GameObject countBatch;

	public UILabel count;

	public GameObject campaignObject;

	public UILabel campaignLabel;

	public FriendMenuListItem()
	{
	}

	public void SetData(int _menuId)
	{
		this.menuId = _menuId;
		if (this.countBatch)
		{
			this.countBatch.SetActive(false);
		}
		if (this.campaignObject)
		{
			this.campaignObject.SetActive(false);
		}
	}

	public void SetData(int _menuId, int _count)
	{
		this.menuId = _menuId;
		if (this.countBatch)
		{
			// A count of zero or below hides the badge and leaves the label text unchanged.
			bool flag = _count > 0;
			this.countBatch.SetActive(flag);
			if (flag)
			{
				this.count.text = _count.ToString();
			}
		}
		if (this.campaignObject)
		{
			this.campaignObject.SetActive(false);
		}
	}

	public void SetData(int _menuId, int _count, int value, string _symbol)
	{
		this.menuId = _menuId;
		if (this.countBatch)
		{
			bool flag = _count > 0;
			this.countBatch.SetActive(flag);
			if (flag)
			{
				// Example with value 60 and symbol "＋": a count of 75 shows "60＋", 60 shows "60"
				// and 40 shows "40".
				if (_count > value)
				{
					_count = value;
					this.count.text = _count.ToString() + _symbol;
				}
				else
				{
					this.count.text = _count.ToString();
				}
			}
		}
		if (this.campaignObject)
		{
			this.campaignObject.SetActive(false);
		}
	}
}
