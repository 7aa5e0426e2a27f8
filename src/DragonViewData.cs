/*
 * View data for a dragon: a tint colour and the effect assets DragonView plays on load.
 */
using UnityEngine;

public class DragonViewData : SpriteViewData
{
    public Color color = Color.black;

    public string[] vfxs;
}
