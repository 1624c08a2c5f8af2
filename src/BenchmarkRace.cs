/// <summary>
/// A race kind adding nothing to ARace; only its type sets it apart.
/// </summary>
public class BenchmarkRace : ARace
{
}
