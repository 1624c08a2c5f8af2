using System.Collections.Generic;

/// <summary>
/// An online kill match: the results to send, by kills.
/// </summary>
public class ChinaKillMatchModel : RaceModel
{
    public List<RaceResultsK> results = new List<RaceResultsK>();
    public RaceResultsK playerResults;
    public bool wasSend;

    public class RaceResultsK
    {
        public string Name;
        public int Frag;
        public int Place;
        public bool IsPlayer;

        public RaceResultsK(string name, int frag, int place, bool isPlayer)
        {
            Name = name;
            Frag = frag;
            Place = place;
            IsPlayer = isPlayer;
        }
    }
}
