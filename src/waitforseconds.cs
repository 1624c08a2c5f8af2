/*
 * Plays this object's audio once, 6.52 seconds after Start runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class waitforseconds : MonoBehaviour {
public IEnumerator Start() {
    yield return new WaitForSeconds(6.52f);
    this.audio.Play();
}
}
