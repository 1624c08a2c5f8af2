/*
 * Player ships share the current scheme from settings; every other ship gets a new AiControl.
 */
using UnityEngine;

public class ControlFactory {
    static public IControl createControlScheme(Ship ship) 
    {
        if(ship is PlayerShip)
            return GameManager.Instance.settings.CurrentControlScheme;
        return new AiControl(ship);
    }
}
