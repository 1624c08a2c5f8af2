// The host's part that Unity's scene does in the real game: builds the race scene's objects and
// sets the fields the scene would (scenes are not written). Sprites and sounds are blank.
using UnityEngine;
using WorldWideRace;

/// <summary>
/// Holds the main objects of one built race scene so the host can reach them afterwards. Build sets
/// every field except PadListener, which stays null unless the platform is IPhonePlayer.
/// </summary>
public class RaceScene
{
    public GameManager Manager;
    public SingleRace Race;
    public RaceModel Model;
    public PlayerShip Player;
    public Ship[] Ships;
    public HUD Hud;
    public PadConectionActivator PadHints;
    public MogaIOSControllerListner PadListener;
    /// <summary>
    /// Inactive parent for template objects built here: each summary window's row and, on iPhone,
    /// the pad splash screen. It keeps them apart from the visible scene.
    /// </summary>
    public GameObject Prefabs;

    // An online race starts connected to the game server.
    public static RaceScene Build(RuntimePlatform platform, bool online = false)
    {
        // Set before any object exists, so anything that reads Application.platform while the
        // objects below are created already sees the requested platform.
        Engine.SetPlatform(platform);
        var scene = new RaceScene();
        scene.Manager = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
        // The two named tracks give the manager a non-empty track list; nothing else on them is
        // set.
        scene.Manager.tracks.Add(new Track { name = "Canyon" });
        scene.Manager.tracks.Add(new Track { name = "Harbour" });
        scene.Race = new SingleRace();
        // Each prize array has three entries, the same as the number of ships created further
        // down. The rules object is the SingleRace made just above.
        scene.Model = new RaceModel { RaceRules = scene.Race, CurrentTrackComponent = new BenchmarkTrackComponent(), SoftPrizes = new[] { 300, 200, 100 }, HardPrizes = new[] { 5, 0, 0 } };
        // Race and model point at each other, and the manager gets the same model, so all three
        // share one RaceModel instance.
        scene.Race.raceModel = scene.Model;
        scene.Manager.CurrentModel = scene.Model;
        // The multiplayer flag is set before Connect, so it is already true when the server
        // connection starts. Offline races never call Connect.
        scene.Manager.multiplayer.IsActive = online;
        if (online)
            scene.Manager.server.Connect();
        scene.Prefabs = new GameObject("Prefabs");
        // Deactivated before any template is added, so every child created under Prefabs is
        // inactive in the hierarchy from the start.
        scene.Prefabs.SetActive(false);

        var sounds = new GameObject("EventSounds", typeof(EventSoundManager)).GetComponent<EventSoundManager>();
        // Each award sound is its own child object holding an AudioSource. EventSoundManager plays
        // whichever field matches the medal.
        sounds.GoldAwarded = Add<AudioSource>(sounds.gameObject, "Gold");
        sounds.SilverAwarded = Add<AudioSource>(sounds.gameObject, "Silver");
        sounds.BronzeAwarded = Add<AudioSource>(sounds.gameObject, "Bronze");

        scene.Player = Add<PlayerShip>(null, "Player");
        // The player stays first in Ships. The same array instance is handed to the race, so scene
        // and race see the same three ships.
        scene.Ships = new Ship[] { scene.Player, Add<Ship>(null, "Drone"), Add<Ship>(null, "Hornet") };
        scene.Race.Ships = scene.Ships;
        scene.Hud = BuildHud(scene.Prefabs);
        scene.Player.Hud = scene.Hud;
        // The HUD root comes from BuildHud inactive and is switched on only after the player holds
        // its reference. Activating the root activates every child that is active itself,
        // QuickMenu included, so the next line hides QuickMenu again before show runs.
        scene.Hud.gameObject.SetActive(true);
        scene.Hud.QuickMenu.gameObject.SetActive(false);
        scene.Hud.show();

        // The pad hints sit under the HUD, so they can be active only while the HUD is.
        scene.PadHints = Add<PadConectionActivator>(scene.Hud.gameObject, "PadHints");
        var l1 = Add<UISprite>(scene.PadHints.gameObject, "L1");
        var r1 = Add<UISprite>(scene.PadHints.gameObject, "R1");
        l1.spriteName = "controller-L1";
        r1.spriteName = "controller-R1";
        // The L1 and R1 sprites are the objects PadConectionActivator switches on when a pad is
        // connected.
        scene.PadHints.ObjectsToActivateWhenPadConnected = new[] { l1.gameObject, r1.gameObject };
        // Only iPhone builds get the pad listener. Its splash screen is placed under the inactive
        // Prefabs object.
        if (platform == RuntimePlatform.IPhonePlayer)
        {
            scene.PadListener = Add<MogaIOSControllerListner>(null, "PadListener");
            scene.PadListener.SplashScreenPrefab = Add<PausingSplashScreen>(scene.Prefabs, "PadSplash");
        }
        return scene;
    }

