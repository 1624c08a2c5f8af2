/*
 * Checks how each control scheme turns input into ship commands: tests set axes, buttons, keys,
 * pad names and screen size through Engine, step or run the engine, then read turning,
 * accelerating, braking and the weapon and respawn flags from IControl. A scheme comes either from
 * RaceScene.Build, which picks one from the platform and the saved CurrentControl preference, or
 * is built directly with init and then setHud against a scene's HUD. Other tests cover how setHud
 * lays out the HUD, how sensitivity is saved and announced, and how an iOS pad joins and leaves
 * the scheme list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlTests : EngineTest
{
    [Fact]
    public void KeyboardTurnsKeysAndAxesIntoShipInput()
    {
        var scene = RaceScene.Build(RuntimePlatform.WindowsPlayer);
        Engine.Step(0.1f);
        var control = scene.Player.Control;
        Assert.IsType<KeyboardControl>(control);
        Engine.SetAxis("Horizontal", 1f);
        Engine.SetAxis("Vertical", 1f);
        // Full right on Horizontal is expected to give 0.65 rather than 1, the same value a held
        // touch turn button gives below; Vertical at +1 means accelerating and at -1 braking.
        Assert.Equal(0.65f, control.turning(), 3);
        Assert.True(control.accelerating());
        Assert.False(control.braking());
        Engine.SetAxis("Vertical", -1f);
        Assert.True(control.braking());
        Assert.False(control.usingGun() || control.usingRockets() || control.usingMine() || control.usingNitro() || control.shield());
        foreach (var button in new[] { "Fire1", "Fire2", "Fire3", "Nitro", "Shield" })
            Engine.SetButton(button, true);
        Assert.True(control.usingGun() && control.usingRockets() && control.usingMine() && control.usingNitro() && control.shield());
        // quickRespawn is expected to follow Return only for the step in which it went down, so it
        // reads false after the next Engine.Step although the key was never released.
        Engine.SetKey(KeyCode.Return, true);
        Assert.True(control.quickRespawn());
        Engine.Step(0.1f);
        Assert.False(control.quickRespawn());
    }

    [Fact]
    public void PadSchemesMapTheirSticksAndButtons()
    {
        var hud = RaceScene.Build(RuntimePlatform.WindowsPlayer).Hud;
        IControl pc = new PadControllerControl(), mac = new PadControllerControlMac(), moga = new MogaAndroidControl(), ios = new MobaIOsControllerControl();
        foreach (var pad in new[] { pc, mac, moga, ios })
        {
            pad.init();
            pad.setHud(hud);
        }
        Engine.SetAxis("Horizontal", 1f);
        Engine.SetAxis("D-Pad Horizontal", 1f);
        Engine.SetKey(KeyCode.JoystickButton11, true);
        // With Horizontal and D-Pad Horizontal both at 1, the PC and Moga schemes are expected to
        // turn at 1.5 and the Mac and iOS ones at 0.75, and JoystickButton11 fires the iOS gun.
        Assert.Equal(1.5f, pc.turning(), 3);
        Assert.Equal(0.75f, mac.turning(), 3);
        Assert.Equal(1.5f, moga.turning(), 3);
        Assert.Equal(0.75f, ios.turning(), 3);
        Assert.True(ios.usingGun());
        // Right Vertical at +1 is accelerate for the PC scheme but brake for Moga, and is neither
        // brake for PC nor accelerate for Mac.
        Engine.SetAxis("Right Vertical", 1f);
        Assert.True(pc.accelerating() && moga.braking());
        Assert.False(pc.braking() || mac.accelerating());
        // Mac and iOS brake on the separate Right Vertical Moga axis at -1.
        Engine.SetAxis("Right Vertical Moga", -1f);
        Assert.True(mac.braking() && ios.braking());
        // JoystickButton16 is expected to act as both quick respawn and gun on Mac, but not as
        // quick respawn on PC.
        Engine.SetKey(KeyCode.JoystickButton16, true);
        Assert.True(mac.quickRespawn() && mac.usingGun());
        Assert.False(pc.quickRespawn());
    }

    [Fact]
    public void TouchSchemesFollowTheHudButtonsOrTheStick()
    {
        var scene = RaceScene.Build(RuntimePlatform.Android);
        Engine.Step(0.1f);
        var buttons = scene.Player.Control;
        Assert.IsType<ButtonLeftControl>(buttons);
        // Android defaults to ButtonLeftControl; accelerating reads true with no button for it
        // held, and brake can be held together with a turn.
        Press(scene.Hud.leftTurn, true);
        Press(scene.Hud.brakeButton, true);
        Assert.Equal(-0.65f, buttons.turning(), 3);
        Assert.True(buttons.accelerating() && buttons.braking());
        Press(scene.Hud.leftTurn, false);
        Assert.Equal(0f, buttons.turning());

        var stick = new FloatingJoyLeftControl();
        stick.init();
        stick.setHud(scene.Hud);
        Press(scene.Hud.CurrentJoystick, true);
        // A drag of 30 is expected to give half the full turn, 0.65 / 2 = 0.325, a drag of 100 the
        // full 0.65, and releasing the stick returns turning to 0.
        UICamera.Notify(scene.Hud.CurrentJoystick.gameObject, "OnDrag", new Vector2(30f, 0f));
        Assert.Equal(0.325f, stick.turning(), 3);
        UICamera.Notify(scene.Hud.CurrentJoystick.gameObject, "OnDrag", new Vector2(100f, 0f));
        Assert.Equal(0.65f, stick.turning(), 3);
        Press(scene.Hud.CurrentJoystick, false);
        Assert.Equal(0f, stick.turning());
    }

    [Fact]
    public void SensitivityIsRestoredSavedUnderTheSchemeKeyAndToldToEveryListener()
    {
        // The value is saved under the scheme's class name before init, so init is expected to
        // read it back into Sensitivity.
        PreferencesWrapper.savePropery("ButtonRightControl", 0.9f);
        var control = new ButtonRightControl();
        control.init();
        Assert.Equal(0.9f, control.Sensitivity);
        float first = 0f, second = 0f;
        // Assigning OnSensitivityEvent twice must keep both handlers, since first and second are
        // both expected to receive 0.4.
        control.OnSensitivityEvent = s => first = s;
        control.OnSensitivityEvent = s => second = s;
        control.Sensitivity = 0.4f;
        Assert.Equal(0.4f, PreferencesWrapper.loadFloatPropery("ButtonRightControl", 0f));
        // Another scheme's key is left unsaved, so loading it gives back the default passed in.
        Assert.Equal(0.65f, PreferencesWrapper.loadFloatPropery("ButtonLeftControl", 0.65f));
        Assert.Equal(0.4f, first);
        Assert.Equal(0.4f, second);
    }

    [Fact]
    public void SetHudLaysTheHudOutForTheScheme()
    {
        var hud = RaceScene.Build(RuntimePlatform.Android).Hud;
        // The left scheme puts rightTurn under LeftButtonsAnchor at x 230 and weapons under
        // RightButtonsAnchor; the right scheme puts leftTurn under RightButtonsAnchor at -230 and
        // brake at 90.
        new ButtonLeftControl().setHud(hud);
        Assert.Same(hud.LeftButtonsAnchor.transform, hud.rightTurn.transform.parent);
        Assert.Equal(230f, hud.rightTurn.transform.localPosition.x);
        Assert.Same(hud.RightButtonsAnchor.transform, hud.gunButton.transform.parent);
        new ButtonRightControl().setHud(hud);
        Assert.Same(hud.RightButtonsAnchor.transform, hud.leftTurn.transform.parent);
        Assert.Equal(-230f, hud.leftTurn.transform.localPosition.x);
        Assert.Equal(90f, hud.brakeButton.transform.localPosition.x);
        // A keyboard scheme hides leftTurn and sets its x to 210; a right floating stick becomes
        // CurrentJoystick and only it is shown.
        new KeyboardControl().setHud(hud);
        Assert.False(hud.leftTurn.gameObject.activeSelf);
        Assert.Equal(210f, hud.leftTurn.transform.localPosition.x);
        new FloatingJoyRightControl().setHud(hud);
        Assert.Same(hud.FloatingJoyRight, hud.CurrentJoystick);
        Assert.True(hud.FloatingJoyRight.gameObject.activeSelf);
        Assert.False(hud.FloatingJoyLeft.gameObject.activeSelf);

        // At 2048 by 1536 and 264 dpi the left stick is expected to come from
        // TabletFloatingJoyLeft while the phone one stays hidden.
        Engine.SetScreen(2048, 1536, 264f);
        new FloatingJoyLeftControl().setHud(hud);
        Assert.Same(hud.TabletFloatingJoyLeft, hud.CurrentJoystick);
        Assert.False(hud.FloatingJoyLeft.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerGetsTheChosenSchemeAndEachComputerShipItsOwnAi()
    {
        // CurrentControl 3 is expected to select FloatingJoyRightControl on Android, which also
        // makes FloatingJoyRight the HUD's current stick.
        PreferencesWrapper.savePropery("CurrentControl", 3);
        var scene = RaceScene.Build(RuntimePlatform.Android);
        Engine.Step(0.1f);
        Assert.IsType<FloatingJoyRightControl>(scene.Player.Control);
        Assert.Same(scene.Hud.FloatingJoyRight, scene.Hud.CurrentJoystick);
        // Every ship after the first, the player's, gets its own AiControl instance; the first one
        // accelerates with no brake, nitro, gun or respawn, and its ship has speed after one step.
        var ai = scene.Ships.Skip(1).Select(s => s.Control).ToList();
        Assert.All(ai, c => Assert.IsType<AiControl>(c));
        Assert.NotSame(ai[0], ai[1]);
        Assert.True(ai[0].accelerating());
        Assert.False(ai[0].braking() || ai[0].usingNitro() || ai[0].usingGun() || ai[0].quickRespawn());
        Assert.True(scene.Ships[1].Speed > 0f);
    }

    [Fact]
    public void IosPadIsAddedSelectedAndRemovedAsItComesAndGoes()
    {
        var scene = RaceScene.Build(RuntimePlatform.IPhonePlayer);
        var settings = scene.Manager.settings;
        // The iOS build starts with four schemes; a listed pad adds MobaIOsControllerControl as
        // the fifth, selects it, saves 4 as CurrentControl and leaves timeScale at 0.
        Engine.Run(1f);
        Assert.Equal(4, settings.controls.Count);
        Engine.SetJoystickNames("pad");
        Engine.Run(1.1f);
        Assert.Equal(5, settings.controls.Count);
        Assert.IsType<MobaIOsControllerControl>(settings.CurrentControlScheme);
        Assert.Equal(4, PreferencesWrapper.loadIntPropery("CurrentControl"));
        Assert.Equal(0f, Time.timeScale);
        // One step with Space held is expected to resume, setting timeScale back to 1.
        Engine.SetKey(KeyCode.Space, true);
        Engine.Step(0.1f);
        Engine.SetKey(KeyCode.Space, false);
        Assert.Equal(1f, Time.timeScale);
        // When the pad goes, its scheme is removed and CurrentControl is expected to be 1.
        Engine.SetJoystickNames();
        Engine.Run(1.1f);
        Assert.Equal(4, settings.controls.Count);
        Assert.Equal(1, settings.CurrentControl);
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer)]
    [InlineData(RuntimePlatform.OSXPlayer)]
    public void PadHintsShowWhileAPadIsConnected(RuntimePlatform platform)
    {
        var scene = RaceScene.Build(platform);
        // On both Windows and Mac builds the two hint sprites are expected hidden with no pad,
        // shown as controller-LB and controller-RB once a pad is listed, and hidden again when it
        // goes.
        scene.Manager.settings.CurrentControl = 1;
        var l1 = scene.PadHints.ObjectsToActivateWhenPadConnected[0].GetComponent<UISprite>();
        var r1 = scene.PadHints.ObjectsToActivateWhenPadConnected[1].GetComponent<UISprite>();
        Engine.Step(0.1f);
        Assert.False(l1.gameObject.activeSelf || r1.gameObject.activeSelf);
        Engine.SetJoystickNames("pad");
        Engine.Run(1.1f);
        Assert.True(l1.gameObject.activeSelf && r1.gameObject.activeSelf);
        Assert.Equal("controller-LB", l1.spriteName);
        Assert.Equal("controller-RB", r1.spriteName);
        Engine.SetJoystickNames();
        Engine.Run(1.1f);
        Assert.False(l1.gameObject.activeSelf || r1.gameObject.activeSelf);
    }
}
