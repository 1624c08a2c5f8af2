/// <summary>
/// The build the game was deployed as: its market and its shop.
/// </summary>
public enum GameDeployType
{
    World,
    WorldPaid,
    DEBUG,
    ChinaTelecom,
    ChinaUnicom,
    TStore,
    WP8
}
