/*
 * Fills one unit menu row from its menu id: the label and icon come from GameConfig tables indexed
 * by that id, and two optional badges are shown for specific ids.
 */
using UnityEngine;

public class UnitMenuListItem : LanguageUtil
{
	[HideInInspector] public int menuId;
	public UILabel name;
	
	public GameObject countBatch;
	public UILabel 	count;

	public GameObject campaign;
	public UILabel campaignLabel;

	public UISprite icon;

	public void SetData( int _menuId )
	{
		menuId = _menuId;
		// menuId must be a valid index into both releaseUnitMenuList and releaseUnitMenuIconList.
		name.text = ed.GetLanguageData( GameConfig.releaseUnitMenuList[ menuId ] );
		icon.spriteName = GameConfig.releaseUnitMenuIconList[ menuId ];

		if( countBatch )
		{	//	未設定はエラー回避
			// The count badge shows only on menu 4, and only while the new character count is
			// above zero.
			bool isNewFlag = ( ed.getNewCharaCount > 0 && menuId == 4 ); //"新しい仲間" 
			countBatch.SetActive( isNewFlag );
			if( isNewFlag )
			{
				count.text = ed.getNewCharaCount.ToString();
			}
		}
		if( campaign )
		{
			ExternalData.GrowthCampaignObject obj = ed.getOpenGrowthCampaignObjData();
			// The campaign badge shows only on menu 1 while an open growth campaign exists; its
			// label text and colour are set whenever a campaign exists, even when the badge stays
			// hidden.
			bool isCampaignFlag = ( obj != null && menuId == 1 ); //"強化成長"
			campaign.gameObject.SetActive( isCampaignFlag );
			if( obj != null )
			{
				campaignLabel.text = obj.label;
				campaignLabel.color = obj.color;
			}
		}
	}
}
