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

    /// <summary>
    /// A confirmation box with the text and an OK button; with no title it reads as a warning.
    /// </summary>
    public static void ShowWarning(string text, ChooseConfirmationBox.ButtonState state, Action onOk, string title)
    {
        if (string.IsNullOrEmpty(title))
            title = I2.Loc.ScriptLocalization.Get("account_warning_title", true);
        string ok = I2.Loc.ScriptLocalization.Get("id_uppercase_okay", true);
        string cancel = I2.Loc.ScriptLocalization.Get("id_uppercase_cancel", true);
        UI.UIManager.inst.ShowConfirmationBox(title, text, ok, cancel, state, onOk, null, null);
    }

    /// <summary>
    /// The item's name in its quality's colour, e.g. "[3C9BF0]Blade of Dawn Scroll[-]".
    /// </summary>
    public static void SetItemName(UILabel label, int itemId)
    {
        ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(itemId);
        label.text = "[" + EquipmentConst.QULITY_HEX_COLOR_MAP[info.Quality] + "]" + info.LocName + "[-]";
    }

    public static void SetItemNormalBackground(UITexture texture, int quality)
    {
        BuilderFactory.Instance.Build(texture, "Texture/Item/item_bg_" + quality);
    }

    static GameObject _itemTip;
    static Coroutine _tipDelay;

    /// <summary>
    /// Shows the item's name and description in a tip (view UI/ItemTip) at the anchor, in place of
    /// any tip shown.
    /// </summary>
    public static void ShowItemTip(int itemId, Transform anchor)
    {
        StopShowItemTip();
        ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(itemId);
        _itemTip = NGUITools.AddChild(anchor.gameObject, Resources.Load("UI/ItemTip") as GameObject);
        _itemTip.GetComponent<UILabel>().text = info.LocName + "\n" + info.LocDescription;
    }

    /// <summary>
    /// Shows the tip after a press held half a second.
    /// </summary>
    public static void DelayShowTip(int itemId, Transform anchor)
    {
        StopShowItemTip();
        _tipDelay = ExecuteInSecs(0.5f, () =>
        {
            _tipDelay = null;
            ShowItemTip(itemId, anchor);
        });
    }

    /// <summary>
    /// Hides the tip, or stops one waiting to show.
    /// </summary>
    public static void StopShowItemTip()
    {
        StopCoroutine(_tipDelay);
        _tipDelay = null;
        if (_itemTip)
            UnityEngine.Object.Destroy(_itemTip);
        _itemTip = null;
    }
}
