using System;

/// <summary>
/// How many soft and hard points a purchase lacks.
/// </summary>
public class InsuficientFoundsEventArgs : EventArgs
{
    public int MissingSoft { get; private set; }
    public int MissingHard { get; private set; }

    public InsuficientFoundsEventArgs(int missingSoft, int missingHard)
    {
        MissingSoft = missingSoft;
        MissingHard = missingHard;
    }
}
