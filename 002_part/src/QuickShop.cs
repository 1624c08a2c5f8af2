using UnityEngine;

/// <summary>
/// The in-race shop window; releasing its close button hides it.
/// </summary>
public class QuickShop : MonoBehaviour
{
    public HUDButton CloseButton;

    public bool Show
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    private void Awake()
    {
        CloseButton.OnButtonUp += () => Show = false;
    }
}
