/*
 * Plays this object's audio once, 6.05 seconds after Start runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Wait_for_seconds_2 : MonoBehaviour {
public IEnumerator Start() {
    yield return new WaitForSeconds(6.05f);
    this.audio.Play();
}
}
