/// <summary>
/// A race as the menu sets it up: its track mode, its rules and its prizes by place.
/// </summary>
public class RaceModel
{
    public ATrackComponent CurrentTrackComponent;
    public ARace RaceRules;
    public float WaitAfterFinish = 2f;
    // Prizes by place, first place first.
    public int[] SoftPrizes = new int[0];
    public int[] HardPrizes = new int[0];

    // -1 for a place past the table.
    public int getRaceSoftPrize(int place)
    {
        return place >= 1 && place <= SoftPrizes.Length ? SoftPrizes[place - 1] : -1;
    }

    public int getRaceHardPrize(int place)
    {
        return place >= 1 && place <= HardPrizes.Length ? HardPrizes[place - 1] : 0;
    }

    public void quit()
    {
        GameManager.Instance.loadMenu();
    }
}
