/*
 * Two-state battle tab: the active state gets the higher depths, 50 and 40 against 30 and 20, so
 * it draws above an inactive tab, plus its own background tint and the home position, while the
 * inactive state sits 7 units lower.
 */
using UnityEngine;

public class TabItemBattle : MonoBehaviour {

    

    public const int EnableFrameDepth = 50;
    public const int EnableBgDepth = 40;
    public const int DisableFrameDepth = 30;
    public const int DisableBgDepth = 20;

    public UISprite frameSprite;
    public UISprite bgSprite;

    

    public void SetActive(bool _isActive)
    {
        if (_isActive)
        {
			frameSprite.depth = EnableFrameDepth;
			bgSprite.depth = EnableBgDepth;
			
			
            frameSprite.enabled = true;
            bgSprite.color = new Color(0.6f, 0.2f, 0);
            transform.localPosition = new Vector3(0,0);
        }
        else
        {
			frameSprite.depth = DisableFrameDepth;
			bgSprite.depth = DisableBgDepth;
			
            frameSprite.enabled = true;
            bgSprite.color = new Color(0.3333333f, 0.4666667f, 0.2f);
            transform.localPosition = new Vector3(0, -7);
        }
    }

}
