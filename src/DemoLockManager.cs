/// <summary>
/// Whether the demo has been unlocked, kept in preferences.
/// </summary>
public class DemoLockManager
{
    public const string UNLOCKED_KEY = "GameUnlocked";

    public void UnlockGame()
    {
        PreferencesWrapper.savePropery(UNLOCKED_KEY, 1);
    }
}
