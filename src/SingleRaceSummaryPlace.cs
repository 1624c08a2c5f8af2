using UnityEngine;

/// <summary>
/// One row of the race summary's standings.
/// </summary>
public class SingleRaceSummaryPlace : MonoBehaviour
{
    public UILabel PlaceLabel;
    public UILabel TimeLabel;
    public UILabel NameLabel;
    // The time and kills shown when the row was filled.
    public float timeOnEnd;
    public int killsOnEnd;
}
