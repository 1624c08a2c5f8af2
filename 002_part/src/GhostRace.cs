public class GhostRace : ARace
{
}
