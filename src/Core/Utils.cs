using System;
using System.Collections;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Linear map of x from [x1, x2] onto [y1, y2].
    /// </summary>
    public static float GraphLerp(float x1, float x2, float y1, float y2, float x)
    {
        if (x1 == x2)
            return y1;
        return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
    }

    /// <summary>
    /// Sets the layer of the object and of every object under it.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
            return;
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Builds a request table from key, value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable ht = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            ht[args[i]] = args[i + 1];
        }
        return ht;
    }

    /// <summary>
    /// Writes the public fields of obj as JSON.
    /// </summary>
    public static string Object2Json(object obj)
    {
        return System.Text.Json.JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
    }

    public static Coroutine ExecuteInSecs(float secs, Action action)
    {
        return Oscillator.Instance.StartCoroutine(DelayAction(secs, action));
    }

    static IEnumerator DelayAction(float secs, Action action)
    {
        yield return new WaitForSeconds(secs);
        if (action != null)
            action();
    }

    public static void StopCoroutine(Coroutine coroutine)
    {
        if (coroutine != null && Oscillator.IsAvailable)
            Oscillator.Instance.StopCoroutine(coroutine);
    }

    public static void ShowWarning(string text, ChooseConfirmationBox.ButtonState state, Action onOk, string title)
    {
        throw new NotImplementedException();
    }

    public static void SetItemName(UILabel label, int itemId)
    {
        throw new NotImplementedException();
    }

    public static void SetItemNormalBackground(UITexture texture, int quality)
    {
        throw new NotImplementedException();
    }

    public static void ShowItemTip(int itemId, Transform anchor)
    {
        throw new NotImplementedException();
    }

    public static void DelayShowTip(int itemId, Transform anchor)
    {
        throw new NotImplementedException();
    }

    public static void StopShowItemTip()
    {
        throw new NotImplementedException();
    }
}
