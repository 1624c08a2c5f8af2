[global::System.Serializable]
public class waitforseconds : global::UnityEngine.MonoBehaviour {
public waitforseconds() {
}
/// <summary>
/// Unity runs an IEnumerator Start as a coroutine, so nothing calls it.
/// </summary>
public global::System.Collections.IEnumerator Start() {
    yield return new global::UnityEngine.WaitForSeconds(6.52f);
    this.audio.Play();
}
}
