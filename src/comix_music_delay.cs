[global::System.Serializable]
public class comix_music_delay : global::UnityEngine.MonoBehaviour {
public comix_music_delay() {
}
public global::System.Collections.IEnumerator Start() {
    // Waits in scaled time, so a Time.timeScale of zero holds playback indefinitely.
    yield return new global::UnityEngine.WaitForSeconds(7.1f);
    this.audio.Play();
}
}
