/*
 * Base tab for list screens: Awake lifts both side frames five depths above the centre sprite, and
 * ResetTabItem hides the Parameter and FieldSkill highlights and drops their backgrounds five
 * below the centre, so a subclass can raise only the chosen one.
 */
using UnityEngine;

public class TabItemBase : MonoBehaviour {

    public UISprite ParameterBg;
    public UISprite ParameterFrame;
    public UISprite ParameterTabBg;
    public UISprite FieldSkillBg;
    public UISprite FieldSkillFrame;
    public UISprite FieldSkillTabBg;
    public UISprite CenterSprite;
    public UISprite LeftFrameSprite;
    public UISprite RightFrameSprite;
	private int BaseDepth;
	private void Awake()
	{
		BaseDepth = CenterSprite.depth;
		LeftFrameSprite.depth = BaseDepth + 5;
		RightFrameSprite.depth = BaseDepth + 5;
	}
    public virtual void ResetTabItem()
    {
        ParameterFrame.enabled = false;
        ParameterTabBg.enabled = false;
        FieldSkillFrame.enabled = false;
        FieldSkillTabBg.enabled = false;
		ParameterBg.depth = CenterSprite.depth - 5;
		FieldSkillTabBg.depth = CenterSprite.depth - 5;
		
		ParameterBg.depth = CenterSprite.depth - 5;
        FieldSkillBg.depth = CenterSprite.depth - 5;
    }

}
