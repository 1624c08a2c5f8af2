/*
 * Builds a race scene in which Drone finishes first in 80 s, the player second in 83.45 s and
 * Hornet third in 90 s, with 12345 soft points held by the manager's player. Each test shows a
 * summary window for one kind of race rules and reads the row labels under NamesGrid. The player's
 * row is wrapped in [FFCC00]...[-]. Times read as minutes:seconds:hundredths, so 83.45 s becomes
 * 01:23:45. The tests also cover prize and total texts, medal sounds and stars, the continue
 * button and countdown, and the results stored when leaving an online match.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SummaryTests : EngineTest
{
    private readonly RaceScene scene;
    private readonly SingleRaceSummaryWindow window;
    private readonly Ship drone, hornet;

    /// <summary>
    /// A benchmark track with a preset star count, so Show plays the matching medal sound.
    /// </summary>
    private class StarredTrack : BenchmarkTrackComponent
    {
        public StarredTrack(int stars)
        {
            AdditionalName = "stars";
            RaceStars = stars;
        }
    }

    public SummaryTests()
    {
        scene = RaceScene.Build(RuntimePlatform.WindowsPlayer);
        window = scene.Hud.SingleRaceSummary;
        window.gameObject.SetActive(true);
        drone = scene.Ships[1];
        hornet = scene.Ships[2];
        Finish(drone, 1, 80f);
        Finish(scene.Player, 2, 83.45f);
        Finish(hornet, 3, 90f);
        // Only the total label reads this value; the added soft prize comes from the finishing
        // ship's own points.
        scene.Manager.player.SmallPoints = 12345;
    }

    private static void Finish(Ship ship, int place, float time)
    {
        ship.Stats.Place = place;
        ship.Stats.TotalTime = time;
        ship.Stats.IsRaceCompleted = true;
    }

    private SingleRaceSummaryPlace[] Rows()
    {
        // Sorts rows by object name. The first test checks that this order runs top to bottom on
        // screen, so index 0 is the top row.
        return window.NamesGrid.GetComponentsInChildren<SingleRaceSummaryPlace>().Where(p => p.gameObject != null).OrderBy(p => p.gameObject.name).ToArray();
    }

    /// <summary>
    /// Links the rules and the scene model to each other and to the scene's ships, as a race built
    /// by the scene would be.
    /// </summary>
    private ARace Race(ARace race)
    {
        race.Ships = scene.Ships;
        race.raceModel = scene.Model;
        scene.Model.RaceRules = race;
        return race;
    }

    [Fact]
    public void SingleRaceListsStandingsPrizesAndTotals()
    {
        hornet.name = "ABCDEFGHIJKLMNOPQRST";
        window.Show(scene.Race, null);
        var rows = Rows();
        Assert.Equal(new[] { "1.", "[FFCC00]2.[-]", "3." }, rows.Select(r => r.PlaceLabel.text));
        // Names longer than fourteen characters are cut to fourteen plus "...".
        Assert.Equal(new[] { "Drone", "[FFCC00]You[-]", "ABCDEFGHIJKLMN..." }, rows.Select(r => r.NameLabel.text));
        Assert.Equal(new[] { "01:20:00", "[FFCC00]01:23:45[-]", "01:30:00" }, rows.Select(r => r.TimeLabel.text));
        Assert.Equal(rows.Select(r => r.gameObject.transform.localPosition.y).OrderByDescending(y => y), rows.Select(r => r.gameObject.transform.localPosition.y));
        // Second place earns +200 under the default model. The hard row is hidden, and the total
        // shows a thousands separator.
        Assert.Equal("+200", window.AddedSoft.text);
        Assert.Equal("+0", window.AddedHard.text);
        Assert.Equal("12,345", window.TotalSoft.text);
        Assert.False(window.AddedHard.transform.parent.gameObject.activeSelf);
        Assert.Equal("Single Race Standings", window.RaceStandingsLabel.text);
    }

    [Fact]
    public void PrizesFollowTheModelAndTheHardRowShowsForADebugWinner()
    {
        scene.Player.SmallPoints = 40;
        scene.Model.SoftPrizes = new[] { 300, 0 };
        window.Show(scene.Race, null);
        // Added soft is the ship's points plus the model's prize for its place: 40 + 0 for second.
        Assert.Equal("+40", window.AddedSoft.text);
        Finish(scene.Player, 3, 95f);
        window.Show(scene.Race, null);
        // Third place is outside the two-entry prize list, so even the ship's 40 points are
        // dropped and it shows +0.
        Assert.Equal("+0", window.AddedSoft.text);
        scene.Race.raceModel = null;
        window.Show(scene.Race, null);
        // With no model the ship's 40 points alone are shown.
        Assert.Equal("+40", window.AddedSoft.text);

        scene.Manager.GameDeployType = GameDeployType.DEBUG;
        Finish(scene.Player, 1, 70f);
        scene.Race.raceModel = scene.Model;
        window.Show(scene.Race, null);
        // A DEBUG winner earns +5 hard, shows the hard row, and prints the total without a
        // separator.
        Assert.Equal("+5", window.AddedHard.text);
        Assert.Equal("12345", window.TotalSoft.text);
        Assert.True(window.AddedHard.transform.parent.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(3, "Gold")]
    [InlineData(2, "Silver")]
    [InlineData(1, "Bronze")]
    public void StarsPlayTheirMedalSoundAndShow(int stars, string medal)
    {
        scene.Model.CurrentTrackComponent = new StarredTrack(stars);
        window.Show(scene.Race, null);
        var sounds = EventSoundManager.Instance;
        // Exactly one medal sound plays, and the number of active star objects equals the star
        // count.
        Assert.Equal(medal, new[] { sounds.GoldAwarded, sounds.SilverAwarded, sounds.BronzeAwarded }.Single(s => s.isPlaying).name);
        Assert.Equal(stars, window.Star.Stars.Count(s => s.activeSelf));
    }

    [Fact]
    public void ContinueRunsTheCallbackOnceOrLoadsTheMenu()
    {
        int calls = 0;
        window.Show(scene.Race, () => calls++);
        Click(window.ContinueBtn);
        // A second click does not repeat the callback, and neither does the countdown ending
        // within the 16 s run.
        Click(window.ContinueBtn);
        Engine.Run(16f);
        Assert.Equal(1, calls);
        // With a callback given, no level is loaded.
        Assert.Equal("", Application.loadedLevelName);

        var other = scene.Hud.VesrusRaceSummary;
        other.gameObject.SetActive(true);
        other.Show(scene.Race, null);
        Click(other.ContinueBtn);
        // Without a callback, continuing loads the Menu level.
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void KeyLeavesOnlyAfterFiveSecondsAndTimeLeavesAtFifteen()
    {
        int calls = 0;
        window.Show(scene.Race, () => calls++);
        Engine.Run(1.05f);
        Assert.Equal("15", window.countDown.text);
        Engine.Run(1f);
        Assert.Equal("14", window.countDown.text);
        // Space pressed around 2 s is not honored yet: at 4.55 s there is still no call, and by
        // 5.55 s the callback has run.
        Engine.SetKey(KeyCode.Space, true);
        Engine.Run(2.5f);
        Assert.Equal(0, calls);
        Engine.Run(1f);
        Assert.Equal(1, calls);

        var other = scene.Hud.TimeTrialRaceSummary;
        other.gameObject.SetActive(true);
        Engine.SetKey(KeyCode.Space, false);
        other.Show(scene.Race, () => calls++);
        // With no key, the time trial summary leaves at 15 s: not by 14.9 s, but by 15.1 s.
        Engine.Run(14.9f);
        Assert.Equal(1, calls);
        Engine.Run(0.2f);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void DestructionRowsShowKillsOrDestroyed()
    {
        drone.Stats.Frag = 1;
        hornet.Stats.Frag = 5;
        scene.Player.Stats.Frag = 3;
        hornet.ShipEnergy.respawns.Left = 0;
        window.Show(Race(new DestructionRace()), null);
        var rows = Rows();
        Assert.Equal(new[] { "[FFCC00]You[-]", "Drone", "Hornet" }, rows.Select(r => r.NameLabel.text));
        // Rows follow frags, except that Hornet, with no respawns left, shows "Destroyed" and
        // drops to last despite its 5 frags.
        Assert.Equal(new[] { "[FFCC00]3[-]", "1", "Destroyed" }, rows.Select(r => r.TimeLabel.text));
    }

    [Fact]
    public void GhostRowsNameUnnamedAndNormalizeNames()
    {
        drone.name = "";
        hornet.name = "\u65e5\u672c";
        scene.Manager.multiplayer.ghosts.SoftPrizes = new[] { 10, 20, 30 };
        window.Show(Race(new GhostRace()), null);
        // An empty name in the top row becomes "Player 1", and a name with no Latin letters
        // becomes "Ghost". Second place takes the ghosts' prize of 20.
        Assert.Equal(new[] { "Player 1", "[FFCC00]You[-]", "Ghost" }, Rows().Select(r => r.NameLabel.text));
        Assert.Equal("+20", window.AddedSoft.text);
        hornet.name = " R\u00f6cket ";
        window.Show(Race(new GhostRace()), null);
        // Spaces are trimmed and non-ASCII letters removed, so " Röcket " shows as "Rcket".
        Assert.Equal("Rcket", Rows().Last().NameLabel.text);
    }

    [Fact]
    public void EliminationRowsAfterTheFirstAreEliminated()
    {
        window.Show(Race(new EliminationRace()), null);
        // Only the winner keeps a time; every later row, the player's included, reads
        // "Eliminated".
        Assert.Equal(new[] { "01:20:00", "[FFCC00]Eliminated[-]", "Eliminated" }, Rows().Select(r => r.TimeLabel.text));
    }

    [Fact]
    public void BetRowsAddTheBetPrize()
    {
        scene.Player.SmallPoints = 15;
        scene.Manager.multiplayer.betMode.DificultyLevel.SecondPrize = 250;
        window.Show(Race(new BetRace(3, new DifficultLevel())), null);
        // The ship's 15 points plus the bet mode's second prize of 250 give +265.
        Assert.Equal("+265", window.AddedSoft.text);
        Assert.Equal("betModeStandings", window.BetraceStandings);
        Assert.Equal("Bet Race Standings", window.RaceStandingsLabel.text);
    }

    [Fact]
    public void MultiplayerRowsWaitForRemoteShipsAndNameTheDisconnected()
    {
        hornet.Stats.IsRaceCompleted = false;
        hornet.Stats.Lap = 2;
        drone.Stats.IsRaceCompleted = false;
        drone.Stats.WasPlayerDisconnected = true;
        scene.Player.Stats.TotalTime = 70f;
        window.Show(Race(new MultiplayerRace()), null);
        var rows = Rows();
        Assert.Equal(new[] { "[FFCC00]01:10:00[-]", "--:--:--", "--:--:--" }, rows.Select(r => r.TimeLabel.text));
        // Unfinished ships show "--:--:--". Hornet, still racing, has a blank name, and the
        // disconnected Drone is named as such and sorted last. The player appears as "Player",
        // with 70 s shown as 01:10:00.
        Assert.Equal(new[] { "[FFCC00]Player[-]", "", "Drone disconnected" }, rows.Select(r => r.NameLabel.text));

        Finish(hornet, 2, 95f);
        hornet.Stats.Lap = 3;
        Engine.Step(0.1f);
        rows = Rows();
        // Once Hornet finishes, a step rebuilds the rows without duplicating them and shows its 95
        // s as 01:35:00.
        Assert.Equal(3, rows.Length);
        Assert.Equal(new[] { "[FFCC00]Player[-]", "Hornet", "Drone disconnected" }, rows.Select(r => r.NameLabel.text));
        Assert.Equal("01:35:00", rows[1].TimeLabel.text);
    }

    [Fact]
    public void LeavingOnlineFillsTheMatchResults()
    {
        scene.Manager.server.Connect();
        var speed = scene.Manager.multiplayer.speedMatch;
        speed.CurrentTrackComponent = scene.Model.CurrentTrackComponent;
        scene.Manager.CurrentModel = speed;
        var race = new MultiplayerRace { Ships = scene.Ships };
        speed.RaceRules = race;
        window.Show(race, () => { });
        scene.Player.Stats.TotalTime = 99f;
        Click(window.ContinueBtn);
        // Results follow finishing order. The player's time stays 83.45 s, not the 99 s set after
        // Show.
        Assert.Equal(new[] { "Drone", "Player", "Hornet" }, speed.results.Select(r => r.Name));
        Assert.Equal(83.45f, speed.playerResults.Time);
        Assert.True(scene.Manager.multiplayer.killMatch.wasSend);
        Assert.False(speed.wasSend);

        var kill = scene.Manager.multiplayer.killMatch;
        kill.CurrentTrackComponent = scene.Model.CurrentTrackComponent;
        scene.Manager.CurrentModel = kill;
        var destruction = new MultiplayerDestructionRace { Ships = scene.Ships };
        kill.RaceRules = destruction;
        hornet.Stats.Frag = 4;
        scene.Player.Stats.Frag = 2;
        drone.Stats.Frag = 1;
        drone.Stats.WasPlayerDisconnected = true;
        var other = scene.Hud.VesrusRaceSummary;
        other.gameObject.SetActive(true);
        other.Show(destruction, () => { });
        // The disconnected ship is shown last.
        Assert.Equal("Drone disconnected", other.NamesGrid.GetComponentsInChildren<SingleRaceSummaryPlace>().Last().NameLabel.text);
        hornet.Stats.Frag = 9;
        Click(other.ContinueBtn);
        Assert.Equal(new[] { "Hornet", "Player", "Drone" }, kill.results.Select(r => r.Name));
        // Frags are taken as they were at Show, so Hornet keeps 4 rather than the 9 set before
        // Continue.
        Assert.Equal(new[] { 4, 2, 1 }, kill.results.Select(r => r.Frag));
        Assert.True(kill.playerResults.IsPlayer);
    }
}
