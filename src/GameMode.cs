/// <summary>
/// Defines the race modes a track can run. Each component owns a race-rules object, scores the
/// player's finish and awards league points to the scoreboard. Stars earned on a track live in
/// RaceStars and are saved through PreferencesWrapper under a key built in init, so init must run
/// before stars are read or written. Bet races pay in-game points and stars by place, challenge
/// races give three stars for a win, and the benchmark mode does no scoring.
/// </summary>
public abstract class ATrackComponent
{
    public abstract void init(string additionalName);

    public abstract string description();

    public abstract string watermarkDescription();

    /// <summary>
    /// League points by finishing place, read as SCORES[place - 1]: 1st gets 10, 2nd 7, 3rd 3, 4th
    /// 1 and 5th 0.
    /// </summary>
    protected static int[] SCORES = new int[] { 10, 7, 3, 1, 0 };

    public int RaceStars
    {
        get { return raceStars; }
        // Every assignment writes the value to preferences under AdditionalName, so that key must
        // already be set.
        protected set
        {
            raceStars = value;
            PreferencesWrapper.savePropery(AdditionalName, value);
        }
    }

    public string AdditionalName
    {
        get { return additionalName; }
        set { additionalName = value; }
    }

    public ARace RaceRules
    {
        get
        {
            return raceRules;
        }
    }

    public int trackIndex;
    protected ARace raceRules;
    protected int raceStars;
    protected string additionalName;
    public abstract void checkScore();

    public abstract void updateLeague(CupLeague league);

    public abstract void walkover(CupLeague league);

    public abstract string Name();

    [System.Serializable]
    public class StartRaceNitroSpeedup
    {
        public int EnemyIndex;
        public float NitroSpeedUpTime;
    }

    public StartRaceNitroSpeedup[] EnemyStartNitroSettings;
}

[System.Serializable]
public class BenchmarkTrackComponent : ATrackComponent
{
    public override void init(string additionalName)
    {
        // Only race rules are created here. No stars key is built and additionalName is ignored.
        this.raceRules = new BenchmarkRace();
    }

    public override string Name()
    {
        return "Benchmark";
    }

    public override string description()
    {
        return "Benchmark Track";
    }

    public override string watermarkDescription()
    {
        return string.Empty;
    }

    public override void checkScore()
    {
    }

    public override void updateLeague(CupLeague league)
    {
    }

    public override void walkover(CupLeague league)
    {

    }
}

[System.Serializable]
public class BetRaceTrackComponent : ATrackComponent
{

    public int laps = 3;

    public override void init(string additionalName)
    {
        // Key example: a track named "T1" with additionalName "Cup" stores its stars under
        // "T1CupBetRaceStars".
        this.AdditionalName = GameManager.Instance.tracks[trackIndex].name + additionalName + "BetRaceStars";
        this.raceStars = PreferencesWrapper.loadIntPropery(this.AdditionalName);
        // New rules are created on every init, using the laps field and a fresh DifficultLevel.
        this.raceRules = new BetRace(this.laps, new DifficultLevel());
    }

    public override string Name()
    {
        return "betMode";
    }

    public override string description()
    {
        return "betRaceDescription";
    }

    public override string watermarkDescription()
    {
        return "betRaceWatermarkDescription";
    }

    public override void checkScore()
    {
        int place = RaceRules.Player.Stats.Place;
        int prize = 0;
        switch (place)
        {
            case 1: prize += ((BetRaceModel)GameManager.Instance.CurrentModel).DificultyLevel.FirstPrize; break;
            case 2: prize += ((BetRaceModel)GameManager.Instance.CurrentModel).DificultyLevel.SecondPrize; break;
            case 3: prize += ((BetRaceModel)GameManager.Instance.CurrentModel).DificultyLevel.ThirdPrize; break;
            default: break;
        }
        // Only a positive prize reaches the leaderboard. Fourth place and below add 0 to
        // SmallPoints.
        if (0 < prize)
        {
            LeaderboardManager.AddScore(prize);
        }

        GameManager.Instance.player.SmallPoints += prize;
        // Stars never go down. 1st always gives 3, 2nd gives 2 unless 3 are held, and 3rd gives 1
        // only when none are held. Example: holding 2 and finishing 3rd keeps 2.
        if (place == 1)
        {
            RaceStars = 3;
        }
        else if (place == 2 && RaceStars != 3)
        {
            RaceStars = 2;
        }
        else if (place == 3 && RaceStars == 0)
        {
            RaceStars = 1;
        }
    }

