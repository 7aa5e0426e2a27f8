// Stand-in for the NGUI widget library: plain widget MonoBehaviours holding their data, and a grid that lays out its children (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

/// <summary>Clicks reach the game as messages (SendMessage) from the host; isEnabled is what the game sets.</summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIProgressBar : MonoBehaviour
{
    float mValue;

    /// <summary>Kept within 0..1.</summary>
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Scrolls back to the start.</summary>
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
    }
}

/// <summary>
/// Lays its active children out in order, one under another, cellHeight apart.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;

    /// <summary>The active children, in order.</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                list.Add(child);
        }
        return list;
    }

    public void Reposition()
    {
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            children[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
        }
    }
}

public static class NGUITools
{
    /// <summary>A clone of prefab placed under parent at local zero, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }
}
