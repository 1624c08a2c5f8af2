/*
 * Polls Unity's joystick list once a second. On connect it adds a single MobaIOsControllerControl
 * to the settings' control list, makes it current, initialises the current scheme and shows a
 * splash prefab if one is assigned. On disconnect it removes the controller and advances to the
 * next control. Start must build the controller before the coroutine begins, because the Connected
 * setter uses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MogaIOSControllerListner : MonoBehaviour
{
    #region GLOBALS
    public PausingSplashScreen SplashScreenPrefab;
    private bool _connected;
    private bool Connected
    {
        get
        {
            return _connected;
        }
        set
        {
            _connected = value;
            if (_connected )
            {
                // The Contains check keeps the controller from being added twice if a connection
                // is reported again.
                if (!GameManager.Instance.settings.controls.Contains(MobaIosController))
                {
                    GameManager.Instance.settings.controls.Add(MobaIosController);
                    GameManager.Instance.settings.CurrentControl = GameManager.Instance.settings.controls.IndexOf(MobaIosController);
                    GameManager.Instance.settings.CurrentControlScheme.init();
                    if (null != SplashScreenPrefab)
                    {
                        GameObject.Instantiate(SplashScreenPrefab);
                    }
                }
            }
            else if (!_connected && GameManager.Instance.settings.controls.Contains(MobaIosController))
            {
                GameManager.Instance.settings.controls.Remove(MobaIosController);
                GameManager.Instance.settings.nextControl();
            }
        }
    }
    #endregion GLOBALS

    #region
    MobaIOsControllerControl MobaIosController;

    IEnumerator CheckForControllers()
    {
        while (true)
        {
            string[] controllers = Input.GetJoystickNames();
            // A device counts as connected whenever the name list is non-empty, whatever the names
            // are.
            if (!Connected && controllers.Length > 0)
            {
                Connected = true;
                Debug.Log("Connected Device");
            }
            if (Connected && controllers.Length == 0)
            {
                Connected = false;
                Debug.Log("Disconnected device");
            }
            yield return new WaitForSeconds(1);
        }
    }

    // Use this for initialization
    void Start()
    {
        MobaIosController = new MobaIOsControllerControl();
        MobaIosController.init();
        StartCoroutine(CheckForControllers());

    }
    #endregion
}
