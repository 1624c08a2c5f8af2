using System.Collections.Generic;

/// <summary>
/// An online speed match: the results to send, by place.
/// </summary>
public class ChinaSpeedMatchModel : RaceModel
{
    public List<RaceResults> results = new List<RaceResults>();
    public RaceResults playerResults;
    public bool wasSend;

    public class RaceResults
    {
        public string Name;
        public float Time;
        public int Place;
        public bool IsPlayer;

        public RaceResults(string name, float time, int place, bool isPlayer)
        {
            Name = name;
            Time = time;
            Place = place;
            IsPlayer = isPlayer;
        }
    }
}
