/*
 * Makes a bet race model with prizes of 500, 200 and 50 the manager's current model. Builds a
 * five-lap Cup bet track on track index 1 over the scene's ships, placed 1, 2, 3 in array order,
 * with one league profile per ship. Tests then change the player's place and score it, checking
 * the prizes paid, the scores reported, the stars saved under keys built from track, difficulty
 * and mode, league points, walkovers, challenge stars and benchmark rules.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackModeTests : EngineTest
{
    private readonly RaceScene scene;
    private readonly BetRaceTrackComponent bet;
    private readonly CupLeague league = new CupLeague();

    private class Challenge : AChallengeRace
    {
        public override string Description { get { return "Win the race"; } }
    }

    private class ChallengeTrack : ChallengeTrackComponent
    {
        public ChallengeTrack() : base(new Challenge()) { }
        public override void walkover(CupLeague league) { }
    }

    public TrackModeTests()
    {
        scene = RaceScene.Build(RuntimePlatform.WindowsPlayer);
        scene.Manager.CurrentModel = new BetRaceModel { DificultyLevel = new DifficultLevel { FirstPrize = 500, SecondPrize = 200, ThirdPrize = 50 } };
        bet = new BetRaceTrackComponent { trackIndex = 1, laps = 5 };
        bet.init("Cup");
        bet.RaceRules.Ships = scene.Ships;
        // Ships[0] is the player, as the walkover test shows, so the player starts in first place.
        for (int i = 0; i < scene.Ships.Length; i++)
        {
            scene.Ships[i].Stats.Place = i + 1;
            league.Scoreboard.Add(new LeagueProfile(scene.Ships[i].name));
        }
    }

    /// <summary>
    /// Scoring pays the place prize, reports a score and saves stars.
    /// </summary>
    private void Place(int place)
    {
        scene.Player.Stats.Place = place;
        bet.checkScore();
    }

    [Fact]
    public void BetRaceInitsWithItsStoredStarsAndItsLaps()
    {
        // Saved under track name, difficulty and mode, so init finds two stars for Harbour in the
        // Cup.
        PreferencesWrapper.savePropery("HarbourCupBetRaceStars", 2);
        var component = new BetRaceTrackComponent { trackIndex = 1, laps = 5 };
        component.init("Cup");
        Assert.Equal(2, component.RaceStars);
        Assert.IsType<BetRace>(component.RaceRules);
        Assert.Equal(5, component.RaceRules.LapPerRace);
    }

    [Fact]
    public void BetRaceWinPaysReportsAndSavesThreeStars()
    {
        Place(1);
        Assert.Equal(500L, Social.ReportedScores.Single().Value);
        Assert.Equal(500, scene.Manager.player.SmallPoints);
        Assert.Equal(3, PreferencesWrapper.loadIntPropery("HarbourCupBetRaceStars"));
        Place(1);
        // The reported score is the running total: 500 + 500 = 1000.
        Assert.Equal(1000L, Social.ReportedScores.Last().Value);
    }

    [Fact]
    public void BetRaceStarsNeverDropAndThirdGivesOneOnlyFromNone()
    {
        // Fourth place earns nothing: no stars, no report and no prize.
        Place(4);
        Assert.Equal(0, bet.RaceStars);
        Assert.Empty(Social.ReportedScores);
        Assert.Equal(0, scene.Manager.player.SmallPoints);
        Place(3);
        Assert.Equal(1, bet.RaceStars);
        Place(2);
        Assert.Equal(2, bet.RaceStars);
        Place(3);
        // Third place gives one star only when none is held, and stars never drop.
        Assert.Equal(2, bet.RaceStars);
        Place(1);
        Place(2);
        Assert.Equal(3, bet.RaceStars);
        // Prizes summed: 0 + 50 + 200 + 50 + 500 + 200 = 1000.
        Assert.Equal(1000, scene.Manager.player.SmallPoints);
    }

    [Fact]
    public void LeagueGetsPointsByPlace()
    {
        bet.updateLeague(league);
        // Places 1, 2 and 3 earn 10, 7 and 3 points; fifth place adds nothing, so the third
        // profile stays at 3.
        Assert.Equal(new[] { 10, 7, 3 }, league.Scoreboard.Select(p => p.LeaguePoints));
        scene.Ships[2].Stats.Place = 5;
        bet.updateLeague(league);
        Assert.Equal(3, league.Scoreboard[2].LeaguePoints);
    }

    [Fact]
    public void WalkoverPutsThePlayerLastAndGivesTheLastShipThePlayersPlace()
    {
        bet.walkover(league);
        // The player moves from first to last, and the last ship takes first place, so the points
        // come out reversed.
        Assert.Equal(new[] { 3, 2, 1 }, scene.Ships.Select(s => s.Stats.Place));
        Assert.Equal(new[] { 3, 7, 10 }, league.Scoreboard.Select(p => p.LeaguePoints));
    }

    [Fact]
    public void ChallengeWinSavesThreeStars()
    {
        var challenge = new ChallengeTrack { trackIndex = 0 };
        challenge.init("Hard");
        challenge.RaceRules.Ships = scene.Ships;
        Assert.Equal("Win the race", challenge.description());
        scene.Player.Stats.Place = 2;
        challenge.checkScore();
        // Second place saves no challenge stars and first saves three, under the key for Canyon,
        // Hard and the challenge.
        Assert.Equal(0, PreferencesWrapper.loadIntPropery("CanyonHardchallengeRaceStars"));
        scene.Player.Stats.Place = 1;
        challenge.checkScore();
        Assert.Equal(3, PreferencesWrapper.loadIntPropery("CanyonHardchallengeRaceStars"));
    }

    [Fact]
    public void BenchmarkInitsABenchmarkRace()
    {
        var benchmark = new BenchmarkTrackComponent();
        // An empty difficulty still yields BenchmarkRace rules.
        benchmark.init("");
        Assert.IsType<BenchmarkRace>(benchmark.RaceRules);
    }
}
