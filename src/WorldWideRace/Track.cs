namespace WorldWideRace
{
    /// <summary>
    /// A track of the game; whether it is unlocked is kept in preferences under its name.
    /// </summary>
    [System.Serializable]
    public class Track
    {
        public string name;

        public bool IsUnlocked
        {
            get { return PreferencesWrapper.loadIntPropery(name) == 1; }
            set { PreferencesWrapper.savePropery(name, value ? 1 : 0); }
        }
    }
}
