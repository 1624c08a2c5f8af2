// Stand-in for NGUI 2's tweens and input glue: UITweener, TweenAlpha, TweenScale, UIButtonTween,
// UICamera and NGUITools. Tweens run in Update on real time, ignoring timeScale, as NGUI 2's do.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public delegate void OnFinished(UITweener tween);

    public Style style = Style.Once;
    public float duration = 1f;
    public int tweenGroup;
    public OnFinished onFinished;
    private float factor;
    private float direction = 1f;

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void Reset()
    {
        factor = direction < 0f ? 1f : 0f;
        Sample(factor);
    }

    public void Toggle()
    {
        direction = factor > 0f ? -1f : 1f;
        enabled = true;
    }

    protected abstract void Sample(float f);

    private void Update()
    {
        factor += direction * (duration > 0f ? Time.realDeltaTime / duration : 1f);
        if (style == Style.Loop && factor > 1f)
            factor -= 1f;
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        else if (style == Style.Once && (factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp(factor, 0f, 1f);
            Sample(factor);
            if (onFinished != null)
                onFinished(this);
            // A handler that plays the tween back keeps it running.
            if ((factor == 1f && direction > 0f) || (factor == 0f && direction < 0f))
                enabled = false;
            return;
        }
        Sample(factor);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0f;
        tween.direction = 1f;
        tween.style = Style.Once;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float f)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.alpha = from + (to - from) * f;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        var widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.alpha : 1f;
        tween.to = alpha;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1f, 1f, 1f);
    public Vector3 to = new Vector3(1f, 1f, 1f);

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;

    private void OnClick()
    {
        // A null tweenTarget makes a click do nothing here, unlike NGUI's UIButtonTween, which
        // falls back to tweening its own object.
        if (tweenTarget == null)
            return;
        NGUITools.SetActive(tweenTarget, true);
        foreach (var tween in tweenTarget.GetComponentsInChildren<UITweener>())
            tween.Play(true);
    }
}

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3();
        go.transform.localScale = prefab.transform.localScale;
        return go;
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
