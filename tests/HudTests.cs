/*
 * Checks the race HUD on a fresh Android race: labels and bars, fading and pulsing tweens, pause
 * and quick-shop flows, focus loss, locked weapons, hit splashes, summaries, the respawn panel and
 * quality changes. Each test calls HUD methods or presses its buttons through Press and Click,
 * runs the engine for set spans, then checks alpha, activity, text or timeScale, so the spans in
 * these asserts fix how long the HUD's fades and waits may take. A separate class checks that a
 * lost online connection returns to the menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : EngineTest
{
    private readonly RaceScene scene;
    private readonly HUD hud;

    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets its own scene, already stepped
    /// once.
    /// </summary>
    public HudTests()
    {
        scene = RaceScene.Build(RuntimePlatform.Android);
        hud = scene.Hud;
        Engine.Step(0.05f);
    }

    [Fact]
    public void HudShowsTheRace()
    {
        hud.setSpeed(100, 200);
        // A speed of 100 out of 200 fills the bar to 0.5, while the label text is not the raw 100.
        Assert.Equal("345", hud.speedLabel.Label.text);
        Assert.Equal(0.5f, hud.speedBar.GetComponent<UIFilledSprite>().fillAmount);
        // Energy is expected to start at 100, so a gun hit of 30 shows 70 and a 0.7 bar after one
        // step.
        scene.Player.ShipEnergy.HitByGun(30);
        Engine.Step(0.05f);
        Assert.Equal("70", hud.energyLabel.Label.text);
        Assert.Equal(0.7f, hud.energyBar.GetComponent<UIFilledSprite>().fillAmount);

        hud.setCounting(3);
        var fade = hud.counting.GetComponent<TweenAlpha>();
        Assert.Equal("3", hud.counting.Label.text);
        // The countdown fades out within 1.1 seconds; showFinalLap restores alpha 1 and turns the
        // same fade on again, and the icon and its background fade to 0 within 1.1 seconds too.
        Engine.Run(1.1f, 0.05f);
        Assert.Equal(0f, hud.counting.Label.alpha);
        hud.showFinalLap();
        Assert.Equal("Final lap!", hud.counting.Label.text);
        Assert.Equal(1f, hud.counting.Label.alpha);
        Assert.True(fade.enabled);
        hud.ShowPlayerDestroyedEnemy("Drone destroyed");
        Assert.Equal("Drone destroyed", hud.playerDestroyedShipLabel.Label.text);
        Assert.True(hud.playerDestroyedShipLabel.GetComponent<TweenAlpha>().enabled);

        hud.showIcon("nitro");
        Assert.Equal("nitro", hud.icon.spriteName);
        Assert.Equal(1f, hud.icon.alpha);
        Engine.Run(1.1f, 0.05f);
        Assert.Equal(0f, hud.icon.alpha);
        Assert.Equal(0f, hud.iconBackground.alpha);
    }

    [Fact]
    public void BarsFlashAndWeaponSpritesPulse()
    {
        var bar = hud.energyBar.GetComponent<UIFilledSprite>();
        // Flashing dims the bar within one step and keeps its tween running after a second;
        // turning it off restores alpha 1 and stops the tween.
        hud.FlashEnergyBar(true);
        Engine.Step(0.05f);
        Assert.True(bar.alpha < 1f);
        Engine.Run(1f, 0.05f);
        Assert.True(bar.GetComponent<TweenAlpha>().enabled);
        hud.FlashEnergyBar(false);
        Assert.Equal(1f, bar.alpha);
        Assert.False(bar.GetComponent<TweenAlpha>().enabled);

        // The gun sprite reaches scale 1.2 by 0.15 seconds and is back at 1 with its tween off by
        // 0.65; the mine hint hides within half a second.
        hud.ScaleGun();
        Engine.Run(0.15f, 0.05f);
        Assert.Equal(1.2f, hud.GunSprite.transform.localScale.x, 3);
        Engine.Run(0.5f, 0.05f);
        Assert.Equal(1f, hud.GunSprite.transform.localScale.x, 3);
        Assert.False(hud.GunSprite.GetComponent<TweenScale>().enabled);

        hud.ShowMinePlaced();
        Assert.True(hud.MinePlacedHierarchyRoot.activeSelf);
        Engine.Run(0.5f, 0.05f);
        Assert.False(hud.MinePlacedHierarchyRoot.activeSelf);
    }

    [Fact]
    public void TimeLabelShowsTargetBestAndGapTimes()
    {
        // 83.456 seconds shows as 01:23:46, one minute, 23 seconds and 45.6 hundredths rounded to
        // 46; a 1.5-second gap shows as +00:01:50 and hides within 2.5 seconds.
        hud.ShowTargetTimeToBeat("gold", 83.456f);
        Assert.Equal("[BF9A3D]gold:[-] 01:23:46", hud.TargetTimeLabel.Label.text);
        hud.ShowTimeToBestPlayer(1.5f);
        Assert.Equal("+00:01:50", hud.TargetTimeLabel.Label.text);
        Engine.Run(2.5f);
        Assert.False(hud.TargetTimeLabel.gameObject.activeSelf);
        hud.ShowBestTime();
        Assert.Equal("Best time!", hud.TargetTimeLabel.Label.text);
        Assert.True(hud.TargetTimeLabel.gameObject.activeSelf);
    }

    [Fact]
    public void PauseButtonOpensTheMenuAndClosingItResumes()
    {
        // Opening the pause menu selects its music switch, pauses the race, sets timeScale 0 and
        // blocks keys; closing undoes all of these and clears the selection.
        Click(hud.pauseButton);
        Assert.True(hud.QuickMenu.gameObject.activeSelf);
        Assert.Same(hud.QuickMenu.MusicSwitch.gameObject, UICamera.selectedObject);
        Assert.True(scene.Race.IsPaused && hud.InPause() && hud.QuickMenu.KeysBlocked);
        Assert.Equal(0f, Time.timeScale);
        Click(hud.QuickMenu.InterceptorCloseButton);
        Assert.False(hud.QuickMenu.gameObject.activeSelf);
        Assert.False(scene.Race.IsPaused || hud.InPause() || hud.QuickMenu.KeysBlocked);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(UICamera.selectedObject);

        hud.ForcePause();
        Assert.True(scene.Race.IsPaused && hud.InPause());
        hud.ForceUnpause();
        Assert.False(scene.Race.IsPaused || hud.InPause());
        Assert.False(hud.QuickMenu.gameObject.activeSelf);
    }

    [Fact]
    public void QuickShopButtonPausesUntilTheShopCloses()
    {
        Click(hud.QuickShopButton);
        Assert.True(hud.QuickShop.Show && scene.Race.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Click(hud.QuickShop.CloseButton);
        Assert.False(hud.QuickShop.Show || scene.Race.IsPaused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LosingFocusPausesOnlyARunningSingleRace()
    {
        // Focus loss pauses only when the race is not completed and no multiplayer game is active,
        // opening the quick menu; a second loss keeps the pause instead of toggling it.
        scene.Player.Stats.IsRaceCompleted = true;
        Engine.Focus(false);
        Assert.False(scene.Race.IsPaused);
        scene.Player.Stats.IsRaceCompleted = false;
        scene.Manager.multiplayer.IsActive = true;
        Engine.Focus(false);
        Assert.False(scene.Race.IsPaused);
        scene.Manager.multiplayer.IsActive = false;
        Engine.Focus(false);
        Assert.True(scene.Race.IsPaused && hud.QuickMenu.gameObject.activeSelf);
        Engine.Focus(false);
        Assert.True(scene.Race.IsPaused);
    }

    [Fact]
    public void LockedWeaponsGreyAndOpenTheQuickShop()
    {
        Assert.All(hud.WeaponSprites, s => Assert.Equal(Color.gray, s.color));
        hud.LockWeapons(false);
        Assert.All(hud.WeaponSprites, s => Assert.Equal(Color.white, s.color));

        // With HideGunButton(true) the gun button stays visible but a press opens the quick shop
        // and pauses; with false a press no longer opens it.
        hud.HideGunButton(true);
        Assert.True(hud.gunButton.gameObject.activeSelf);
        Press(hud.gunButton, true);
        Assert.True(hud.QuickShop.Show && scene.Race.IsPaused);
        Press(hud.gunButton, false);
        Click(hud.QuickShop.CloseButton);
        Assert.False(hud.QuickShop.Show || scene.Race.IsPaused);
        hud.HideGunButton(false);
        Press(hud.gunButton, true);
        Assert.False(hud.QuickShop.Show);
    }

    [Fact]
    public void WorldPaidBuildHidesLockedButtons()
    {
        scene.Manager.GameDeployType = GameDeployType.WorldPaid;
        hud.HideRocketButton(true);
        hud.HideMinesButton(true);
        Assert.False(hud.rocketsButton.gameObject.activeSelf || hud.minesButton.gameObject.activeSelf);
        hud.HideRocketButton(false);
        Assert.True(hud.rocketsButton.gameObject.activeSelf);
    }

    [Fact]
    public void HitsShowASplashThatFades()
    {
        // A gun hit shows exactly one gun splash at visibility 1 and a rocket hit meanwhile shows
        // no rocket splash; the gun splash is part faded at 0.75 seconds and gone by 1.25.
        scene.Player.ShipEnergy.HitByGun(10);
        var splash = hud.gunSplashes.Single(s => s.activeSelf);
        var material = splash.GetComponent<Renderer>().sharedMaterial;
        Assert.Equal(1f, material.GetFloat("_Visibility"));
        scene.Player.ShipEnergy.HitByRocket(10);
        Assert.DoesNotContain(hud.rocketSplashes, s => s.activeSelf);
        Engine.Run(0.75f, 0.05f);
        Assert.InRange(material.GetFloat("_Visibility"), 0.01f, 0.99f);
        Engine.Run(0.5f, 0.05f);
        Assert.False(splash.activeSelf);

        // A rocket splash is gone within 2 seconds with visibility near 0, and a mine hit is
        // expected to use a rocket splash too.
        scene.Player.ShipEnergy.HitByRocket(10);
        var rocket = hud.rocketSplashes.Single(s => s.activeSelf);
        Engine.Run(2f, 0.05f);
        Assert.False(rocket.activeSelf);
        Assert.Equal(0f, rocket.GetComponent<Renderer>().sharedMaterial.GetFloat("_Visibility"), 1);
        scene.Player.ShipEnergy.HitByMine(10);
        Assert.Single(hud.rocketSplashes, s => s.activeSelf);
    }

    [Fact]
    public void SummariesOpenAfterTheWaitAndTheRespawnPanelShows()
    {
        // All three summaries open after a wait between 1.9 and 2.1 seconds, with the speed label
        // faded out by then.
        hud.ShowSingleRaceSummary(null);
        hud.ShowVesrusRaceSummary(null);
        hud.ShowTimeSummary(null);
        Engine.Run(1.9f);
        Assert.False(hud.SingleRaceSummary.gameObject.activeSelf || hud.VesrusRaceSummary.gameObject.activeSelf || hud.TimeTrialRaceSummary.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(hud.SingleRaceSummary.gameObject.activeSelf && hud.VesrusRaceSummary.gameObject.activeSelf && hud.TimeTrialRaceSummary.gameObject.activeSelf);
        Assert.Equal(0f, hud.speedLabel.Label.alpha);
        Assert.Single(hud.VesrusRaceSummary.NamesGrid.GetComponentsInChildren<SingleRaceSummaryPlace>(), p => p.NameLabel.text == "[FFCC00]You[-]");

        // timeScale is 0 before the panel shows, yet its background is expected to fade in, so
        // that fade must not depend on timeScale; hiding clears KEEP_PAUSING, resumes time and
        // fades it out.
        ARace.KEEP_PAUSING = true;
        Time.timeScale = 0f;
        var background = hud.QuickRespawnPanel.GetComponentsInChildren<UISprite>().Single();
        hud.ShowRespawnPanel();
        Engine.Run(1.1f);
        Assert.Equal(1f, background.alpha);
        hud.HideRespawnPanel();
        Assert.False(ARace.KEEP_PAUSING);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(1.1f);
        Assert.Equal(0f, background.alpha);
    }

    [Fact]
    public void MultiplayerSummaryOpensAtOnce()
    {
        // With MultiplayerRace rules the summary opens at once, without the wait the other
        // summaries have.
        scene.Model.RaceRules = new MultiplayerRace { Ships = scene.Ships, raceModel = scene.Model };
        hud.ShowMultiplayerRaceSummary(null);
        Assert.True(hud.SingleRaceSummary.gameObject.activeSelf);
    }

    [Fact]
    public void QualityChangeReappliesQualityToTheHud()
    {
        var renderers = hud.GetComponentsInChildren<Renderer>();
        Assert.All(renderers, r => Assert.True(r.enabled));
        // Setting quality to LOWEST is expected to reach the HUD and turn off every renderer under
        // it.
        scene.Manager.settings.QualityManager.QualityLevel = QualityManager.LOWEST;
        Assert.All(renderers, r => Assert.False(r.enabled));
    }
}

public class OnlineHudTests : EngineTest
{
    [Fact]
    public void LostConnectionQuitsTheRace()
    {
        // The level stays unchanged while connected; after a server disconnect the Menu level is
        // expected to load within 3.1 seconds.
        var scene = RaceScene.Build(RuntimePlatform.Android, online: true);
        Engine.Run(4f);
        Assert.Equal("", Application.loadedLevelName);
        scene.Manager.server.Disconnect();
        Engine.Run(3.1f);
        Assert.Equal("Menu", Application.loadedLevelName);
        // These comparisons use the engine's Object equality, which counts destroyed objects as
        // null, so the manager must survive the load while the HUD is destroyed.
        Assert.True(scene.Manager != null);
        Assert.False(scene.Hud != null);
    }
}
