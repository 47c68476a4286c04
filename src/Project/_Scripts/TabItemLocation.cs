/*
 * Three-tab location header: SetState resets every tab, enables the chosen tab's frame and tab
 * background, raises its background above the centre sprite and its frame above that, then
 * forwards the tab to each list item.
 */
using UnityEngine;

public class TabItemLocation : TabItemBase {

    public UISprite BadySkillBg;
    public UISprite BadySkillFrame;
    public UISprite BadySkillTabBg;
    /// <summary>
    /// Five entries; each must be assigned, since SetState calls every one.
    /// </summary>
    public LocationListItemUnit[] itemUnits = new LocationListItemUnit[5];

    public void SetState(ExternalData.TabItemTypeLocation _tabItemType)
    {
		ResetTabItem();
        switch(_tabItemType)
        {
		case ExternalData.TabItemTypeLocation.Parameter:
			ParameterFrame.enabled = true;
        	ParameterTabBg.enabled = true;
			// With a centre depth of 10 the chosen background goes to 15 and its frame to 20.
			ParameterBg.depth = CenterSprite.depth + 5;
			ParameterFrame.depth = ParameterBg.depth + 5;
            break;
            case ExternalData.TabItemTypeLocation.BadySkill:
                BadySkillFrame.enabled = true;
                BadySkillTabBg.enabled = true;
			BadySkillBg.depth = CenterSprite.depth + 5;
			BadySkillFrame.depth = BadySkillBg.depth + 5;
                break;
            case ExternalData.TabItemTypeLocation.FieldSkill:
                FieldSkillFrame.enabled = true;
                FieldSkillTabBg.enabled = true;
			FieldSkillBg.depth = CenterSprite.depth + 5;
			FieldSkillFrame.depth = FieldSkillBg.depth + 5;
                break;
        }

        for (int i = 0; i < itemUnits.Length; i++ )
        {
            itemUnits[i].SetTabItem(_tabItemType);
        }
    }
    public override void ResetTabItem()
    {
        base.ResetTabItem();
        BadySkillFrame.enabled = false;
        BadySkillTabBg.enabled = false;
		// After the base reset, BadySkillBg sits one below ParameterBg and FieldSkillBg one below
		// that: a centre depth of 10 gives 5, 4 and 3.
		BadySkillBg.depth = ParameterBg.depth - 1;
        FieldSkillBg.depth = BadySkillBg.depth - 1; 
    }
}
