public class BenchmarkRace : ARace
{
}
