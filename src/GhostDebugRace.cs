/// <summary>
/// Race kind adding no members to ARace; only its distinct type.
/// </summary>
public class GhostDebugRace : ARace
{
}