    /// <summary>
    /// Builds the whole HUD under a root that stays inactive until Build switches it on. The quick
    /// shop, summary windows and splashes are hidden one by one, so they stay hidden once the root
    /// turns on.
    /// </summary>
    private static HUD BuildHud(GameObject prefabs)
    {
        var root = new GameObject("HUD");
        root.SetActive(false);
        var hud = root.AddComponent<HUD>();
        hud.mainPanel = Add<UIPanel>(root, "MainPanel");
        var panel = hud.mainPanel.gameObject;
        // Under returns the object it moved, so an anchor can be created and parented in one
        // expression.
        hud.LeftButtonsAnchor = new GameObject("LeftAnchor").Under(panel);
        hud.RightButtonsAnchor = new GameObject("RightAnchor").Under(panel);
        hud.leftTurn = Add<HUDButton>(panel, "LeftTurn");
        hud.rightTurn = Add<HUDButton>(panel, "RightTurn");
        hud.brakeButton = Add<HUDButton>(panel, "Brake");
        hud.nitroButton = Add<HUDButton>(panel, "Nitro");
        hud.shieldButton = Add<HUDButton>(panel, "Shield");
        hud.gunButton = Add<HUDButton>(panel, "Gun");
        hud.rocketsButton = Add<HUDButton>(panel, "Rockets");
        hud.minesButton = Add<HUDButton>(panel, "Mines");
        // Buttons are grouped by side: brake, nitro and shield on the left; gun, rockets and mines
        // on the right.
        hud.LeftButtons = new[] { hud.brakeButton.gameObject, hud.nitroButton.gameObject, hud.shieldButton.gameObject };
        hud.RightButtons = new[] { hud.gunButton.gameObject, hud.rocketsButton.gameObject, hud.minesButton.gameObject };
        hud.GunSprite = Add<UISprite>(hud.gunButton.gameObject, "GunSprite");
        hud.RocketsSprite = Add<UISprite>(hud.rocketsButton.gameObject, "RocketsSprite");
        hud.MinesSprite = Add<UISprite>(hud.minesButton.gameObject, "MinesSprite");
        hud.ShieldsSprite = Add<UISprite>(hud.shieldButton.gameObject, "ShieldsSprite");
        hud.NitrosSprite = Add<UISprite>(hud.nitroButton.gameObject, "NitrosSprite");
        // The sprite order here is gun, rockets, mines, shields, nitros, which differs from the
        // order in LeftButtons and RightButtons.
        hud.WeaponSprites = new[] { hud.GunSprite, hud.RocketsSprite, hud.MinesSprite, hud.ShieldsSprite, hud.NitrosSprite };
        hud.BreakSprites = new[] { Add<UISprite>(hud.brakeButton.gameObject, "BrakeSprite") };

        hud.currentLapLabel = Label(panel, "CurrentLap");
        hud.allLapsLabel = Label(panel, "AllLaps");
        hud.lapTimeLabel = Label(panel, "LapTime");
        hud.totalTimeLabel = Label(panel, "TotalTime");
        hud.currentPositionLabel = Label(panel, "Position");
        hud.shipsAmountLabel = Label(panel, "ShipsAmount");
        hud.smallPointsLabel = Label(panel, "SmallPoints");
        hud.speedLabel = Label(panel, "Speed");
        hud.energyLabel = Label(panel, "Energy");
        // Label returns the HUDLabel on the new label's object. Fade then adds a stopped
        // full-to-none alpha tween to that same object.
        hud.counting = Label(panel, "Counting");
        Fade(hud.counting.gameObject);
        hud.playerDestroyedShipLabel = Label(panel, "PlayerDestroyedShip");
        Fade(hud.playerDestroyedShipLabel.gameObject);
        hud.TargetTimeLabel = Label(panel, "TargetTime");
        hud.speedBar = Bar(panel, "SpeedBar");
        hud.energyBar = Bar(panel, "EnergyBar");
        hud.waitingLabel = Add<UILabel>(panel, "Waiting");
        hud.icon = Add<UISprite>(panel, "Icon");
        hud.iconBackground = Add<UISprite>(panel, "IconBackground");
        // Fade returns the tween, so flash holds the TweenAlpha on the Flash sprite's object, not
        // the sprite itself.
        hud.flash = Fade(Add<UISprite>(panel, "Flash").gameObject);
        hud.MinePlacedHierarchyRoot = Add<UISprite>(panel, "MinePlaced").gameObject;
        hud.TutorialDescriptionButton = Add<HUDButton>(panel, "TutorialDescription");
        hud.pauseButton = Add<HUDButton>(panel, "Pause");
        hud.QuickShopButton = Add<HUDButton>(panel, "QuickShopButton");
        hud.QuickShopButtonTween = hud.QuickShopButton.gameObject.AddComponent<UIButtonTween>();

        // The four joysticks are direct children of the root, outside the main panel.
        hud.FloatingJoyLeft = Add<Joystick>(root, "FloatingJoyLeft");
        hud.FloatingJoyRight = Add<Joystick>(root, "FloatingJoyRight");
        hud.TabletFloatingJoyLeft = Add<Joystick>(root, "TabletFloatingJoyLeft");
        hud.TabletFloatingJoyRight = Add<Joystick>(root, "TabletFloatingJoyRight");

        hud.QuickShop = Add<QuickShop>(root, "QuickShop");
        hud.QuickShop.CloseButton = Add<HUDButton>(hud.QuickShop.gameObject, "Close");
        // Hidden explicitly, so activating the HUD root does not show the quick shop.
        hud.QuickShop.gameObject.SetActive(false);
        hud.QuickMenu = Add<QuickMenu>(root, "QuickMenu");
        var menu = hud.QuickMenu.gameObject;
        hud.QuickMenu.Popup = Add<PopupWindow>(menu, "Popup");
        hud.QuickMenu.Popup.YesButton = Add<HUDButton>(hud.QuickMenu.Popup.gameObject, "Yes");
        hud.QuickMenu.Popup.NoButton = Add<HUDButton>(hud.QuickMenu.Popup.gameObject, "No");
        hud.QuickMenu.MusicSwitch = Add<HUDButton>(menu, "MusicSwitch");
        hud.QuickMenu.InterceptorCloseButton = Add<HUDButton>(menu, "Close");
        // A click on the pause button activates the QuickMenu object and plays its tweens forward.
        hud.pauseButton.gameObject.AddComponent<UIButtonTween>().tweenTarget = menu;

        hud.QuickRespawnPanel = Add<UIPanel>(root, "QuickRespawnPanel");
        // Hidden until the panel is shown: its background fades in from no alpha.
        var background = Add<UISprite>(hud.QuickRespawnPanel.gameObject, "Background");
        background.alpha = 0f;
        var fadeIn = Fade(background.gameObject);
        // These replace the full-to-none values Fade set, turning it into a fade-in.
        fadeIn.from = 0f;
        fadeIn.to = 1f;

        // There is one window per race kind, each with its own row template in Prefabs. The
        // generic constraint means all three window types derive from SingleRaceSummaryWindow.
        hud.SingleRaceSummary = Summary<SingleRaceSummaryWindow>(root, prefabs, "SingleRaceSummary");
        hud.TimeTrialRaceSummary = Summary<TimeTrialRaceSummaryWindow>(root, prefabs, "TimeTrialSummary");
        hud.VesrusRaceSummary = Summary<VersusRaceSummaryWindow>(root, prefabs, "VersusSummary");

        // Each weapon gets two splash objects, each hidden and given its own new material.
        hud.gunSplashes = new[] { Splash(root, "GunSplash1"), Splash(root, "GunSplash2") };
        hud.rocketSplashes = new[] { Splash(root, "RocketSplash1"), Splash(root, "RocketSplash2") };
        hud.GunSplashShowTime = 0.5f;
        hud.GunSplashFadeOutTime = 0.5f;
        hud.RocketSplashShowTime = 1f;
        hud.RocketSplashFadeOutTime = 0.5f;
        return hud;
    }

