using UnityEngine;

public static class UIUtils
{
    /// <summary>
    /// Destroys every child of the grid.
    /// </summary>
    public static void CleanGrid(UIGrid grid)
    {
        Transform t = grid.transform;
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
