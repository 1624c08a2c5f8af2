using System;
using System.Collections.Generic;
using UnityEngine;
using WorldWideRace;

/// <summary>
/// The game's root object, kept across scene loads: settings, the player, the current race, the
/// tracks and the services.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public GameDeployType GameDeployType;
    public GameSettings settings;
    public PlayerProfile player;
    public RaceModel CurrentModel;
    public Multiplayer multiplayer = new Multiplayer();
    public GameServer server = new GameServer();
    public List<Track> tracks = new List<Track>();
    public DemoLockManager DemoLockManager = new DemoLockManager();
    private MicropaymentsManager micropaymentsManager;

    // The shops are made for GameDeployType when first asked for.
    public MicropaymentsManager MicropaymentsManager
    {
        get
        {
            if (micropaymentsManager == null)
            {
                micropaymentsManager = new MicropaymentsManager();
                micropaymentsManager.init(GameDeployType);
            }
            return micropaymentsManager;
        }
    }

    // A screen of 7 inches or more across counts as a tablet.
    public bool DeviceIsATabled
    {
        get { return Math.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi >= 7.0; }
    }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        settings = new GameSettings();
        player = new PlayerProfile();
    }

    public void loadMenu()
    {
        Application.LoadLevel("Menu");
    }
}
