/// <summary>
/// Whether a ship is destroyed, and how many respawns it has left.
/// </summary>
public class Respawns
{
    public bool IsDestroyed;
    public int Left = 3;
}
