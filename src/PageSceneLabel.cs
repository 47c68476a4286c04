/*
 * Writes the given text, null by default, into an assigned UI label.
 */
using UnityEngine;

public class PageSceneLabel : MonoBehaviour
{
    public void setLabelText(string _text = null)
    {
        this.label.text = _text;
    }

    public UILabel label;
}
