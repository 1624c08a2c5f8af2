[global::System.Serializable]
public class Wait_for_seconds_2 : global::UnityEngine.MonoBehaviour {
public Wait_for_seconds_2() {
}
public global::System.Collections.IEnumerator Start() {
    yield return new global::UnityEngine.WaitForSeconds(6.05f);
    // Needs an AudioSource on this object; without one this call throws.
    this.audio.Play();
}
}
