using UnityEngine;

/// <summary>
/// A HUD text: writes to the UILabel on its object.
/// </summary>
public class HUDLabel : MonoBehaviour
{
    public UILabel Label
    {
        get { return GetComponent<UILabel>(); }
    }

    public void setText(string text)
    {
        Label.text = text;
    }

    public void setText(int value)
    {
        setText(value.ToString());
    }
}
