/*
 * Checks parade-ground display parts without booting the game: a slot's grid of troop sprites, the
 * eased percent bar loaded from its prefab, and which helper objects survive a scene load. Time
 * moves only through EngineHost.Frame, so each Frame(dt) step sets exactly how far the bar's
 * easing has run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ParadeTests
{
    public ParadeTests()
    {
        World.Reset();
    }

    static GameObject[] Sprites(ParadeGroundSlot slot)
    {
        return Enumerable.Range(0, slot.transform.childCount).Select(i => slot.transform.GetChild(i).gameObject).ToArray();
    }

    static ParadeGroundTroopsPercentProgress Bar()
    {
        return (Object.Instantiate(Resources.Load("Prefab/ParadeGround/TroopsPercentProgress")) as GameObject).GetComponent<ParadeGroundTroopsPercentProgress>();
    }

    [Fact]
    public void SlotShowsItsShareOfTheGridPlusOne()
    {
        // 50 of 200 is a quarter of the 20-sprite grid, which is 5, plus one makes 6 shown, taken
        // from the front; the first sprite sorts highest and has the smallest z.
        ParadeGroundSlot slot = new GameObject("Slot").AddComponent<ParadeGroundSlot>();
        slot.SetSlot(TroopType.class_infantry, 50, 200);
        GameObject[] s = Sprites(slot);
        Assert.Equal(20, s.Length);
        Assert.Equal(6, s.Count(g => g.activeSelf));
        Assert.True(s.Take(6).All(g => g.activeSelf));
        Assert.Equal(20, s[0].GetComponent<SpriteRenderer>().sortingOrder);
        Assert.True(s[0].transform.localPosition.z < s[19].transform.localPosition.z);
    }

    [Fact]
    public void SlotCapsKeepsRebuildsStaggersAndClears()
    {
        ParadeGroundSlot slot = new GameObject("Slot").AddComponent<ParadeGroundSlot>();
        // A larger count of the same type keeps the grid and caps at 20 shown. Another type
        // rebuilds it and destroys the old sprites, giving 12 sprites with one shown for zero
        // troops.
        slot.SetSlot(TroopType.class_ranged, 10, 100);
        GameObject first = Sprites(slot)[0];
        slot.SetSlot(TroopType.class_ranged, 900, 100);
        Assert.Same(first, Sprites(slot)[0]);
        Assert.Equal(20, slot.displayCount);
        Assert.True(Sprites(slot).All(g => g.activeSelf));

        slot.SetSlot(TroopType.class_cavalry, 0, 100);
        GameObject[] c = Sprites(slot);
        Assert.False(first);
        Assert.Equal(12, c.Length);
        Assert.Equal(1, c.Count(g => g.activeSelf));
        // columns 25 apart along x, odd ones a quarter step further
        Assert.Equal(31.25f, c[1].transform.localPosition.x - c[0].transform.localPosition.x, 3);
        Assert.Equal(50f, c[2].transform.localPosition.x - c[0].transform.localPosition.x, 3);

        slot.Clear();
        Assert.Equal(0, slot.displayCount);
        Assert.Empty(Sprites(slot));
        Assert.False(c[0]);
        // counts set on a cleared slot show nothing: no grid is left behind
        slot.troopCount = 50;
        slot.totalCount = 100;
        Assert.Equal(0, slot.displayCount);
    }

    [Fact]
    public void BarEasesAlongTheCurveAndSnaps()
    {
        ParadeGroundTroopsPercentProgress bar = Bar();
        // The target is 0.4/0.8 = 0.5 while the text shows 40%: the bar reads 0.05 after 0.25 s
        // and 0.45 at 0.75 s, and by 1.05 s it has snapped to 0.5.
        bar.Setup(0.8f, 0.4f);
        Assert.Equal("40%", bar.percentText.text);
        EngineHost.Frame(0.25f);
        Assert.Equal(0.05f, bar.progress.value, 3);
        EngineHost.Frame(0.5f);
        Assert.Equal(0.45f, bar.progress.value, 3);
        EngineHost.Frame(0.3f);
        Assert.Equal(0.5f, bar.progress.value);
    }

    [Fact]
    public void BarShowsTenthsForTrapsAndEmptiesOnZeroMax()
    {
        ParadeGroundTroopsPercentProgress bar = Bar();
        bar.Setup(1f, 0.29f);
        Assert.Equal("29%", bar.percentText.text);
        EngineHost.Frame(1.1f);
        // Passing true shows one decimal place, so 0.1234 reads 12.3%.
        bar.Setup(1f, 0.1234f, true);
        Assert.Equal("12.3%", bar.percentText.text);
        // A zero max drives the bar to 0: from 0.29 it is halfway, 0.145, at 0.5 s, and it reaches
        // 0 after 1.1 s.
        bar.Setup(0f, 0.3f);
        EngineHost.Frame(0.5f);
        Assert.Equal(0.145f, bar.progress.value, 3);
        EngineHost.Frame(0.6f);
        Assert.Equal(0f, bar.progress.value);
    }

    [Fact]
    public void FrameCapStaysAcrossLoadsAndScreenAdjustRuns()
    {
        // After a scene load the FPSCap object still exists and the ScreenAdjust object is gone.
        FPSCap cap = new GameObject("FPSCap").AddComponent<FPSCap>();
        ScreenAdjust adjust = new GameObject("ScreenAdjust").AddComponent<ScreenAdjust>();
        EngineHost.Frames(2);
        EngineHost.LoadScene();
        Assert.True(cap);
        Assert.False(adjust);
    }
}
