/*
 * Shows one shop menu entry's label, icon and badges, and the SetData overloads differ only in
 * which of these they set.
 */
using UnityEngine;

public class ShopMenuListItem : LanguageUtil
{
	#region Define

	#endregion

	#region Variable

	[HideInInspector] public int	menuId;
	public UILabel					name;
	public UISprite					icon;
	public GameObject				campaign;
	public GameObject				countBatch;
	public UILabel					count;
	#endregion

	#region Function

	/// <summary>
	/// データのセット
	/// </summary>
	public void SetData(InfiniteScrollShopMenuListItem.Menu _menu)
	{
		menuId = _menu.menuId;
		// Both lookups use menuId, so it must be present in releaseShopMenuList and
		// releaseShopMenuIconList; name here is the UILabel field, which hides the inherited
		// Object.name.
		name.text = ed.GetLanguageData(GameConfig.releaseShopMenuList[menuId]);
		icon.spriteName = GameConfig.releaseShopMenuIconList[menuId];

		if(campaign) campaign.SetActive(false);
		if(countBatch) countBatch.SetActive(false);
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public void SetData(int _menuId)
	{
		menuId = _menuId;
		if(campaign) campaign.SetActive(false);
		if(countBatch) countBatch.SetActive(false);
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public void SetData(int _menuId, bool _isCampaign)
	{
		menuId = _menuId;
		if(campaign) campaign.gameObject.SetActive(_isCampaign);
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public void SetData(int _menuId, int _count)
	{
		menuId = _menuId;
		if(campaign) campaign.SetActive(false);
		if(countBatch) {
			// A count of 3 shows the badge with "3"; 0 or less hides it and leaves the label text
			// unchanged.
			bool isCount = _count > 0;
			countBatch.SetActive(isCount);
			if(isCount) count.text = _count.ToString();
		}
	}
	#endregion
}
