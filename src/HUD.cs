/*
 * Drives the in-race heads-up display: it reads the touch buttons as control input, shows speed,
 * energy, countdown, lap and time text, and opens the quick shop, pause menu, respawn panel and
 * end-of-race summaries. Awake wires the button delegates once, while OnEnable and OnDisable
 * attach and detach the player's hit events, which trigger the gun and rocket damage splashes. The
 * pause state lives in pauseTogle and settingWindowLastWidget, which the pause handler, the menu
 * close handler, ForcePause, ForceUnpause and OnApplicationFocus all read or write. Many small
 * effects reuse one pattern: start a tween, then chain self-removing onFinished handlers to play
 * it back or hide the object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;


/// <summary>
/// Main HUD class, run by GameObject with HUD component attached
/// </summary>
public class HUD : MonoBehaviour
{
    //Tab holding results
    public DestructionRaceSumUp	DestructionRaceSumUp;
	
	//List of UI buttons used for car controls
    //shield button
    public HUDButton	shieldButton; 
    //nitro button
    public HUDButton	nitroButton;
    //brake button
    public HUDButton	brakeButton;

	//weapon buttons
	public HUDButton	gunButton;
	public HUDButton	rocketsButton;
    public HUDButton    minesButton;
	
	//turn buttons
	public HUDButton	leftTurn;
	public HUDButton	rightTurn;

    /// <summary>
    /// Set only by EnableRightFloatingJoystick and EnableLeftFloatingJoystick;
    /// DisableFloatingJoysticks does not clear it, so CurrentJoystick keeps returning the last
    /// enabled stick.
    /// </summary>
    private Joystick _currentJoystick;

	public Joystick CurrentJoystick {
		get{ return _currentJoystick; }
	}

	
	/// <summary>
	/// HUD labels.
	/// </summary>
	
	//number of laps
	public HUDLabel currentLapLabel;
	public HUDLabel allLapsLabel;
	public HUDLabel lapTimeLabel;
	public HUDLabel totalTimeLabel;
	public HUDLabel currentPositionLabel;
    public HUDLabel shipsAmountLabel;
	public HUDLabel smallPointsLabel;

	public HUDLabel speedLabel;
	public HUDBar speedBar;
	public HUDLabel energyLabel;
	public HUDBar energyBar;
    public HUDLabel counting;

    public HUDLabel playerDestroyedShipLabel;

    public HUDButton pauseButton;
	
	public HUDButton QuickShopButton;
	public UIButtonTween QuickShopButtonTween;
    
    public UIPanel mainPanel;
	public TweenAlpha flash;
	public UISprite icon;
	public UISprite iconBackground;

    public HUDButton TutorialDescriptionButton;

    public QuickShop	QuickShop;

    public  QuickMenu QuickMenu;
    public SingleRaceSummaryWindow SingleRaceSummary;
    public TimeTrialRaceSummaryWindow TimeTrialRaceSummary;
    public VersusRaceSummaryWindow VesrusRaceSummary;

    public UIPanel QuickRespawnPanel;

    //Weapons lock gui stuff
    public UISprite[] WeaponSprites;
    public UISprite[] BreakSprites;
    public UISprite GunSprite;
    public UISprite RocketsSprite;
    public UISprite MinesSprite;
    public UISprite ShieldsSprite;
    public UISprite NitrosSprite;
    public HUDLabel TargetTimeLabel;

    public GameObject MinePlacedHierarchyRoot;
    
    public UILabel waitingLabel;

	//Buttons behavior
    public GameObject[] RightButtons;
    public GameObject[] LeftButtons;
    public GameObject RightButtonsAnchor;
    public GameObject LeftButtonsAnchor;

	//Floating joysticks Right
    public Joystick FloatingJoyRight;
    public Joystick FloatingJoyLeft;
    public Joystick TabletFloatingJoyRight;
    public Joystick TabletFloatingJoyLeft;
	
	/// <summary>
	/// Holds the last value computed by turning(): 1, -1 or 0.
	/// </summary>
	private float turnigPos;


	/// <summary>
	/// HUD windows, used for displaying responses from server
	/// </summary>
	public InfoWindow InfoPopup;
	public PopupWindow WindowPopup;
	
	public FullScreenTimePopup FullScreenTimePopup;

	public GameObject[] tutorialArrows;

	/// <summary>
	/// Widget that had keyboard or controller focus when the pause menu last closed, restored when
	/// it opens again.
	/// </summary>
	private GameObject settingWindowLastWidget;

	#region Weapons splashes
	public GameObject[] gunSplashes;
	public GameObject[] rocketSplashes;
	/// <summary>
	/// The splash currently on screen, gun or rocket; it is shared so a new hit can deactivate the
	/// previous one.
	/// </summary>
	GameObject CurrentSplash;
	/// <summary>
	/// Both indices are incremented before use, so with three splashes the first hit shows index 1,
	/// then 2, then 0.
	/// </summary>
	private int _CurrentSplashIndex = 0;
	private int _CurrentRocketSplashIndex = 0;

	public NearEnemyInfoController EnemyInfoController;
	
	bool _showingGunSplash = false;
	bool _showingRocketSplash = false;
	/// <summary>
	/// Level time, from Time.timeSinceLevelLoad, at which the current splash stops being fully
	/// visible and begins to fade.
	/// </summary>
	float _timeSplashEnd = 0f;
	public float GunSplashShowTime;
	public float RocketSplashShowTime;

	public float GunSplashFadeOutTime;
	public float RocketSplashFadeOutTime;
	#endregion
	
	
	#region HUD lifecycle


	/// <summary>
	/// Raised from OnApplicationFocus on every focus change, after any automatic pause has been
	/// applied.
	/// </summary>
	public event Action<bool> ApplicationFocusChanged;

	protected virtual void OnApplicationFocusChanged(bool focus){
		Action<bool> handler = ApplicationFocusChanged;
		if (handler != null) {
			handler(focus);		
		}
	}

    private void Awake()
    {
		// Each time the flash tween finishes, playReverse plays it backwards, so showIcon produces
		// a flash that rises and then falls.
		flash.onFinished += playReverse;
        hide();
        DisableTutorials();
		
		QuickShopButtonTween.tweenTarget = QuickShop.gameObject;

        // Declared as null first so the lambda can refer to itself and unsubscribe after its first
        // run.
        HUDButton.OnButtonUpHandler QuickShopClosed  = null;
        // Runs once per shop opening: it removes itself, then calls RaceRules.pause() when the
        // shop's close button is released.
        QuickShopClosed = () => {
            QuickShop.CloseButton.OnButtonUp -= QuickShopClosed;
            GameManager.Instance.CurrentModel.RaceRules.pause();
        };
        
        // Each release of the quick shop button arms QuickShopClosed again, so closing the shop is
        // followed by the pause call.
        HUDButton.OnButtonUpHandler OpenOnClick = () => {
            QuickShop.CloseButton.OnButtonUp += QuickShopClosed;
        };

        QuickShopButton.OnButtonUp += OpenOnClick;


        // If the player is destroyed when the shop closes, this invokes the pause button's
        // handlers directly, which opens the pause focus setup below.
        QuickShop.CloseButton.OnButtonUp += () => {
            if (GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.respawns.IsDestroyed) {
                pauseButton.OnButtonUp();
            }
        };


        // Pause opening: focus returns to the widget saved on the last close, except when nothing
        // was saved or it was the popup's Yes or No button, in which case the music switch gets
        // focus.
        pauseButton.OnButtonUp += () => {
            QuickMenu.Popup.Hide();
            
            if (settingWindowLastWidget == null || settingWindowLastWidget == QuickMenu.Popup.YesButton.gameObject || settingWindowLastWidget == QuickMenu.Popup.NoButton.gameObject) {
                UICamera.selectedObject = QuickMenu.MusicSwitch.gameObject;
            } else {
                UICamera.selectedObject = settingWindowLastWidget;
            }
            
            QuickMenu.BlockKeys(true);
            pauseTogle = true;
        };

        // Pause closing: the focused widget is saved for the next opening, and selection and key
        // blocking are cleared.
        QuickMenu.InterceptorCloseButton.OnButtonUp += () => {
            settingWindowLastWidget = UICamera.selectedObject;
            
            UICamera.selectedObject = null;
            QuickMenu.BlockKeys(false);
            pauseTogle = false;
        };

		CheckQuality();

		// Shared handler for locked buttons outside WorldPaid builds: pressing one pauses the
		// race, opens the quick shop and arms QuickShopClosed.
		_openShopOnClick = delegate() {
			GameManager.Instance.CurrentModel.RaceRules.pause();
			
			GameManager.Instance.CurrentModel.RaceRules.Player.Hud.QuickShop.Show = true;
			
			QuickShop.CloseButton.OnButtonUp += QuickShopClosed;
		};

		// The connection watch runs only in multiplayer and is started once, from Awake.
		if (GameManager.Instance.multiplayer.IsActive) {
			StartCoroutine(CheckConnection());
		}

	}

	private void OnEnable() {
		GameManager.Instance.settings.QualityManager.QualityLevelChanged += HandleQualityLevelChanged;
		// Mine hits reuse the rocket handler, so mines show rocket splashes; the same three
		// handlers are removed in OnDisable.
		GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.WasHitByGun += HandleHitByGun;
		GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.WasHitByRocket += HandleHitByRocket;
		GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.WasHitByMine += HandleHitByRocket;
	}

	private void OnDisable() {
		GameManager.Instance.settings.QualityManager.QualityLevelChanged -= HandleQualityLevelChanged;
		// Player may already be gone when the HUD is disabled, so the energy events are detached
		// only when it exists.
		if (null != GameManager.Instance.CurrentModel.RaceRules.Player) {
			GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.WasHitByGun -= HandleHitByGun;
			GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.WasHitByRocket -= HandleHitByRocket;
			GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.WasHitByMine -= HandleHitByRocket;
		}
	}

	private void HandleHitByGun(object sender, EventArgs e) {
		HitByGun();
	}

	private void HandleHitByRocket(object sender, EventArgs e) {
		HitByRocket();
	}

	/// <summary>
	/// Polls every three seconds and quits the current model as soon as the server is disconnected
	/// or the user is logged out; the loop then ends.
	/// </summary>
	private IEnumerator CheckConnection() {
		while(true){
			if(!GameManager.Instance.server.IsConnected || !GameManager.Instance.server.User.IsLoggedIn){
				GameManager.Instance.CurrentModel.quit();
				yield break;
			}
			yield return new WaitForSeconds(3f);
		}
	}

	private void HandleQualityLevelChanged (object sender, System.EventArgs e) {
		CheckQuality();
	}

	private void CheckQuality() {
		// Reapplies the quality settings to the whole HUD hierarchy, both at Awake and whenever
		// the quality level changes.
		if (null != gameObject) {
			GameManager.Instance.settings.QualityManager.SetQualityOfHierarchy(gameObject);	
		}
	}
	#endregion
	
	#region Controls
	/// <summary>
	/// True between opening and closing the pause menu, whether by its buttons or by ForcePause and
	/// ForceUnpause.
	/// </summary>
	bool pauseTogle = false;
	
	public bool InPause() {
		return pauseTogle;
	}
	
	public void show()
	{
		mainPanel.gameObject.SetActive(true);
		
		// Each call to show adds one more handler here. When the menu closes while time is stopped
		// (timeScale at most 0.01) or the player is destroyed, it runs the pause button's handlers
		// again.
		QuickMenu.InterceptorCloseButton.OnButtonUp += () => {
			if (Time.timeScale <= 0.01f || GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.respawns.IsDestroyed) {
				if (null != pauseButton) {
                    pauseButton.OnButtonUp();
                } else {
                    Debug.Log(string.Format("PauseButton jest nullem!"));
				}
			}
		};

		// Weapons start greyed out and the mine marker hidden whenever the HUD is shown.
		LockWeapons(true);
		MinePlacedHierarchyRoot.SetActive(false);
	}

	public void ShowWaitingLabel(bool show){
		waitingLabel.gameObject.SetActive(show);
	}

	public void hide()
	{
		mainPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Null checks let this be called when the HUD has no turn buttons assigned.
	/// </summary>
	public void buttonShow(bool show)
	{
		if(leftTurn != null)
			leftTurn.gameObject.SetActive(show);
		if(rightTurn != null)
			rightTurn.gameObject.SetActive(show);
	}
	
	public bool braking()
	{
		return brakeButton.IsDown;
	}

	
	public bool usingNitro()
	{
		return nitroButton.IsDown;
	}

	public bool shield()
	{
		return shieldButton.IsDown;
	}

	public bool quickRespawn() {
		return Input.GetKeyDown(KeyCode.Return);
	}

    public bool usingMine()
    {
        return minesButton.IsDown;
    }

    public bool usingGun() {
		return gunButton.IsDown;
	}

    public bool usingRockets()
    {
        return rocketsButton.IsDown;
    }
    
    /// <summary>
    /// Right takes priority: holding both buttons returns 1.
    /// </summary>
    public float turning()
	{
        if (rightTurn.IsDown)
            turnigPos = 1f;
        else if (leftTurn.IsDown)
            turnigPos = -1f;
        else
            turnigPos = 0f;

		return turnigPos;
    }


    public float speedMultiplier = 3.45f;

    public void setEnergy(int energy)
    {
        // MaxValue is a float, so the label shows the share of the bar: 50 of 100 shows 50.
        energyLabel.setText(Mathf.RoundToInt(energy / energyBar.MaxValue * 100));
        energyBar.setBarValue(energy);
    }

    public void setSpeed(int speed, int maxSpeed)
    {
        // The label shows speed scaled by speedMultiplier and truncated: a speed of 100 shows 345.
        // The bar gets the share of maxSpeed: 100 of 200 gives 0.5.
        speedLabel.setText((int)(speed * speedMultiplier));
        speedBar.setBarValue((float)speed / maxSpeed);
    }

    public float turnigSpeed = 3f;
	
	public void setCounting(int i)
    {
        counting.setText(i);

        // Reset before Play restarts the fade from its beginning, even if the previous count is
        // still fading.
        counting.GetComponent<TweenAlpha>().Reset();
        counting.GetComponent<TweenAlpha>().Play(true);
	}
	
	public void setCounting(string i)
    {
        counting.setText(i);

        counting.GetComponent<TweenAlpha>().Reset();
        counting.GetComponent<TweenAlpha>().Play(true);
	}
	
	public void setCounting(string i, float time, Action callback)
    {
		setCounting(i);
		// The callback runs after the delay, not when the text fades.
		StartCoroutine(CallAfterSeconds(time, callback));
	}

    public void ShowPlayerDestroyedEnemy(string msg) {
        playerDestroyedShipLabel.setText(msg);
        playerDestroyedShipLabel.GetComponent<TweenAlpha>().Reset();
        playerDestroyedShipLabel.GetComponent<TweenAlpha>().Play(true);
    }

	public void showFinalLap()
    {
		// Unlike the other counting methods, this one tolerates a missing label or missing
		// TweenAlpha.
		if(counting == null)
        {
		    return;
        }

		counting.setText(LanguageManager.Instance.getValue("finalLap"));
		if(counting.GetComponent<TweenAlpha>() != null)
        {
			counting.GetComponent<TweenAlpha>().Reset();
			counting.GetComponent<TweenAlpha>().Play(true);
		}
	}

    public void EnableTutorials()
    {
        TutorialDescriptionButton.gameObject.SetActive(true);
    }

    public void DisableTutorials()
    {
		TutorialDescriptionButton.gameObject.SetActive(false);
    }

	public void showIcon(string iconName)
    {
		// The coroutine can't start on an inactive object, so the whole effect is skipped when the
		// HUD is inactive.
		if (!gameObject.activeSelf)
        {
		    return;
        }
		
		flash.Reset();
		flash.Play(true);
		
		StartCoroutine(iconing(iconName));
	}
	
	IEnumerator iconing(string iconName)
    {
		icon.spriteName = iconName;
		icon.alpha = 1f;
		
		// MakePixelPerfect resizes the icon to the sprite's native size; the scale is then
		// multiplied so the height returns to its old value and the aspect ratio is kept. Example:
		// old height 50, native 100 by 200, factor 50/200 = 0.25, giving 25 by 50.
		float height = icon.transform.localScale.y;
		icon.MakePixelPerfect();

		icon.transform.localScale *= height / icon.transform.localScale.y;
		
		iconBackground.alpha = 1f;
		// The icon and its background stay at full alpha for one second of scaled time and are
		// then hidden at once.
		yield return new WaitForSeconds(1f);
		icon.alpha = 0f;
		iconBackground.alpha = 0f;
	}
	
	void playReverse(UITweener tween)
    {
		tween.Play(false);
    }

	public void ForcePause() {
		// Simulates a full press, release and click on the pause button through NGUI, so the
		// button's own click behaviour runs; the focus and pause state are then set directly as in
		// the pause handler.
		UICamera.Notify(pauseButton.gameObject, "OnPress", true);
		UICamera.Notify(pauseButton.gameObject, "OnPress", false);
		UICamera.Notify(pauseButton.gameObject, "OnClick", true);
		
		QuickMenu.Popup.Hide();
		
		if (settingWindowLastWidget == null || settingWindowLastWidget == QuickMenu.Popup.YesButton.gameObject || settingWindowLastWidget == QuickMenu.Popup.NoButton.gameObject) {
			UICamera.selectedObject = QuickMenu.MusicSwitch.gameObject;
		} else {
			UICamera.selectedObject = settingWindowLastWidget;
		}
		
		QuickMenu.BlockKeys(true);
		pauseTogle = true;
	}

	public void ForceUnpause() {
		// Simulates a click on the menu's close button, then also deactivates the menu and repeats
		// the close handler's state changes.
		UICamera.Notify(QuickMenu.InterceptorCloseButton.gameObject, "OnPress", true);
		UICamera.Notify(QuickMenu.InterceptorCloseButton.gameObject, "OnPress", false);
		UICamera.Notify(QuickMenu.InterceptorCloseButton.gameObject, "OnClick", true);

        QuickMenu.gameObject.SetActive(false);
        
        settingWindowLastWidget = UICamera.selectedObject;

        UICamera.selectedObject = null;

		QuickMenu.BlockKeys(false);
		pauseTogle = false;
	}

    private IEnumerator CallAfterSeconds(float waitTime, Action callback)
    {
        // WaitForSeconds runs on scaled time, so multiplying by timeScale keeps the real delay
        // near waitTime: at timeScale 0.5 a 2 second request waits 1 scaled second, which is 2
        // real seconds.
        yield return new WaitForSeconds(waitTime * Time.timeScale);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Multiplayer opens the single race window at once, without the WaitAfterFinish delay, and
    /// only if it isn't already open.
    /// </summary>
    public void ShowMultiplayerRaceSummary(Action callback)
    {
        if (!SingleRaceSummary.gameObject.activeSelf)
        {
            // Every summary first makes the race HUD invisible through alpha instead of
            // deactivating it.
            mainPanel.SetAlphaRecursive(0, false);
            SingleRaceSummary.gameObject.SetActive(true);

            TweenHierarchy(SingleRaceSummary.gameObject, true);
			SingleRaceSummary.Show(GameManager.Instance.CurrentModel.RaceRules, callback);
        }
    }

	public void ShowSingleRaceSummary(Action callback)
    {
        StartCoroutine(CallAfterSeconds(GameManager.Instance.CurrentModel.WaitAfterFinish, () => {
		
		    mainPanel.SetAlphaRecursive(0f, false);
            SingleRaceSummary.gameObject.SetActive(true);

			TweenHierarchy(SingleRaceSummary.gameObject, true);
			SingleRaceSummary.Show(GameManager.Instance.CurrentModel.RaceRules, callback);
        }));			
	}
	
	public void ShowVesrusRaceSummary(Action callback)
    {
        StartCoroutine(CallAfterSeconds(GameManager.Instance.CurrentModel.WaitAfterFinish, () => {
		
			mainPanel.SetAlphaRecursive(0f, false);
            VesrusRaceSummary.gameObject.SetActive(true);
			
			TweenHierarchy(VesrusRaceSummary.gameObject, true);
			VesrusRaceSummary.Show(GameManager.Instance.CurrentModel.RaceRules, callback);
        }));
	}

    public void ShowTimeSummary( Action callback )
    {
        StartCoroutine(CallAfterSeconds(GameManager.Instance.CurrentModel.WaitAfterFinish, () => {

            mainPanel.SetAlphaRecursive(0f, false);
            TimeTrialRaceSummary.gameObject.SetActive(true);
			
			TweenHierarchy(TimeTrialRaceSummary.gameObject, true);
			TimeTrialRaceSummary.Show(GameManager.Instance.CurrentModel.RaceRules, callback);
        }));
    }

    public void ShowRespawnPanel()
    {
        TweenHierarchy(QuickRespawnPanel.gameObject, true);
    }

    public void HideRespawnPanel()
    {
        // KEEP_PAUSING is a static flag on ARace; when it is set it is cleared, and time is
        // restored to normal speed if it is below half speed.
        if (ARace.KEEP_PAUSING) {
            ARace.KEEP_PAUSING = false;
            if (Time.timeScale < 0.5) {
                Time.timeScale = 1f;
            }
        }
        TweenHierarchy(QuickRespawnPanel.gameObject, false);
    }
	
	/// <summary>
	/// Plays tweens on specified object if it wasn't active before. Else just plays tween forward or reversed
	/// </summary>
	/// <param name='tweenTarget'>
	/// Tween target.
	/// </param>
	private void TweenHierarchy(GameObject tweenTarget, bool forward, int tweenGroup = 0) {
		// A null target falls back to the HUD's own object.
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;

		UITweener[] tweens = go.GetComponentsInChildren<UITweener>();

		if (tweens.Length == 0) {
			return;
		}

		bool wasActiveBefore = false;
		int i = 0, imax = tweens.Length;
		for (; i < imax; ++i) {
			UITweener tween = tweens[i];
			// Only tweens in the requested group are played; if none match, the target is left as
			// it was, inactive or not.
			if (tween.tweenGroup != tweenGroup) {
				continue;
			}

			// Ensure that the game objects are enabled
			if (!wasActiveBefore && !NGUITools.GetActive(go)) {
				// The target is activated at most once, just before the first matching tween
				// plays.
				wasActiveBefore = true;
				NGUITools.SetActive(go, true);
			}

			tween.Play(forward);
		}
	}

    #endregion

	#region Locked Weapon GUI

    public void LockWeapons( bool lockWeapons )
    {
        foreach (UISprite weaponSprite in WeaponSprites)
        {
            // Gray tints locked weapon icons and white restores them.
            weaponSprite.color = lockWeapons ? Color.gray : Color.white;
        }
    }

    public void ScaleGun()
    {
        ScaleSprite( GunSprite );
    }

    public void ScaleRocket()
    {
        ScaleSprite(RocketsSprite);
    }

    public void ScaleMines()
    {
        ScaleSprite(MinesSprite);
    }

    public void ScaleNitros()
    {
        ScaleSprite( NitrosSprite );
    }

    public void ScaleShields()
    {
        ScaleSprite( ShieldsSprite );
    }

    #region Scaling Weapons Sprites
    private void ScaleFinishedUp( UITweener tween )
    {
        // After the grow finishes, the handler swaps itself for ScaleFinishedDown and toggles the
        // tween so it shrinks back.
        tween.onFinished -= ScaleFinishedUp;
        tween.onFinished += ScaleFinishedDown;

        tween.Toggle();
    }

    private void ScaleFinishedDown( UITweener tween )
    {
        tween.onFinished -= ScaleFinishedDown;
    }

    private void ScaleSprite(UISprite sprite)
    {
        var scale = sprite.transform.localScale;
        // The sprite grows to 1.2 times its current scale in 0.1 seconds; the start is read at
        // call time, so a call during a pulse begins from the enlarged size, for example 1.1
        // becomes 1.32.
        var t = TweenScale.Begin(sprite.gameObject, 0.1f, scale * 1.2f);
        t.style = UITweener.Style.Once;
        t.onFinished += ScaleFinishedUp;
    }

    #endregion

	#region Flashing energy and speed bars
	public void FlashEnergyBar( bool flash )
	{
		if(flash) {
			energyBar.StartFlashing();
		} else {
			energyBar.StopFlashing();
		}
	}
	
	public void FlashSpeedBar( bool flash )
	{
		if(flash) {
			speedBar.StartFlashing();
		} else {
			speedBar.StopFlashing();
		}
	}
	#endregion
	
	#region Controls locking
	
	private HUDButton.OnButtonDownHandler _openShopOnClick;

	/// <summary>
	/// Unlike the other Hide methods, this hides the brake button in every deploy type.
	/// </summary>
	public void HideBreakButton( bool hide )
	{
		brakeButton.gameObject.SetActive( !hide );
	}

	public void HideGunButton( bool hide )
	{
		// WorldPaid builds hide the button. Other builds keep it visible and make a press open the
		// quick shop; repeated hide calls add the handler more than once, and each unhide removes
		// only one copy.
		if(GameManager.Instance.GameDeployType == GameDeployType.WorldPaid)
		{
			gunButton.gameObject.SetActive( !hide );
		}else{
			if(hide)
			{
				gunButton.OnButtonDown += _openShopOnClick;
			}else{
				gunButton.OnButtonDown -= _openShopOnClick;
			}
		}
	}
	
	public void HideRocketButton( bool hide )
	{
		if(GameManager.Instance.GameDeployType == GameDeployType.WorldPaid)
		{
			rocketsButton.gameObject.SetActive( !hide );
		}else{
            if (hide)
            {
				rocketsButton.OnButtonDown += _openShopOnClick;
            }else{
				rocketsButton.OnButtonDown -= _openShopOnClick;
			}
		}
	}
	
	public void HideNitroButton( bool hide )
	{
		if(GameManager.Instance.GameDeployType == GameDeployType.WorldPaid)
		{
			nitroButton.gameObject.SetActive( !hide );
		}else{
            if (hide)
            {
				nitroButton.OnButtonDown += _openShopOnClick;
            }else{
				nitroButton.OnButtonDown -= _openShopOnClick;
            }
		}
	}
	
	public void HideShieldButton( bool hide )
	{
		if(GameManager.Instance.GameDeployType == GameDeployType.WorldPaid)
		{
			shieldButton.gameObject.SetActive( !hide );
		}else{
            if (hide)
            {
				shieldButton.OnButtonDown += _openShopOnClick;
            }
            else
            {
				shieldButton.OnButtonDown -= _openShopOnClick;
            }
		}
	}

    public void HideMinesButton( bool hide )
    {
		if(GameManager.Instance.GameDeployType == GameDeployType.WorldPaid)
		{
			minesButton.gameObject.SetActive( !hide );
		}else{
            if (hide)
            {
				minesButton.OnButtonDown += _openShopOnClick;
            }
            else
            {
				minesButton.OnButtonDown -= _openShopOnClick;
            }
		}

    }

	public void ShowMinePlaced()
	{
		
		// Returns while the marker is already showing, so overlapping mine placements don't
		// restart its animation.
		if (MinePlacedHierarchyRoot.activeSelf)
			return;
		
		MinePlacedHierarchyRoot.SetActive(true);
        var scale = MinePlacedHierarchyRoot.transform.localScale;

		// Grows the marker to 1.2 times in 0.1 seconds; the first handler plays it back and swaps
		// in a second handler that deactivates the marker when the shrink ends.
		var t = TweenScale.Begin(MinePlacedHierarchyRoot, 0.1f, scale * 1.2f);

		UITweener.OnFinished TweenFinished = null;
		
		TweenFinished = (tween) => {
			tween.onFinished -= TweenFinished;
			tween.Play(false);

			UITweener.OnFinished AllFinished = null;
			AllFinished = (finishedTween) => {
				finishedTween.onFinished -= AllFinished;
				
				MinePlacedHierarchyRoot.SetActive(false);
			};

			tween.onFinished += AllFinished;
		};
		t.onFinished += TweenFinished;
	}

	/// <summary>
	/// Moves both turn buttons to the left anchor at x 75 and 230, and all other button groups to
	/// the right anchor at x -90 and -180; only x changes, y and z stay.
	/// </summary>
	public void ButtonsOnLeft() {
		leftTurn.transform.parent = LeftButtonsAnchor.transform;
		var pos = leftTurn.transform.localPosition;
		pos.x = 75;
		leftTurn.transform.localPosition = pos;

		rightTurn.transform.parent = LeftButtonsAnchor.transform;
		pos = rightTurn.transform.localPosition;
		pos.x = 230f;
		rightTurn.transform.localPosition = pos;

		foreach(var buttonHierarchy in RightButtons) {
			buttonHierarchy.transform.parent = RightButtonsAnchor.transform;
			pos = buttonHierarchy.transform.transform.localPosition;
			pos.x = -90;
			buttonHierarchy.transform.transform.localPosition = pos;
		}
		foreach(var buttonHierarchy in LeftButtons) {
			buttonHierarchy.transform.parent = RightButtonsAnchor.transform;
			pos = buttonHierarchy.transform.transform.localPosition;
			pos.x = -180;
			buttonHierarchy.transform.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Mirror of ButtonsOnLeft: turn buttons on the right anchor at x -230 and -75, the other
	/// groups on the left anchor at x 180 and 90.
	/// </summary>
	public void ButtonsOnRight() {
		leftTurn.transform.parent = RightButtonsAnchor.transform;
        var pos = leftTurn.transform.localPosition;
        pos.x = -230;
		leftTurn.transform.localPosition = pos;
		
		rightTurn.transform.parent = RightButtonsAnchor.transform;
		pos = rightTurn.transform.localPosition;
		pos.x = -75;
		rightTurn.transform.localPosition = pos;

        foreach(var buttonHierarchy in RightButtons)
        {
            buttonHierarchy.transform.parent = LeftButtonsAnchor.transform;
			pos = buttonHierarchy.transform.transform.localPosition;
            pos.x = 180;
			buttonHierarchy.transform.transform.localPosition = pos;
		}
        foreach(var buttonHierarchy in LeftButtons)
        {
            buttonHierarchy.transform.parent = LeftButtonsAnchor.transform;
			pos = buttonHierarchy.transform.transform.localPosition;
            pos.x = 90;
			buttonHierarchy.transform.transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// Splits the turn buttons between both anchors at x 210 and -210, and keeps each button group
	/// on its own side at x -90 or 90.
	/// </summary>
	public void ButtonsOnCenter() {
		leftTurn.transform.parent = LeftButtonsAnchor.transform;
		var pos = leftTurn.transform.localPosition;
		pos.x = 210;
		leftTurn.transform.localPosition = pos;

		rightTurn.transform.parent = RightButtonsAnchor.transform;
		pos = rightTurn.transform.localPosition;
		pos.x = -210f;
		rightTurn.transform.localPosition = pos;
		
		foreach(var buttonHierarchy in RightButtons) {
			buttonHierarchy.transform.parent = RightButtonsAnchor.transform;
			pos = buttonHierarchy.transform.transform.localPosition;
			pos.x = -90;
			buttonHierarchy.transform.transform.localPosition = pos;
		}
		foreach(var buttonHierarchy in LeftButtons) {
			buttonHierarchy.transform.parent = LeftButtonsAnchor.transform;
			pos = buttonHierarchy.transform.transform.localPosition;
			pos.x = 90;
			buttonHierarchy.transform.transform.localPosition = pos;
		}
	}


	/// <summary>
	/// Turns off both left sticks, then enables only the right stick that fits the device type,
	/// tablet or phone, and makes it the current joystick.
	/// </summary>
	public void EnableRightFloatingJoystick() {
		FloatingJoyLeft.gameObject.SetActive(false);
		TabletFloatingJoyLeft.gameObject.SetActive(false);
		
		if(GameManager.Instance.DeviceIsATabled) {
			TabletFloatingJoyRight.gameObject.SetActive(true);
			FloatingJoyRight.gameObject.SetActive(false);
			_currentJoystick = TabletFloatingJoyRight;
		} else {
			FloatingJoyRight.gameObject.SetActive(true);
			TabletFloatingJoyRight.gameObject.SetActive(false);
			_currentJoystick = FloatingJoyRight;
		}
	}
	
	public void EnableLeftFloatingJoystick() {
		FloatingJoyRight.gameObject.SetActive(false);
		TabletFloatingJoyRight.gameObject.SetActive(false);
		
		if(GameManager.Instance.DeviceIsATabled) {
			TabletFloatingJoyLeft.gameObject.SetActive(true);
			FloatingJoyLeft.gameObject.SetActive(false);
			_currentJoystick = TabletFloatingJoyLeft;
		} else {
			FloatingJoyLeft.gameObject.SetActive(true);
            TabletFloatingJoyLeft.gameObject.SetActive(false);
            _currentJoystick = FloatingJoyLeft;
		}
	}
	
	public void DisableFloatingJoysticks() {
		FloatingJoyRight.gameObject.SetActive(false);
		FloatingJoyLeft.gameObject.SetActive(false);
		
		TabletFloatingJoyRight.gameObject.SetActive(false);
		TabletFloatingJoyLeft.gameObject.SetActive(false);
	}

	#endregion

	#region Time to beat

	public void ShowTargetTimeToBeat(string targetLevel, float time) {
		// The localized name of the target level is wrapped in an NGUI colour tag that [-] closes,
		// followed by the formatted time.
		TargetTimeLabel.setText(string.Format("[BF9A3D]{0}:[-] {1}", LanguageManager.Instance.getValue(targetLevel), RuntimeUtils.FormatTime(time)));
		TargetTimeLabel.gameObject.SetActive(true);

		var scale = TargetTimeLabel.transform.localScale;
		// The label pulses to 1.2 times and back but stays visible afterwards.
		var t = TweenScale.Begin(TargetTimeLabel.gameObject, 0.1f, scale * 1.2f);

		UITweener.OnFinished TweenFinished = null;
		
		TweenFinished = (tween) => {
			tween.onFinished -= TweenFinished;
			tween.Play(false);
		};
		t.onFinished += TweenFinished;
	}

    public void ShowBestTime() {
        StartCoroutine(FlashTimeLabel(LanguageManager.Instance.getValue("bestTime")));
    }

    public void ShowTimeToBestPlayer(float time) {
        StartCoroutine(FlashTimeLabel(string.Format("+{0}", RuntimeUtils.FormatTime(time))));
    }

    /// <summary>
    /// Fades the label in over 0.1 seconds, keeps it for 2.1 seconds, fades it out and then
    /// deactivates it.
    /// </summary>
    private IEnumerator FlashTimeLabel(string text) {
        TargetTimeLabel.gameObject.SetActive(true);

        TargetTimeLabel.setText(text);

        TargetTimeLabel.Label.alpha = 0;
        TweenAlpha.Begin(TargetTimeLabel.Label.gameObject, 0.1f, 1);
        
        yield return new WaitForSeconds(2.1f);

        var tweener = TweenAlpha.Begin(TargetTimeLabel.Label.gameObject, 0.1f, 0);

        // Assigning rather than adding replaces any onFinished handlers already on that tweener.
        tweener.onFinished = (tween) => {
            TargetTimeLabel.gameObject.SetActive(false);
        };
    }

	#endregion

	private void OnApplicationFocus(bool focus) {
		// Losing focus pauses only a single-player race that is running, not already paused and
		// not yet completed.
		if (!focus && !GameManager.Instance.CurrentModel.RaceRules.IsPaused 
            && !GameManager.Instance.multiplayer.IsActive 
            && !GameManager.Instance.CurrentModel.RaceRules.Player.Stats.IsRaceCompleted) {
			Debug.Log("Game enter pause state!");
			
			// A destroyed player goes through ForcePause, which also sets menu focus and key
			// blocking; otherwise a simulated click on the pause button is enough.
			if (!GameManager.Instance.CurrentModel.RaceRules.Player.ShipEnergy.respawns.IsDestroyed) {
				UICamera.Notify(pauseButton.gameObject, "OnPress", true);
				UICamera.Notify(pauseButton.gameObject, "OnPress", false);
				UICamera.Notify(pauseButton.gameObject, "OnClick", true);
			} else {
				ForcePause();
			}
		}

		OnApplicationFocusChanged(focus);
	}

	#endregion

	#region Weapons splashes
	
	//Called by player.shipEnergy.wasHitBy...
	public void HitByGun() {
		// A hit that arrives while a splash of either kind is still at full visibility is ignored
		// and doesn't extend it.
		if (_showingRocketSplash)
			return;
		
		//Gun has low priority
		if (!_showingGunSplash) {
			_timeSplashEnd = Time.timeSinceLevelLoad + GunSplashShowTime;
			_showingGunSplash = true;
			
			//Choose next splash
			_CurrentSplashIndex++;
			if (_CurrentSplashIndex >= gunSplashes.Length) 
				_CurrentSplashIndex = 0;
			
			//Disable last splash
			if (CurrentSplash != null) {
				CurrentSplash.SetActive(false);
			}
			
			//Show current one
			StopCoroutine("ShowSplash");
			CurrentSplash = gunSplashes[_CurrentSplashIndex];
			CurrentSplash.SetActive(true);
			StartCoroutine("ShowSplash", GunSplashFadeOutTime);
		}
	}

	public void HitByRocket() {
		// Mirrors HitByGun, with its own index and times; a visible gun splash blocks rocket
		// splashes as well.
		if (_showingGunSplash) {
			return;
		}
		if (!_showingRocketSplash) {
			_timeSplashEnd = Time.timeSinceLevelLoad + RocketSplashShowTime;
			_showingRocketSplash = true;
			
			//Choose next splash
			_CurrentRocketSplashIndex++;
			if (_CurrentRocketSplashIndex >= rocketSplashes.Length) 
				_CurrentRocketSplashIndex = 0;
			
			//Disable last splash
			if (CurrentSplash != null)  {
				CurrentSplash.SetActive(false);
			}
			
			//Show current one
			StopCoroutine("ShowSplash");
			CurrentSplash = rocketSplashes[_CurrentRocketSplashIndex];
			CurrentSplash.SetActive(true);
			StartCoroutine("ShowSplash", RocketSplashFadeOutTime);
		}
	}
	
	private IEnumerator ShowSplash(float FadeTime) {
		// The query is lazy, so each loop over mats fetches the renderers again. It edits
		// sharedMaterial, which changes the material for every renderer that shares it.
		var mats = CurrentSplash.GetComponentsInChildren<Renderer>().Select(r => r.sharedMaterial);
		
		foreach(Material mat in mats) {
			mat.SetFloat("_Visibility", 1f);
		}
		
		// Waits in one step until _timeSplashEnd, repeating if the wait ends early.
		while(_timeSplashEnd > Time.timeSinceLevelLoad) {
			yield return new WaitForSeconds(_timeSplashEnd - Time.timeSinceLevelLoad);
		}
		
		// Clearing both flags before the fade lets a new hit replace this splash during its fade;
		// that hit stops this coroutine and deactivates the splash.
		_showingGunSplash = false;
		_showingRocketSplash = false;
		//Fade out splashes

		float TimeFadeStarted = Time.timeSinceLevelLoad;
		float TimeFadeShouldEnd = TimeFadeStarted + FadeTime;
		
		while(TimeFadeShouldEnd > Time.timeSinceLevelLoad) {
			foreach(Material mat in mats) {
				// Visibility falls linearly from 1 to 0: with FadeTime 0.5, a quarter second into
				// the fade gives 0.5. A FadeTime of 0 skips the loop.
				mat.SetFloat("_Visibility", 1f - ((Time.timeSinceLevelLoad - TimeFadeStarted) / FadeTime));		
			}
			
			yield return null;
		}
		
		// The last visibility set can be slightly above zero; deactivating the splash hides it
		// anyway.
		CurrentSplash.SetActive(false);
	}

	#endregion
}
