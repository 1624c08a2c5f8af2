using UnityEngine;

/// <summary>
/// The in-race shop window. The race is paused while it is open; releasing its close button hides
/// it, and the HUD resumes the race.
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

    private void OnEnable()
    {
        if (!GameManager.Instance.CurrentModel.RaceRules.IsPaused)
            GameManager.Instance.CurrentModel.RaceRules.pause();
    }
}