    /// <summary>
    /// Fills the shared fields of a summary window of type T, builds its row template under
    /// prefabs, and returns the window hidden.
    /// </summary>
    private static T Summary<T>(GameObject parent, GameObject prefabs, string name) where T : SingleRaceSummaryWindow
    {
        var window = Add<T>(parent, name);
        var go = window.gameObject;
        window.RaceStandingsLabel = Add<UILabel>(go, "Standings");
        window.AddedSoft = Add<UILabel>(go, "AddedSoft");
        // Unlike the other labels, AddedHard sits one level deeper, inside its own HardRow object.
        window.AddedHard = Add<UILabel>(new GameObject("HardRow").Under(go), "AddedHard");
        window.TotalSoft = Add<UILabel>(go, "TotalSoft");
        window.TotalHard = Add<UILabel>(go, "TotalHard");
        window.countDown = Add<UILabel>(go, "CountDown");
        window.NamesGrid = Add<UIGrid>(go, "Names");
        window.ContinueBtn = Add<HUDButton>(go, "Continue");
        window.Star = Add<RaceStar>(go, "Stars");
        window.Star.Stars = new[] { new GameObject("Star1").Under(window.Star.gameObject), new GameObject("Star2").Under(window.Star.gameObject), new GameObject("Star3").Under(window.Star.gameObject) };
        // A hex colour string without a leading #.
        window.PlayerLabelColor = "FFCC00";
        window.PlayerDisplayName = "You";
        window.DestryedText = "Destroyed";
        window.EliminatedText = "Eliminated";
        // The template's name is the window name plus Row, so VersusSummary gives
        // VersusSummaryRow.
        var row = Add<SingleRaceSummaryPlace>(prefabs, name + "Row");
        row.PlaceLabel = Add<UILabel>(row.gameObject, "Place");
        row.TimeLabel = Add<UILabel>(row.gameObject, "Time");
        row.NameLabel = Add<UILabel>(row.gameObject, "Name");
        // The window keeps the row template's GameObject, not its SingleRaceSummaryPlace
        // component.
        window.PlacePrefab = row.gameObject;
        go.SetActive(false);
        return window;
    }

