/*
 * Builds the end-of-race summary screen. Show fills the soft and hard prize labels and picks one
 * ShowFor view by the race's concrete type. That view fills NamesGrid with prefab rows ordered by
 * Stats.Place; the multiplayer destruction view adds rows only for finished ships. Show then plays
 * a medal sound, sets the star rating and starts a 15-second countdown. The continue button and
 * Update share the stored race, the callback and quitAlready, so whichever fires first leaves the
 * screen once, after writing speed- or kill-match rankings when connected. The multiplayer views
 * subscribe to the lap-change events of remote ships still racing and rebuild the whole grid when
 * one fires.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using GlowEngine;

/// <summary>
/// Single Race Summary - shows after race end.
/// It shows standings, new parts (/awards) and buttons for Menu and Next Track
/// </summary>
public class SingleRaceSummaryWindow : MonoBehaviour
{

    /// <summary>
    /// Header of the table; each ShowFor view sets it from its own localization key.
    /// </summary>
    public UILabel RaceStandingsLabel;
    /// <summary>
    /// AddedSoft and AddedHard show this race's earnings with a leading plus, while TotalSoft and
    /// TotalHard show the player's stored totals.
    /// </summary>
    public UILabel AddedSoft;
    public UILabel AddedHard;
    public UILabel TotalSoft;
    public UILabel TotalHard;
    /// <summary>
    /// Optional countdown display; Update checks it for null before writing to it.
    /// </summary>
    public UILabel countDown;
    /// <summary>
    /// Receives one child per row; the ShowFor views add children and the refresh handlers destroy
    /// them all.
    /// </summary>
    public UIGrid NamesGrid;
    /// <summary>
    /// Every row calls GetComponent&lt;SingleRaceSummaryPlace&gt;() on this prefab and uses its
    /// labels without a null check, so the prefab must carry that component.
    /// </summary>
    public GameObject PlacePrefab;
    public HUDButton ContinueBtn;
    /// <summary>
    /// Inserted as [value]text[-], NGUI's inline color markup, around the player's place, time and
    /// name, so it must be a color code in the form NGUI reads.
    /// </summary>
    public string PlayerLabelColor;
    /// <summary>
    /// Shown for the player ship in the single-player views, cut to 15 characters; the multiplayer
    /// views show ship.name instead.
    /// </summary>
    public string PlayerDisplayName;
    /// <summary>
    /// Shown in the destruction view, in place of the frag count, for ships that cannot respawn.
    /// </summary>
    public string DestryedText;
    public string EliminatedText;

    /// <summary>
    /// Header keys passed to RaceStandingsLabel.SetLocalizedText, one per race kind;
    /// DestructionRaceStandings serves both the local and the multiplayer destruction views.
    /// </summary>
    public string SingleRaceStandings = "Single Race Standings";
    public string DestructionRaceStandings = "Destruction Race Standings";
    public string GhostRaceStandings = "Ghost Race Standings";
    public string EliminationRacestandings = "Elimination Race Standings";
    public string BetraceStandings = "betModeStandings";
    public string MultiplayerRaceStandings = "mulitplayerRaceStandings";
    /// <summary>
    /// Localization key for rows of disconnected players; the ship name is passed with it as an
    /// argument.
    /// </summary>
    public string DisconnectedInfoKey = "disconnected";


    /// <summary>
    /// Maps each ship to its row. Only the multiplayer views fill it, and the Fill methods index it
    /// directly for finished ships, so those ships need an entry before the screen is left.
    /// </summary>
    private Dictionary<Ship, SingleRaceSummaryPlace> placesSummary = new Dictionary<Ship, SingleRaceSummaryPlace>();
    /// <summary>
    /// Rebuilt from scratch on every multiplayer view call, together with placesSummary, so a grid
    /// rebuild starts from empty collections.
    /// </summary>
    private List<Ship> disconnectedShips = new List<Ship>();

    /// <summary>
    /// Resolved on each read, so player rows can hold the translated word inside color markup,
    /// which a localization key alone cannot do.
    /// </summary>
    private string LocalizedEliminatedText
    {
        get
        {
            return LanguageManager.Instance.getValue(EliminatedTextKey);
        }
    }

    /// <summary>
    /// Passed as a key to SetLocalizedText for non-player elimination rows, and resolved through
    /// LocalizedEliminatedText for player rows.
    /// </summary>
    private string EliminatedTextKey
    {
        get
        {
            return "eliminated";
        }
    }

    /// <summary>
    /// Real time, not scaled game time, so the 5 s and 15 s limits in Update hold even when
    /// Time.timeScale is changed.
    /// </summary>
    private double timeStart;

    /// <summary>
    /// Number shown in countDown; it drops by one about once per real second.
    /// </summary>
    private int countNr = 15;
    /// <summary>
    /// Sums scaled deltaTime between countdown ticks.
    /// </summary>
    private float timeSec;

    /// <summary>
    /// Fills the whole screen for a finished race. race, race.Player and GameManager's current
    /// model with its track component must be set. The callback is what moves on; with none, the
    /// screen returns to the menu.
    /// </summary>
    public void Show(ARace race, Action callback)
    {
        // The lambda captures race and callback directly; quitAlready is shared with Update, so a
        // button press after the timeout, or the timeout after a press, does nothing.
        ContinueBtn.OnButtonUp += () =>
        {
            if (!quitAlready)
            {
                // Rankings are written only in connected sessions, and only for the speed- and
                // kill-match models; any other model writes nothing.
                if (GameManager.Instance.server.IsConnected)
                {
                    if (GameManager.Instance.CurrentModel is ChinaSpeedMatchModel)
                    {
                        FillSpeedMatchRankingSummary(race);
                    }
                    else if (GameManager.Instance.CurrentModel is ChinaKillMatchModel)
                    {
                        FillKillMatchRankingSummary(race);
                    }
                }
                // Load next race
                if (callback != null)
                {
                    callback();
                    quitAlready = true;
                }
                else
                {
                    Debug.Log("Przycisk continue nie dostal callback-a, dlatego nie dziala");
                    // With no callback the screen falls back to the menu, and exits the
                    // multiplayer game first when the server is not connected.
                    if (GameManager.Instance.server.IsConnected == false)
                    {
                        GameManager.Instance.server.MultiplayerGame.ExitGame();
                    }
                    GameManager.Instance.loadMenu();
                    quitAlready = true;
                }
            }
        };

        // Kept for Update, whose timeout path needs the same race and callback as the button.
        crace = race;
        ccallback = callback;

        // The soft prize uses sentinels: -1 adds nothing, 0 falls back to the points collected in
        // the race, and any other value replaces them. For example, a prize of 300 shows "+300",
        // while a prize of 0 with 120 collected SmallPoints shows "+120".
        int addedHard = 0;
        int addedSoft = 0;
        int newSoft = 0;
        // New part (award) +/-
        if (race.raceModel != null)
        {
            addedHard = race.raceModel.getRaceHardPrize(race.Player.Stats.Place);
            newSoft = race.raceModel.getRaceSoftPrize(race.Player.Stats.Place);

            if (newSoft == -1)
            {
                addedSoft = 0;
            }
            else if (newSoft == 0)
            {
                addedSoft = race.Player.SmallPoints;
            }
            else
            {
                addedSoft = newSoft;
            }
        }
        else
        {
            // Without a race model no prize table applies, so only the collected points are shown
            // and the hard prize stays at 0.
            addedSoft = race.Player.SmallPoints;
        }
        // The ghost and bet views overwrite AddedSoft later, so for those races these values are
        // replaced.
        AddedSoft.text = string.Format("+{0}", addedSoft);
        AddedHard.text = string.Format("+{0}", addedHard);
        // Totals come from the game-wide player, not the race. "N0" adds group separators under
        // the current culture, so 12345 becomes "12,345" in English, while DEBUG deploys print the
        // raw number.
        TotalSoft.text = GameManager.Instance.player.SmallPoints.ToString(GameManager.Instance.GameDeployType == GameDeployType.DEBUG ? string.Empty: "N0");
        TotalHard.text = GameManager.Instance.player.BigPoints.ToString(GameManager.Instance.GameDeployType == GameDeployType.DEBUG ? string.Empty : "N0");

        // Standings
        #region Wyswietlanie standings

        if (race is SingleRace)
        {
            // The type tests run in this order and the first match wins; a race of none of these
            // types gets an empty grid but still gets prizes, a medal and the countdown.
            ShowForSingleRace((SingleRace)race);
        }
        else if (race is DestructionRace)
        {
            ShowForDestructionRace((DestructionRace)race);
        }
        else if (race is GhostRace)
        {
            ShowForGhostRace((GhostRace)race);
        }
        else if (race is GhostDebugRace)
        {
            ShowForGhostDebugRace((GhostDebugRace)race);
        }
        else if (race is EliminationRace)
        {
            ShowForElimination((EliminationRace)race);
        }
        else if (race is BetRace)
        {
            ShowForBet((BetRace)race);
        }
        else if (race is MultiplayerRace)
        {
            ShowForMultiplayer((MultiplayerRace)race);
        }
        else if (race is MultiplayerDestructionRace)
        {
            ShowForMultiplayerDestruct((MultiplayerDestructionRace)race);
        }

        #endregion


        #region Wyswietlanie star rating (medalionu)
        // Stars come from the current track component. Values 3, 2 and 1 play gold, silver and
        // bronze; any other value plays no sound but is still passed to Star.
        int starLevel = GameManager.Instance.CurrentModel.CurrentTrackComponent.RaceStars;
        switch (starLevel)
        {
            case 3:
                EventSoundManager.Instance.playGoldAwarded();
                break;
            case 2:
                EventSoundManager.Instance.playSilverAwarded();
                break;
            case 1:
                EventSoundManager.Instance.playBronzeAwarded();
                break;
        }
        // Star is a public field and must be assigned, since it is used here without a check.
        Star.SetStarLevel(starLevel);

        #endregion

        // Reset last, so the 5 s and 15 s limits and the countdown start after all rows are built.
        timeStart = Time.realtimeSinceStartup;
        countNr = 15;
        timeSec = 0f;

    }

    /// <summary>
    /// Copies of Show's arguments for Update.
    /// </summary>
    Action ccallback;
    ARace crace;

    /// <summary>
    /// Set once the screen is left by either path; it stops both the button handler and Update.
    /// </summary>
    bool quitAlready = false;
    #region Update

    /// <summary>
    /// Leaves the screen on any key after 5 real seconds, or on its own after 15. It also ticks the
    /// countdown while the screen stays open.
    /// </summary>
    void Update()
    {
        if (!quitAlready)
        {
            // Input.anyKey counts only after the 5-second guard, so a key still held from the race
            // cannot skip the screen at once.
            if ((Input.anyKey && timeStart + 5 < Time.realtimeSinceStartup) || timeStart + 15 < Time.realtimeSinceStartup)
            {
                if (GameManager.Instance.server.IsConnected)
                {
                    if (GameManager.Instance.CurrentModel is ChinaSpeedMatchModel)
                    {
                        FillSpeedMatchRankingSummary(crace);
                    }
                    else if (GameManager.Instance.CurrentModel is ChinaKillMatchModel)
                    {
                        FillKillMatchRankingSummary(crace);
                    }
                }
                if (ccallback != null)
                {
                    Debug.Log("Przycisk ma callback");
                    ccallback();
                    quitAlready = true;
                }
                else
                {
                    Debug.Log("Przycisk continue nie dostal callback-a, dlatego nie dziala");
                    if (GameManager.Instance.server.IsConnected == false)
                    {
                        GameManager.Instance.server.MultiplayerGame.ExitGame();
                    }
                    GameManager.Instance.loadMenu();
                    quitAlready = true;
                }
            }
            // deltaTime is scaled by Time.timeScale, so comparing the sum with timeScale gives
            // about one tick per real second: at timeScale 0.5, each real second adds 0.5 and
            // reaches the limit. The first tick shows 15, and the label keeps its prefab text
            // until then.
            timeSec += Time.deltaTime;
            if (timeSec > Time.timeScale)
            {
                if (countDown != null)
                {
                    countDown.text = countNr.ToString();
                }
                countNr--;
                timeSec = 0f;
            }
        }

    }

    #endregion


    #region Wyswietlanie standings dla wyscigow

    /// <summary>
    /// Adds one row per ship in Stats.Place order. The shown place is the row index plus one, so
    /// numbering follows the sort even when Place values repeat or skip.
    /// </summary>
    private void ShowForSingleRace(SingleRace race)
    {
        RaceStandingsLabel.SetLocalizedText(SingleRaceStandings);

        // OrderBy is a stable sort, so ships with equal Place keep their order in race.Ships.
        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        string playerName = CutNameLength(PlayerDisplayName, 15);

        for (int i = 0; i < shipsArray.Length; i++)
        {
            Ship ship = shipsArray[i];

            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            // Zero-padded names keep name order equal to row order up to 100 rows, for example
            // "09" before "10".
            newObj.name = i.ToString("D2");

            SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();
            place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", i + 1)) : string.Format("{0}.", i + 1);

            // Unfinished ships get an estimated time: TotalTime plus 15 s per row index, give or
            // take up to 14 s at random. For example, row index 3 with 90 s becomes 135 s, shown
            // between about 121 and 149 s.
            float raceTime = ship.Stats.IsRaceCompleted ? ship.Stats.TotalTime : ship.Stats.TotalTime + (i * 15f + UnityEngine.Random.Range(-14f, 14f));

            string shipName = CutNameLength(ship.name, 15);
            place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.Stats.FormatTime(raceTime)) : ship.Stats.FormatTime(raceTime);

            place.NameLabel.SetLocalizationFont();
            place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, playerName) : shipName;
        }
        NamesGrid.Reposition();

        // The hard-prize row is shown only to a first-place player in DEBUG deploys; the other
        // views leave its active state as the scene has it.
        if (race.Player.Stats.Place == 1 && GameManager.Instance.GameDeployType == GameDeployType.DEBUG)
        {
            AddedHard.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            AddedHard.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The final position check runs before sorting, so the order uses the Place values it leaves.
    /// The second column shows frags for ships that can respawn and DestryedText for the others.
    /// </summary>
    private void ShowForDestructionRace(DestructionRace race)
    {
        ((IDestructionRace)race).FinalPositionchecker.checkPlace(race.Ships);
        RaceStandingsLabel.SetLocalizedText(DestructionRaceStandings);

        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        string playerName = CutNameLength(PlayerDisplayName, 15);

        for (int i = 0; i < shipsArray.Length; i++)
        {
            Ship ship = shipsArray[i];

            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            newObj.name = i.ToString("D2");

            SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();
            place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", i + 1)) : string.Format("{0}.", i + 1);


            string shipName = CutNameLength(ship.name, 15);
            place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.CanRespawn ? ship.Stats.Frag.ToString() : DestryedText) : ship.CanRespawn ? ship.Stats.Frag.ToString() : DestryedText;

            place.NameLabel.SetLocalizationFont();
            place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, playerName) : shipName;
        }

        NamesGrid.Reposition();
    }

    private void ShowForGhostRace(GhostRace race)
    {
        // Prizes come from the ghost model rather than the race model; AddedSoft is overwritten
        // with the prize plus the collected points.
        RaceStandingsLabel.SetLocalizedText(GhostRaceStandings);

        int addedHard = 0;
        int addedSoft = 0;
        int place = race.Player.Stats.Place;

        addedHard= GameManager.Instance.multiplayer.ghosts.getRaceHardPrize(place);
        addedSoft = GameManager.Instance.multiplayer.ghosts.getRaceSoftPrize(place);

        AddedSoft.text = string.Format("+{0}", addedSoft + race.Player.SmallPoints);

        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();
        // Holds the ships with no name; each gets "Player N" in race.Ships order. This runs before
        // the row loop, so the rows show these names.
        var shipsWithName = race.Ships.Where((Ship s) => string.IsNullOrEmpty(s.name)).ToArray();
        for (int i = 0; i < shipsWithName.Length; i++)
        {
            shipsWithName[i].name = string.Format("Player {0}", (i + 1).ToString());
        }
        string playerName = CutNameLength(PlayerDisplayName, 15);

        for (int i = 0; i < shipsArray.Length; i++)
        {
            Ship ship = shipsArray[i];

            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            newObj.name = i.ToString("D2");

            SingleRaceSummaryPlace placeLabel = newObj.GetComponent<SingleRaceSummaryPlace>();
            placeLabel.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", i + 1)) : string.Format("{0}.", i + 1);

            float raceTime = ship.Stats.IsRaceCompleted ? ship.Stats.TotalTime : ship.Stats.TotalTime + (i * 15f + UnityEngine.Random.Range(-14f, 14f));

            string shipName = CutNameLength(ship.name, 15);
            placeLabel.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.Stats.FormatTime(raceTime)) : ship.Stats.FormatTime(raceTime);

            placeLabel.NameLabel.SetLocalizationFont();
            // A name that is empty after RuntimeUtils.Normalize is shown as "Ghost".
            placeLabel.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, playerName) : string.IsNullOrEmpty(RuntimeUtils.Normalize(shipName))?"Ghost":RuntimeUtils.Normalize(shipName);
        }

        NamesGrid.Reposition();
    }

    // Wyswietlanie danych o tym jak pojazdy skonczyly wyscig (placement).
    private void ShowForGhostDebugRace(GhostDebugRace race)
    {
        // Ustala text naglowek
        RaceStandingsLabel.SetLocalizedText(GhostRaceStandings);

        // Zwraca posortowana tabelke z pojazdami w wyscigu
        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        //render results for player ship
        string playerName = CutNameLength(PlayerDisplayName, 15);

        // Tworzy tabelke z rankingiem
        for (int i = 0; i < shipsArray.Length; i++)
        {
            // Sciagniecie pojazdu z tablicy
            Ship ship = shipsArray[i];

            // Stworzenie nowego elementu w siatke
            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            newObj.name = i.ToString("D2");

            // Dodaje do nowego elementu komponent do wyswietlania podsumowania wyscigu
            SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();
            // Same layout as the single race view, but the hard-prize row is left as the scene has
            // it.
            place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", i + 1)) : string.Format("{0}.", i + 1);

            // Wyznacza czas pojazdu na podstawie jego statystyk
            float raceTime = ship.Stats.IsRaceCompleted ? ship.Stats.TotalTime : ship.Stats.TotalTime + (i * 15f + UnityEngine.Random.Range(-14f, 14f));

            // Przycina nazwe pojazdu
            string shipName = CutNameLength(ship.name, 15);
            // Zmiana koloru napisu, jesli to pojazd sterowany przez uzytkownika
            place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.Stats.FormatTime(raceTime)) : ship.Stats.FormatTime(raceTime);

            // Ustawienie fonta pod lokalizacje i ustalenie napisu z nazwa pojazdu
            place.NameLabel.SetLocalizationFont();
            place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, playerName) : shipName;
        }

        // Zmusza do przeliczenia tabelki
        NamesGrid.Reposition();
    }

    /// <summary>
    /// Only the first row shows a time; every other row shows the eliminated text. Names are cut to
    /// 8 characters, so "Longname1" becomes "Longnam...".
    /// </summary>
    private void ShowForElimination(EliminationRace race)
    {
        RaceStandingsLabel.SetLocalizedText(EliminationRacestandings);

        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        string playerName = CutNameLength(PlayerDisplayName, 15);

        for (int i = 0; i < shipsArray.Length; i++)
        {
            Ship ship = shipsArray[i];

            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            newObj.name = i.ToString("D2");

            SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();
            place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", i + 1)) : string.Format("{0}.", i + 1);

            float raceTime = ship.Stats.IsRaceCompleted ? ship.Stats.TotalTime : ship.Stats.TotalTime + (i * 15f + UnityEngine.Random.Range(-14f, 14f));

            string shipName = CutNameLength(ship.name, 8);
            place.NameLabel.SetLocalizationFont();

            // Within this branch i is non-zero, so each ternary resolves to the eliminated text
            // and raceTime is not shown.
            if (i != 0)
            {
                if (ship is PlayerShip)
                {
                    // Player rows get the localization font and the already translated word, so
                    // the color markup can wrap it; other rows let SetLocalizedText translate the
                    // key.
                    place.TimeLabel.SetLocalizationFont();
                    place.TimeLabel.text = string.Format("[{0}]{1}[-]", PlayerLabelColor, i != 0 ? LocalizedEliminatedText : ship.Stats.FormatTime(raceTime));
                }
                else
                {
                    place.TimeLabel.SetLocalizedText(i != 0 ? EliminatedTextKey : ship.Stats.FormatTime(raceTime));
                }

                place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, playerName) : shipName;
            }
            else
            {
                // Row 0 is the winner: its time is shown, and player markup is added when the
                // winner is the player.
                place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, i != 0 ? LocalizedEliminatedText : ship.Stats.FormatTime(raceTime)) : i != 0 ? LocalizedEliminatedText : ship.Stats.FormatTime(raceTime);
                place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, playerName) : shipName;
            }
        }

        NamesGrid.Reposition();
    }

    /// <summary>
    /// The soft prize comes from the bet mode's difficulty level for places 1 to 3; other places
    /// get 0. For example, place 2 with SecondPrize 500 and 40 collected points shows "+540".
    /// </summary>
    private void ShowForBet(BetRace race)
    {
        RaceStandingsLabel.SetLocalizedText(BetraceStandings);

        int newSoft = 0;

        switch (race.Player.Stats.Place)
        {
            case 1:
                newSoft = GameManager.Instance.multiplayer.betMode.DificultyLevel.FirstPrize;
                break;
            case 2:
                newSoft = GameManager.Instance.multiplayer.betMode.DificultyLevel.SecondPrize;
                break;
            case 3:
                newSoft = GameManager.Instance.multiplayer.betMode.DificultyLevel.ThirdPrize;
                break;
            default:
                break;
        }

        AddedSoft.text = string.Format("+{0}", newSoft + race.Player.SmallPoints);

        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        string playerName = CutNameLength(PlayerDisplayName, 15);

        for (int i = 0; i < shipsArray.Length; i++)
        {
            Ship ship = shipsArray[i];

            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            newObj.name = i.ToString("D2");

            SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();
            place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", i + 1)) : string.Format("{0}.", i + 1);

            float raceTime = ship.Stats.IsRaceCompleted ? ship.Stats.TotalTime : ship.Stats.TotalTime + (i * 15f + UnityEngine.Random.Range(-14f, 14f));

            string shipName = CutNameLength(ship.name, 15);

            place.NameLabel.SetLocalizationFont();

            place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.Stats.FormatTime(raceTime)) : ship.Stats.FormatTime(raceTime);

            place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, playerName) : shipName;
        }

        NamesGrid.Reposition();
    }

    private void ShowForMultiplayer(MultiplayerRace race)
    {
        RaceStandingsLabel.SetLocalizedText(MultiplayerRaceStandings);

        // Places are recomputed before sorting, and the same happens on each rebuild, so a rebuild
        // reflects standings as they are now.
        race.PositionChecker.checkPlace(race.Ships);

        // Ustawia pojazdy tak zeby byly w kolejnosci od pierwszego miejsca
        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        // Cleared because the refresh handler calls this view again; otherwise Add would hit keys
        // already present.
        placesSummary.Clear();
        disconnectedShips.Clear();

        // This view shows ship.name even for the player, so this cut name is not used in the rows.
        string playerName = CutNameLength(PlayerDisplayName, 15);

        for (int i = 0; i < shipsArray.Length; i++)
        {
            Ship ship = shipsArray[i];

            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            newObj.name = i.ToString("D2");

            SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();

            // The row is stored for each ship. FillSpeedMatchRankingSummary later reads timeOnEnd
            // from it for finished ships.
            placesSummary.Add(shipsArray[i], place);

            // Every ship gets a row here, so placesSummary holds all ships once this loop ends.
            place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", i + 1)) : string.Format("{0}.", i + 1);

            if (!(ship.Stats.IsRaceCompleted) &&
                !(ship is PlayerShip))
            {
                // Remote ships that are still racing rebuild the whole grid on their next lap
                // change. Their row stays blank until then. The handler is removed first, so a
                // rebuild leaves each ship with one.
                ship.Stats.LapChangeEvent -= RefreshGridForMultiplayer;
                ship.Stats.LapChangeEvent += RefreshGridForMultiplayer;
                ship.Stats.IsTimeForced = false;

                if (ship.Stats.WasPlayerDisconnected)
                {
                    disconnectedShips.Add(ship);
                }
                else
                {
                    place.NameLabel.text = string.Empty;
                    // Placeholder for a remote ship still racing; the lap-change rebuild replaces
                    // it.
                    place.TimeLabel.text = "--:--:--";
                }
            }
            else
            {
                float raceTime = ship.Stats.TotalTime;

                string shipName = CutNameLength(ship.name, 15);

                if (!ship.Stats.WasPlayerDisconnected)
                {
                    place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.Stats.FormatTime(raceTime)) : ship.Stats.FormatTime(raceTime);
                    // Frozen so that FillSpeedMatchRankingSummary reports the time that was
                    // displayed, even if Stats.TotalTime changes later.
                    place.timeOnEnd = raceTime;
                    
                    place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, shipName) : shipName;
                }
                else
                {
                    // A finished ship whose player disconnected shows the disconnected text
                    // instead of a time.
                    place.NameLabel.SetLocalizedText(DisconnectedInfoKey, ship.name);
                    place.TimeLabel.text = "--:--:--";
                }
            }
        }
        int logicalPlace = shipsArray.Length - 1;

        // Rows of remote unfinished ships that disconnected already exist at their sorted
        // position; this loop only relabels them.
        for (int i = 0; i < disconnectedShips.Count; i++)
        {
            SingleRaceSummaryPlace place = placesSummary[disconnectedShips[i]];
            place.NameLabel.SetLocalizedText(DisconnectedInfoKey, disconnectedShips[i].name);
            place.TimeLabel.text = "--:--:--";
            logicalPlace--;
        }

        // Sets NGUI's flag so the grid repositions on its next update. Destroy in the refresh
        // handlers takes effect only at the end of the frame, so the deferred layout no longer
        // includes the old rows.
        NamesGrid.repositionNow = true;
    }

    /// <summary>
    /// Unlike the other views, remote ships still racing get no row, only a lap-change
    /// subscription. Row numbers come from a separate counter, so they stay consecutive across the
    /// ships left out.
    /// </summary>
    private void ShowForMultiplayerDestruct(MultiplayerDestructionRace race)
    {
        ((IDestructionRace)race).FinalPositionchecker.checkPlace(race.Ships);
        RaceStandingsLabel.SetLocalizedText(DestructionRaceStandings);

        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        placesSummary.Clear();
        disconnectedShips.Clear();

        // Counts rows added; it gives both the object name and, plus one, the shown place.
        int actualPlace = 0;

        string playerName = CutNameLength(PlayerDisplayName, 15);


        int imax = 0;
        for (int i = 0; i < shipsArray.Length; i++)
        {
            Ship ship = shipsArray[i];

            // The local player always counts as finished here, so the player has a row even
            // mid-race.
            if (!(ship.Stats.IsRaceCompleted) && !(ship is PlayerShip))
            {
                // Removing the handler first keeps each ship at one subscription when this view
                // runs again during a rebuild.
                ship.Stats.LapChangeEvent -= RefreshGridForDestruction;
                ship.Stats.LapChangeEvent += RefreshGridForDestruction;
                imax++;
            }
            else
            {
                if (ship.Stats.WasPlayerDisconnected)
                {
                    disconnectedShips.Add(ship);
                }
                else
                {
                    GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
                    newObj.name = actualPlace.ToString("D2");

                    SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();

                    placesSummary.Add(shipsArray[i], place);

                    place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", actualPlace + 1)) : string.Format("{0}.", actualPlace + 1);

                    int kills = ship.Stats.Frag;

                    string shipName = CutNameLength(ship.name, 15);

                    place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, kills.ToString()) : kills.ToString();
                    // The kill count is frozen here so that FillKillMatchRankingSummary reports
                    // what was displayed.
                    place.killsOnEnd = kills;

                    place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, shipName) : shipName;

                    actualPlace++;
                }
            }
        }

        // Disconnected ships that finished get their rows after the shown ones, as the last places;
        // their kill count is frozen as well, so FillKillMatchRankingSummary finds their rows.
        for (int i = 0; i < disconnectedShips.Count; i++)
        {
            GameObject newObj = NGUITools.AddChild(NamesGrid.gameObject, PlacePrefab);
            newObj.name = actualPlace.ToString("D2");
            SingleRaceSummaryPlace place = newObj.GetComponent<SingleRaceSummaryPlace>();
            placesSummary.Add(disconnectedShips[i], place);
            // The name uses actualPlace before the increment and the label uses it after. With
            // actualPlace at 2, the row is named "02" and labelled "3.".
            place.PlaceLabel.text = string.Format("{0}.", ++actualPlace);
            place.killsOnEnd = disconnectedShips[i].Stats.Frag;
            place.NameLabel.SetLocalizedText(DisconnectedInfoKey, disconnectedShips[i].name);
            place.TimeLabel.text = "-";
        }

        NamesGrid.repositionNow = true;
    }

    /// <summary>
    /// A one-shot handler: it drops its subscription on the ship that fired, clears the grid and
    /// rebuilds it. The rebuild subscribes again any ship still racing. The current model's
    /// RaceRules must be a MultiplayerDestructionRace, since a failed as-cast passes null into the
    /// view.
    /// </summary>
    private void RefreshGridForDestruction(int lap, Ship ship)
    {
        ship.Stats.LapChangeEvent -= RefreshGridForDestruction;

        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and GetChild(i) reaches every row.
        for (int i = 0; i < NamesGrid.transform.childCount; i++)
        {
            Destroy(NamesGrid.transform.GetChild(i).gameObject);
        }

        ShowForMultiplayerDestruct(GameManager.Instance.CurrentModel.RaceRules as MultiplayerDestructionRace);
    }

    /// <summary>
    /// Same one-shot rebuild for the multiplayer race view. RaceRules must be a MultiplayerRace for
    /// the cast to give a usable race.
    /// </summary>
    private void RefreshGridForMultiplayer(int lap, Ship ship)
    {
        ship.Stats.LapChangeEvent -= RefreshGridForMultiplayer;

        for (int i = 0; i < NamesGrid.transform.childCount; i++)
        {
            Destroy(NamesGrid.transform.GetChild(i).gameObject);
        }

        ShowForMultiplayer(GameManager.Instance.CurrentModel.RaceRules as MultiplayerRace);

    }


    /// <summary>
    /// Updates a single existing row instead of rebuilding the grid; the ship must already have a
    /// placesSummary entry. The place shown is Stats.Place itself, not a row index, and the handler
    /// removes itself after one call.
    /// </summary>
    private void SetShipTimeAndName(int lap, Ship ship)
    {
        SingleRaceSummaryPlace place = placesSummary[ship];

        ship.Stats.LapChangeEvent -= SetShipTimeAndName;

        float raceTime = ship.Stats.TotalTime;

        if (!disconnectedShips.Contains(ship))
        {
            place.PlaceLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, string.Format("{0}.", ship.Stats.Place)) : string.Format("{0}.", ship.Stats.Place);
            place.TimeLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.Stats.FormatTime(raceTime)) : ship.Stats.FormatTime(raceTime);
            place.timeOnEnd = raceTime;
            place.NameLabel.text = ship is PlayerShip ? string.Format("[{0}]{1}[-]", PlayerLabelColor, ship.name) : ship.name;
        }
        else
        {
            place.NameLabel.SetLocalizedText(DisconnectedInfoKey, ship.name);
            place.TimeLabel.text = "--:--:--";
        }
    }

    #endregion

    #region helper functions
    /// <summary>
    /// Names longer than maxLength keep their first maxLength - 1 characters plus "...", so a
    /// 20-character name with limit 15 becomes 17 characters. someName must not be null, since
    /// String.Copy throws on null, and maxLength must be at least 1 for Substring to accept the
    /// length.
    /// </summary>
    private string CutNameLength(string someName, int maxLength = 15)
    {
        someName = String.Copy(someName);
        if (someName.Length > maxLength)
        {
            someName = someName.Substring(0, maxLength - 1);
            someName += "...";
        }
        return someName;
    }
    #endregion

    /// <summary>
    /// Rebuilds the speed-match results in Place order. Finished ships report the time frozen in
    /// their row and others get an estimate. The kill-match model's wasSend is set to true, and
    /// this model's to false once its list is filled.
    /// </summary>
    private void FillSpeedMatchRankingSummary(ARace race)
    {
        GameManager.Instance.multiplayer.killMatch.wasSend = true;
        ChinaSpeedMatchModel resultModel = GameManager.Instance.multiplayer.speedMatch;
        resultModel.results.Clear();

        // Ustawia pojazdy tak zeby byly w kolejnosci od pierwszego miejsca
        Ship[] shipsArray = race.Ships.OrderBy((Ship s) => s.Stats.Place).ToArray();

        for (int i = 0; i < shipsArray.Length; i++)
        {

            // The estimate is TotalTime plus 5 s per row index, give or take up to 4 s. For
            // example, index 2 with 100 s becomes 106 to 114 s.
            float time = shipsArray[i].Stats.IsRaceCompleted ? placesSummary[shipsArray[i]].timeOnEnd : shipsArray[i].Stats.TotalTime + (i * 5f + UnityEngine.Random.Range(-4f, 4f));
            var resultSpeed = new ChinaSpeedMatchModel.RaceResults(shipsArray[i].name, time, shipsArray[i].Stats.Place, shipsArray[i].isPlayer);
            resultModel.results.Add(resultSpeed);
            // playerResults is set only when a player ship is found; otherwise it keeps its
            // earlier value even though results were cleared.
            if (shipsArray[i].isPlayer)
            {
                resultModel.playerResults = resultSpeed;
            }
        }

        resultModel.wasSend = false;
    }

    /// <summary>
    /// Mirror of the speed-match fill for kills: ships are ordered by live frag count, highest
    /// first. The speed-match model's wasSend is set to true, and this model's to false at the end.
    /// </summary>
    private void FillKillMatchRankingSummary(ARace race)
    {
        GameManager.Instance.multiplayer.speedMatch.wasSend = true;
        ChinaKillMatchModel resultModel = GameManager.Instance.multiplayer.killMatch;
        resultModel.results.Clear();

        // Ustawia pojazdy od najwiekszej liczby zabojstw
        Ship[] shipsArray = race.Ships.OrderByDescending((Ship s) => s.Stats.Frag).ToArray();

        for (int i = 0; i < shipsArray.Length; i++)
        {
            // Finished ships report killsOnEnd frozen by the destruction view. Ships still racing
            // report their current Frag, and each result still carries Stats.Place.
            int frag = shipsArray[i].Stats.IsRaceCompleted ? placesSummary[shipsArray[i]].killsOnEnd : shipsArray[i].Stats.Frag;

            var resultKills = new ChinaKillMatchModel.RaceResultsK(shipsArray[i].name, frag, shipsArray[i].Stats.Place, shipsArray[i].isPlayer);
            resultModel.results.Add(resultKills);
            if (shipsArray[i].isPlayer)
            {
                resultModel.playerResults = resultKills;
            }

        }
        resultModel.wasSend = false;
    }

    /// <summary>
    /// Medal display; Show passes it the track's star level after playing the matching sound.
    /// </summary>
    public RaceStar Star;
}
