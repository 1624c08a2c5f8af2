using UnityEngine;

/// <summary>
/// The in-race pause menu. The race is paused while it is open; releasing its close button
/// closes it and resumes the race.
/// </summary>
public class QuickMenu : MonoBehaviour
{
    public PopupWindow Popup;
    public HUDButton MusicSwitch;
    public HUDButton InterceptorCloseButton;

    public bool KeysBlocked { get; private set; }

    public void BlockKeys(bool block)
    {
        KeysBlocked = block;
    }

    private void Awake()
    {
        InterceptorCloseButton.OnButtonUp += () => gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (!GameManager.Instance.CurrentModel.RaceRules.IsPaused)
            GameManager.Instance.CurrentModel.RaceRules.pause();
    }

    private void OnDisable()
    {
        if (GameManager.Instance.CurrentModel.RaceRules.IsPaused)
            GameManager.Instance.CurrentModel.RaceRules.pause();
    }
}
