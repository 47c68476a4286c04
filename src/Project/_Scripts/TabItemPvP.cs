/*
 * Two-tab PvP header using the same steps as the location tabs: reset, enable and raise the chosen
 * tab's sprites, then pass the tab to every list item.
 */
using UnityEngine;
using System.Collections.Generic;


public class TabItemPvP : TabItemBase {

    public List<ArenaLocationListItemUnit> itemUnits;

    public void SetState(ExternalData.TabItemTypePvPLocation _tabItemType)
    {
		ResetTabItem();
        // A value other than Parameter or FieldSkill leaves every tab in its reset state but is
        // still passed to the items.
        switch(_tabItemType)
        {
            case ExternalData.TabItemTypePvPLocation.Parameter:
                ParameterFrame.enabled = true;
                ParameterTabBg.enabled = true;
			ParameterBg.depth = CenterSprite.depth + 5;
			ParameterFrame.depth = ParameterBg.depth + 5;
                break;
            case ExternalData.TabItemTypePvPLocation.FieldSkill:
                FieldSkillFrame.enabled = true;
                FieldSkillTabBg.enabled = true;
			FieldSkillBg.depth = CenterSprite.depth + 5;
			FieldSkillFrame.depth = FieldSkillBg.depth + 5;
                break;
        }
        for (int i = 0; i < itemUnits.Count; i++)
        {
            itemUnits[i].SetTabItem(_tabItemType);
        }
    }
    /// <summary>
    /// No extra sprites here, so only the base reset applies.
    /// </summary>
    public override void ResetTabItem()
    {
        base.ResetTabItem();
    }
  }
