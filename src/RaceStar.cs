using UnityEngine;

/// <summary>
/// The summary's star rating: shows the first stars up to the level.
/// </summary>
public class RaceStar : MonoBehaviour
{
    public GameObject[] Stars;

    public void SetStarLevel(int level)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < level);
        }
    }
}
