using UnityEngine;

/// <summary>
/// A splash that pauses the game while it shows; a key or a click restores the time scale and
/// removes it.
/// </summary>
public class PausingSplashScreen : MonoBehaviour
{
    private float timeScaleBefore;

    private void Awake()
    {
        timeScaleBefore = Time.timeScale;
        Time.timeScale = 0f;
    }

    private void Update()
    {
        if (Input.anyKey)
            Close();
    }

    private void OnClick()
    {
        Close();
    }

    private void Close()
    {
        Time.timeScale = timeScaleBefore;
        Destroy(gameObject);
    }
}
