/*
 * Shows or hides a set of scene objects according to whether a gamepad is connected, checking once
 * a second while a pad scheme is current. Start hides every target and starts the polling
 * coroutine. The Connected setter toggles targets only when the state changes, and on non-mobile
 * platforms it swaps the L1 and R1 sprite names for LB and RB. On Android the connection flag
 * comes from settings instead of Unity's joystick list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PadConectionActivator : MonoBehaviour
{
    #region GLOBALS
    public PausingSplashScreen padSplashScreenPref;
    public static string PAD_SPLASH_SHOW = "pad_splash_was_show";
    public GameObject[] ObjectsToActivateWhenPadConnected;
    private bool _connected;
    private bool Connected
    {
        get
        {
            return _connected;
        }
        set
        {
            // Comparing before toggling means repeated equal assignments leave the targets alone.
            if (_connected != value)
            {
                foreach (var target in ObjectsToActivateWhenPadConnected)
                {
                    target.SetActive(value);

                    if (value && (Application.platform != RuntimePlatform.IPhonePlayer) && (Application.platform != RuntimePlatform.Android))
                    {
                        UISprite sprite = target.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            // Names are only swapped on connect, so a renamed sprite keeps its LB
                            // or RB name after a disconnect.
                            if (sprite.spriteName == "controller-L1")
                            {
                                sprite.spriteName = "controller-LB";
                            }

                            if (sprite.spriteName == "controller-R1")
                            {
                                sprite.spriteName = "controller-RB";
                            }
                        }
                    }
                }
            }

            _connected = value;
        }
    }
    #endregion GLOBALS

    #region

    IEnumerator CheckForControllers()
    {
        while (true)
        {
            // The delay comes first, so the first check runs one second after Start.
            yield return new WaitForSeconds(1);
            // Polls only while the current scheme is PadControllerControl or PadControllerControlMac.
            // With any other scheme, the hint state stays as it was.
            if ((GameManager.Instance.settings.CurrentControlScheme is PadControllerControl) || 
                ( GameManager.Instance.settings.CurrentControlScheme is PadControllerControlMac)) 
            {
                bool padConnected = false;
                if (Application.platform != RuntimePlatform.Android)
                {
                    padConnected = Input.GetJoystickNames().Length > 0 ? true : false;
                }
                else
                {
                    padConnected = GameManager.Instance.settings.mogaAndroidPadConnected;
                }
				
                if (!Connected && padConnected)
                {
                    Connected = true;
                    Debug.Log("Connected Device");
                }
                if (Connected && !padConnected)
                {
                    Connected = false;
                    Debug.Log("Disconnected device");
                }
            }

        }
    }

    // Use this for initialization
    void Start()
    {
        foreach (var target in ObjectsToActivateWhenPadConnected)
        {
            // Targets start hidden to match _connected being false, so the first detected pad
            // switches them on.
            target.SetActive(false);
        }
        StartCoroutine(CheckForControllers());
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
    #endregion
}
