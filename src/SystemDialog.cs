/*
 * A singleton dialog that holds title, body and background widgets, with empty lifecycle methods
 * and a list of entrance animation styles.
 */
using UnityEngine;

public class SystemDialog : SingleObject<SystemDialog>
{
    protected void Awake()
    {
    }

    public void Start()
    {
    }

    public void Update()
    {
    }

    public UILabel title;

    public UILabel body;

    public UISprite background;

    public enum eDialogType
    {
        SlideInLeft,
        SlideInRight,
        SlideInTop,
        SlideInBottom,
        FadeIn
    }
}
