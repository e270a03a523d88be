// Stand-in for NGUI, the UI kit the scripts draw with: its widgets keep their fields and raise
// their events; nothing is drawn. A change of a label's text or a widget's colour is logged in
// place of the picture.
using System;
using UnityEngine;

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color widgetColor = Color.white;

    public Color color
    {
        get { return widgetColor; }
        set { Change(ref widgetColor, value, "color"); }
    }

    protected void Change<T>(ref T field, T value, string what)
    {
        if (!Equals(field, value)) Debug.Log("[NGUI] " + name + " " + what + " " + value);
        field = value;
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string labelText = string.Empty;

    public string text
    {
        get { return labelText; }
        set { Change(ref labelText, value, "text"); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement;
    public int maxPerLine;
    public bool repositionNow;
}

public class UIDraggablePanel : MonoBehaviour
{
    public Action onDrag;

    /// <summary>Where a drag left the panel, from 0 (start) to 1 (end).</summary>
    public float scroll;

    public float VerticalPosition() { return scroll; }

    /// <summary>NGUI's drag message: the panel reports it to its listeners.</summary>
    void OnDrag()
    {
        if (onDrag != null) onDrag();
    }
}

/// <summary>Springs a panel to a position; enabled while it moves, which takes one frame here.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        spring.target = pos;
        spring.enabled = true;
        Debug.Log("[NGUI] " + go.name + " springs to " + pos);
        return spring;
    }

    void Update()
    {
        transform.localPosition = target;
        enabled = false;
    }
}
