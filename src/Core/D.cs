using UnityEngine;

/// <summary>
/// The game's log front: messages go to the engine's Debug, so they reach LogPipeline through the
/// log callback.
/// </summary>
public static class D
{
    /// <summary>
    /// 0 logs everything, 1 warnings and errors, 2 errors only.
    /// </summary>
    public static int Level = 0;

    public static string Filter = string.Empty;

    public static void warn(string msg)
    {
        if (Level <= 1)
            Debug.LogWarning(msg);
    }

    public static void error(string msg)
    {
        Debug.LogError(msg);
    }
}
