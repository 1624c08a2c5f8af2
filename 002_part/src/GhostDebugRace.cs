public class GhostDebugRace : ARace
{
}
