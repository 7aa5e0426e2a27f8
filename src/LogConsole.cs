/*
 * Draws an on-screen scrolling list of the entries LogPipeline keeps in console mode, using
 * Unity's immediate-mode GUI. Each entry is a button showing its title. Clicking it flips the
 * entry's isExpand flag, which is stored on the shared LogItem, so the state survives later
 * frames.
 */
using UnityEngine;

public class LogConsole : MonoBehaviour
{
    public int maxCount = 200;
    public float width = 500;
    public float height = 300;
    public float itemHeight = 30;

    int _logLevel = 2;
    string _logFilter;
    Vector2 _scrollPosition;

    void Awake ()
    {
        _logLevel = D.Level;
        _logFilter = D.Filter;
        // Keeps the console object alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    void OnGUI()
    {
        if (LogPipeline.logs == null)
            return;
        _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, GUILayout.Width(width), GUILayout.Height(height));
        // Only the newest maxCount entries are drawn: with 250 logs and maxCount 200 the loop
        // starts at 50.
        for (int i = Mathf.Max(0, LogPipeline.logs.Count - maxCount); i < LogPipeline.logs.Count; i++)
        {
            LogItemRenderer(LogPipeline.logs[i]);
        }
        GUILayout.EndScrollView();
    }

    void LogItemRenderer(LogPipeline.LogItem item)
    {

        if (GUILayout.Button(item.logTitle, GUILayout.Width(width), GUILayout.Height(itemHeight)))
        {
            item.isExpand = !item.isExpand;
        }
        if (item.isExpand)
        {
            if (item.type == LogType.Exception)
            {
                GUILayout.Label(string.Format("<color=#FF0000>[Exception]{0}\n{1}</color>", item.logString, item.stackTrace), GUILayout.Width(width));
            }
            else
            {
                GUILayout.Label(item.logString, GUILayout.Width(width));
            }
        }
    }
}
