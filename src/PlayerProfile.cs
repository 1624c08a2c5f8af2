using System;

/// <summary>
/// The player's money, kept in preferences: soft points and diamonds (hard points).
/// </summary>
public class PlayerProfile
{
    public event EventHandler<InsuficientFoundsEventArgs> InsufficientFounds;

    public int SmallPoints
    {
        get { return PreferencesWrapper.loadIntPropery("SmallPoints"); }
        set { PreferencesWrapper.savePropery("SmallPoints", value); }
    }

    public int BigPoints
    {
        get { return PreferencesWrapper.loadIntPropery("BigPoints"); }
        set { PreferencesWrapper.savePropery("BigPoints", value); }
    }

    public void OnInsufficientFounds(InsuficientFoundsEventArgs args)
    {
        if (InsufficientFounds != null)
            InsufficientFounds(this, args);
    }
}
