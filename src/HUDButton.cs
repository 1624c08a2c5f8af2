using UnityEngine;

/// <summary>
/// A HUD button: held while NGUI reports it pressed, telling its listeners when it goes down and up.
/// </summary>
public class HUDButton : MonoBehaviour
{
    public delegate void OnButtonDownHandler();

    public delegate void OnButtonUpHandler();

    public OnButtonDownHandler OnButtonDown;
    public OnButtonUpHandler OnButtonUp;
    public bool IsDown;

    private void OnPress(bool isPressed)
    {
        IsDown = isPressed;
        if (isPressed && OnButtonDown != null)
            OnButtonDown();
        else if (!isPressed && OnButtonUp != null)
            OnButtonUp();
    }
}
