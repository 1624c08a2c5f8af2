using UnityEngine;

/// <summary>
/// A yes/no popup.
/// </summary>
public class PopupWindow : MonoBehaviour
{
    public HUDButton YesButton;
    public HUDButton NoButton;

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
