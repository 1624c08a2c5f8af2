public class EliminationRace : ARace
{
}