    /// <summary>
    /// Makes a hidden object with a Renderer and a new Material, and returns the GameObject rather
    /// than the renderer.
    /// </summary>
    private static GameObject Splash(GameObject parent, string name)
    {
        var renderer = Add<Renderer>(parent, name);
        renderer.sharedMaterial = new Material();
        renderer.gameObject.SetActive(false);
        return renderer.gameObject;
    }

    /// <summary>
    /// Puts a UILabel and a HUDLabel on the same new object and returns the HUDLabel.
    /// </summary>
    private static HUDLabel Label(GameObject parent, string name)
    {
        return Add<UILabel>(parent, name).gameObject.AddComponent<HUDLabel>();
    }

    /// <summary>
    /// Puts a UIFilledSprite and a HUDBar on one new object and returns the HUDBar.
    /// </summary>
    private static HUDBar Bar(GameObject parent, string name)
    {
        return Add<UIFilledSprite>(parent, name).gameObject.AddComponent<HUDBar>();
    }

    // A fade from full to no alpha, stopped until played.
    private static TweenAlpha Fade(GameObject go)
    {
        var tween = go.AddComponent<TweenAlpha>();
        tween.from = 1f;
        tween.to = 0f;
        // Disabled, so its Update does not advance it until something plays or toggles it.
        tween.enabled = false;
        return tween;
    }

    /// <summary>
    /// Creates a named object and parents it when a parent is given; with a null parent it stays a
    /// root object. Returns the new component T on that object.
    /// </summary>
    private static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null)
            go.Under(parent);
        return go.AddComponent<T>();
    }
}

public static class SceneExtensions
{
    /// <summary>
    /// Moves the object under parent's transform and returns the same object for chaining. A null
    /// parent throws here, which is why Add checks before calling.
    /// </summary>
    public static GameObject Under(this GameObject go, GameObject parent)
    {
        go.transform.parent = parent.transform;
        return go;
    }
}
