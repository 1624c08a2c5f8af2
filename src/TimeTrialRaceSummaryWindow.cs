/// <summary>
/// The time trial's summary: the single race summary's standings.
/// </summary>
public class TimeTrialRaceSummaryWindow : SingleRaceSummaryWindow
{
}
