/// <summary>
/// The versus race's summary: the single race summary's standings.
/// </summary>
public class VersusRaceSummaryWindow : SingleRaceSummaryWindow
{
}
