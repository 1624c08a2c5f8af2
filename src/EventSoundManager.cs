/*
 * Keeps the last awoken instance in a static property and plays one of three award sounds, gold,
 * silver or bronze, through AudioSource fields the scene sets. A play method whose source is unset
 * throws.
 */
using UnityEngine;

/// <summary>
/// Plays the game's event sounds.
/// </summary>
public class EventSoundManager : MonoBehaviour
{
    public static EventSoundManager Instance { get; private set; }

    public AudioSource GoldAwarded;
    public AudioSource SilverAwarded;
    public AudioSource BronzeAwarded;

    private void Awake()
    {
        Instance = this;
    }

    public void playGoldAwarded()
    {
        GoldAwarded.Play();
    }

    public void playSilverAwarded()
    {
        SilverAwarded.Play();
    }

    public void playBronzeAwarded()
    {
        BronzeAwarded.Play();
    }
}
