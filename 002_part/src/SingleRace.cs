public class SingleRace : ARace
{
}
