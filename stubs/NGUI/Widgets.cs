// Stand-in for NGUI 2's widgets: UIWidget, UILabel, UIFont, UISprite, UIFilledSprite, UIPanel and
// UIGrid, holding what the game sets and laying out what it asks for.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
}

public class UISprite : UIWidget
{
    public string spriteName;

    /// <summary>No atlas here: rounds the scale to whole pixels.</summary>
    public void MakePixelPerfect()
    {
        var s = transform.localScale;
        transform.localScale = new Vector3(Mathf.RoundToInt(s.x), Mathf.RoundToInt(s.y), 1f);
    }
}

public class UIFilledSprite : UISprite
{
    public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
    public void SetAlphaRecursive(float val, bool rebuildList)
    {
        foreach (var widget in GetComponentsInChildren<UIWidget>())
            widget.alpha = val;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 40f;
    public bool repositionNow;

    /// <summary>Lays the children out top to bottom in the order of their names.</summary>
    public void Reposition()
    {
        var rows = Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i)).OrderBy(t => t.gameObject.name).ToList();
        for (int i = 0; i < rows.Count; i++)
            rows[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
    }

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}
