using UnityEngine;

/// <summary>
/// A HUD part that the scene wires in; the scripts here use none of its members.
/// </summary>
public class NearEnemyInfoController : MonoBehaviour
{
}