    public override void updateLeague(CupLeague league)
    {
        // Ships and scoreboard profiles are matched by name. A ship with no matching profile earns
        // nothing, and a place below 1 adds 0.
        foreach (Ship ship in RaceRules.Ships)
        {
            foreach (LeagueProfile profile in league.Scoreboard)
            {
                if (ship.name == profile.getProfileName())
                {
                    profile.LeaguePoints += (ship.Stats.Place >= 1) ? SCORES[ship.Stats.Place - 1] : 0;
                }
            }
        }
    }

    /// <summary>
    /// Treats the player as having given up. The player takes last place (the ship count), the ship
    /// that held last place takes the player's old place, and then league points are awarded.
    /// Example: with 4 ships and the player 2nd, the player becomes 4th and the former 4th becomes
    /// 2nd.
    /// </summary>
    public override void walkover(CupLeague league)
    {
        int place = 0;
        for (int i = 0; i < RaceRules.Ships.Length; ++i)
        {
            if (RaceRules.Ships[i] == RaceRules.Player)
            {
                place = RaceRules.Ships[i].Stats.Place;
                RaceRules.Ships[i].Stats.Place = RaceRules.Ships.Length;
            }
        }
        for (int i = 0; i < RaceRules.Ships.Length; ++i)
        {
            if (RaceRules.Ships[i].Stats.Place == RaceRules.Ships.Length && RaceRules.Ships[i] != RaceRules.Player)
            {
                RaceRules.Ships[i].Stats.Place = place;
            }
        }
        this.updateLeague(league);
    }
}


[System.Serializable]
public abstract class ChallengeTrackComponent : ATrackComponent
{
    public int laps = 3;
    private bool isPlayerWinner;

    /// <summary>
    /// Field initializers run before this body, so LapPerRace gets the initializer value of laps
    /// (3), not a value assigned to the field later.
    /// </summary>
    public ChallengeTrackComponent(AChallengeRace raceRules)
    {
        this.raceRules = raceRules;
        this.raceRules.LapPerRace = this.laps;
    }

    public override void init(string additionalName)
    {
        // Race rules come from the constructor and are not recreated here.
        this.AdditionalName = GameManager.Instance.tracks[trackIndex].name + additionalName + "challengeRaceStars";
        this.raceStars = PreferencesWrapper.loadIntPropery(this.AdditionalName);
    }

    public override string Name()
    {
        return "Chalange";
    }

    public override string description()
    {
        return ((AChallengeRace)raceRules).Description;
    }

    public override string watermarkDescription()
    {
        return string.Empty;
    }

    /// <summary>
    /// Only first place counts as a win. The IsPlayerWinner setter handles the stars.
    /// </summary>
    public override void checkScore()
    {
        int place = RaceRules.Player.Stats.Place;
        if (place == 1)
        {
            this.IsPlayerWinner = true;
        }
        else
        {
            this.IsPlayerWinner = false;
        }
    }

    public override void updateLeague(CupLeague league)
    {
    }

    public bool IsPlayerWinner
    {
        get { return isPlayerWinner; }
        // A win raises stars to 3 and skips the save when 3 are already held. A loss never lowers
        // them.
        set
        {
            this.isPlayerWinner = value;
            if (value && this.RaceStars != 3)
            {
                this.RaceStars = 3;
            }
        }
    }
}
