/// <summary>
/// Something a shop sells, known by its id.
/// </summary>
public interface IBuyable
{
    string getID();
}
