/*
 * Checks parade ground display components. It looks at a slot's sprite layout for several troop
 * counts, the percent bar's label and animated fill, and whether FPSCap and ScreenAdjust survive
 * frames and a scene load. Slot and Bar each apply one setup and print what the component shows.
 * Sprites lists a slot's children in sibling order.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The parade ground, percent bar, frame cap and screen adjust jobs.
/// </summary>
static class ParadeJobs
{
    public static void Run()
    {
        // parade ground slot: the sprites the grid shows
        ParadeGroundSlot slot = new GameObject("ParadeGround").AddComponent<ParadeGroundSlot>();
        // 50 and 500 infantry out of 200 put the count below and above the total, and cavalry
        // follows on the same slot.
        Slot(slot, TroopType.class_infantry, 50, 200);
        Slot(slot, TroopType.class_infantry, 500, 200);
        Slot(slot, TroopType.class_cavalry, 30, 100);
        Program.Show("cavalry row 0 x", string.Join(" ", Sprites(slot).Take(4).Select(s => s.localPosition.x.ToString("0.#"))));
        slot.Clear();
        Program.Show("Clear", "shown " + slot.displayCount + ", sprites left " + slot.transform.childCount);

        // percent bar view, instantiated as the engine would
        var bar = (Object.Instantiate(Resources.Load("Prefab/ParadeGround/TroopsPercentProgress")) as GameObject).GetComponent<ParadeGroundTroopsPercentProgress>();
        Bar(bar, 0.8f, 0.4f, false);
        Bar(bar, 1f, 0.1234f, true);
        Bar(bar, 0f, 0.3f, false);

        // frame cap and screen adjust under the engine's frames
        var cap = new GameObject("FPSCap").AddComponent<FPSCap>();
        var adjust = new GameObject("ScreenAdjust").AddComponent<ScreenAdjust>();
        EngineHost.Frames(3);
        EngineHost.LoadScene();
        // Unity's bool conversion is false for a destroyed object, so this shows which components
        // the scene load removed.
        Program.Show("FPSCap, ScreenAdjust after 3 frames and a scene load", (cap ? "FPSCap kept" : "FPSCap gone") + ", " + (adjust ? "ScreenAdjust kept" : "ScreenAdjust gone"));
    }

    static Transform[] Sprites(ParadeGroundSlot slot)
    {
        // Children in sibling order. Index 0 is the sprite whose name, order and z Slot prints.
        return Enumerable.Range(0, slot.transform.childCount).Select(i => slot.transform.GetChild(i)).ToArray();
    }

    static void Slot(ParadeGroundSlot slot, TroopType type, int troops, int total)
    {
        slot.SetSlot(type, troops, total);
        Transform[] s = Sprites(slot);
        Program.Show("SetSlot " + type + " " + troops + "/" + total, s.Count(t => t.gameObject.activeSelf) + " of " + s.Length + " shown, first " + s[0].name + " order " + s[0].GetComponent<SpriteRenderer>().sortingOrder + " z " + s[0].localPosition.z);
    }

    static void Bar(ParadeGroundTroopsPercentProgress bar, float max, float troop, bool trap)
    {
        // Reads the bar right after Setup, after 0.5 s and after a further 0.6 s, to show how the
        // fill moves toward its target over time.
        bar.Setup(max, troop, trap);
        string from = bar.progress.value.ToString("0.##");
        EngineHost.Frame(0.5f);
        string half = bar.progress.value.ToString("0.##");
        EngineHost.Frame(0.6f);
        Program.Show("Setup(" + max + ", " + troop + (trap ? ", trap" : "") + ")", "label " + bar.percentText.text + ", bar " + from + " -> " + half + " at 0.5 s -> " + bar.progress.value.ToString("0.##") + " at 1.1 s");
    }
}
