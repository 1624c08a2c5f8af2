/*
 * Plays this object's audio once, 7.1 seconds after Start runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class comix_music_delay : MonoBehaviour {
public IEnumerator Start() {
    yield return new WaitForSeconds(7.1f);
    this.audio.Play();
}
}
