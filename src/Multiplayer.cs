/// <summary>
/// The online and special modes' models.
/// </summary>
public class Multiplayer
{
    public bool IsActive;
    public RaceModel ghosts = new RaceModel();
    public BetRaceModel betMode = new BetRaceModel();
    public ChinaSpeedMatchModel speedMatch = new ChinaSpeedMatchModel();
    public ChinaKillMatchModel killMatch = new ChinaKillMatchModel();
}
