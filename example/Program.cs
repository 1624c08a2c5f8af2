// Starts the race scene on the platform given (keyboard, android or iphone) and runs 3 seconds of
// it with the right key, throttle and nitro held, or the HUD's right turn button pressed.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "keyboard";
        var platform = mode == "android" ? RuntimePlatform.Android : mode == "iphone" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.WindowsPlayer;
        Engine.Reset();
        var scene = RaceScene.Build(platform);
        if (platform == RuntimePlatform.WindowsPlayer)
        {
            Engine.SetAxis("Horizontal", 1f);
            Engine.SetAxis("Vertical", 1f);
            Engine.SetButton("Nitro", true);
        }
        else
        {
            UICamera.Notify(scene.Hud.rightTurn.gameObject, "OnPress", true);
        }
        for (int frame = 1; frame <= 30; frame++)
        {
            Engine.Step(0.1f);
            if (frame % 10 == 0)
            {
                var control = scene.Player.Control;
                Console.WriteLine("{0} s: control {1}, turning {2:0.00}, braking {3}, nitro {4}, speed {5}",
                    frame / 10, control.Name, control.turning(), control.braking(), control.usingNitro(), scene.Hud.speedLabel.Label.text);
            }
        }
    }
}
