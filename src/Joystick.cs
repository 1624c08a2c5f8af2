using UnityEngine;

/// <summary>
/// A touch stick fed by NGUI's press and drag: a press puts its centre under the finger, a drag
/// moves the thumb, and Horizontal is the thumb's x offset over the radius.
/// </summary>
public class Joystick : MonoBehaviour
{
    public float radius = 60f;
    private Vector2 thumb;
    private bool pressed;

    public float Horizontal
    {
        get { return pressed ? Mathf.Clamp(thumb.x / radius, -1f, 1f) : 0f; }
    }

    private void OnPress(bool isPressed)
    {
        pressed = isPressed;
        thumb = new Vector2();
    }

    private void OnDrag(Vector2 delta)
    {
        thumb.x += delta.x;
        thumb.y += delta.y;
    }
}
