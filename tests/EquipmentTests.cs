/*
 * Drives EquipmentTreasuryDlg and its popups on a booted GameEngine, checking how scroll fragments
 * and scrolls are sorted, selected, combined, sold and forged, and how ItemBag counts and
 * GameServer state change as a result. Open, Click and Forge act as the player by opening the
 * dialog or sending messages to its objects; Chips and Tip read back what is on screen. Each test
 * boots a fresh world first.
 */
using System.Linq;
using UI;
using UnityEngine;
using Xunit;

public class EquipmentTests
{
    /// <summary>
    /// The boot loop gives up after 300 frames, so a stalled boot fails in the asserts rather than
    /// hanging.
    /// </summary>
    public EquipmentTests()
    {
        World.Reset();
        new GameObject("Boot").AddComponent<GameEngine>();
        for (int i = 0; i < 300 && !GameEngine.IsReady(); i++)
            EngineHost.Frame();
    }

    /// <summary>
    /// Opens the treasury for one bag type; scrollId -1 keeps the default view, and any other id is
    /// passed to ViewScroll.
    /// </summary>
    static EquipmentTreasuryDlg Open(BagType bagType, int scrollId = -1)
    {
        var dlg = (EquipmentTreasuryDlg)UIManager.inst.OpenDlg("Equipment/EquipmentTreasuryDlg", new EquipmentTreasuryDlg.Parameter() { bagType = bagType });
        if (scrollId != -1)
            dlg.ViewScroll(scrollId);
        return dlg;
    }

    static int[] Chips(ScrollChipContent c)
    {
        // Fragment ids in the grid's child order, used to check sorting.
        return c.grid.GetChildList().Select(t => t.GetComponent<EquipmentScrollChipComponent>().chipInfo.internalId).ToArray();
    }

    static void Click(UIGrid grid, int index)
    {
        grid.GetChildList()[index].gameObject.SendMessage("OnClick");
    }

    static string Tip()
    {
        GameObject tip = EngineHost.Find("ItemTip(Clone)");
        // Null when no tip object exists; Unity's bool check also treats a destroyed tip as
        // absent.
        return tip ? tip.GetComponent<UILabel>().text : null;
    }

    static string Forge(BagType bagType, int scrollId)
    {
        // The name of whichever dialog forging leaves current, or null if none is open.
        Open(bagType, scrollId).scrollContent.OnGogoForgeClick();
        return UIManager.inst.CurrentDlg ? UIManager.inst.CurrentDlg.name : null;
    }

    [Fact]
    public void FragmentsSortSelectShowNeedsAndTips()
    {
        ScrollChipContent c = Open(BagType.Hero).scrollChipContent;
        // Fragments list by descending id with the first selected; 5 of 5 owned enables combining
        // into scroll 1203.
        Assert.Equal(new[] { 1303, 1302, 1301 }, Chips(c));
        Assert.Equal(1303, c.leftChip.chipInfo.internalId);
        Assert.Equal("[FFFFFF]5[-]/5", c.requireIcon.label.text);
        Assert.True(c.synthesizeBtn.isEnabled);
        Assert.Equal(1203, c.scroll.scrollInfo.internalId);
        Assert.False(c.questionMark.activeSelf);

        Click(c.grid, 1);
        // The second fragment has only 4 of 10, so the count changes color, combine is disabled
        // and the preview hides behind a question mark; tapping the tip then shows nothing.
        Assert.Equal("[FF0000]4[-]/10", c.requireIcon.label.text);
        Assert.False(c.synthesizeBtn.isEnabled);
        Assert.True(c.questionMark.activeSelf);
        Assert.False(c.scroll.gameObject.activeSelf);
        c.tipIcon.gameObject.SendMessage("OnClick");
        Assert.Null(Tip());

        Click(c.grid, 0);
        c.tipIcon.gameObject.SendMessage("OnClick");
        Assert.StartsWith("Stormcaller Scroll", Tip());
        // Release hides the tip at once. A press shows it only after a hold: nothing at 0.2 s,
        // shown by 0.6 s, hidden again on release.
        c.tipIcon.gameObject.SendMessage("OnPress", false);
        Assert.Null(Tip());
        c.tipIcon.gameObject.SendMessage("OnPress", true);
        EngineHost.RunFor(0.2f);
        Assert.Null(Tip());
        EngineHost.RunFor(0.4f);
        Assert.StartsWith("Stormcaller Scroll", Tip());
        c.tipIcon.gameObject.SendMessage("OnPress", false);
        Assert.Null(Tip());
    }

    [Fact]
    public void CombineShowsScrollCombinesAgainAndViewsIt()
    {
        EquipmentTreasuryDlg dlg = Open(BagType.Hero);
        ScrollChipContent c = dlg.scrollChipContent;
        // Combining fragment 1301 yields scroll 1201 and raises item 20001 to 3; the popup's
        // button stays enabled because enough fragments remain for another combine.
        Click(c.grid, 2);
        c.OnSynthesizeClick();
        var popup = (ScrollChipSynthesizeSuccessfullyPopup)UIManager.inst.Popups.Single();
        Assert.Equal(1201, popup.scrollComponent.scrollInfo.internalId);
        Assert.True(popup.synthesizeBtn.isEnabled);
        // the list was rebuilt with the new count and the same fragment selected
        Assert.Equal("13", c.leftChip.countLabel.text);
        Assert.Equal(1301, c.leftChip.chipInfo.internalId);
        Assert.Equal(3, ItemBag.Instance.GetItemCount(20001));

        // A second combine replaces the popup, which now has its button disabled because too few
        // fragments remain; View closes it and switches the dialog to the scroll page showing
        // 1201.
        popup.OnSynthesizeClick();
        popup = (ScrollChipSynthesizeSuccessfullyPopup)UIManager.inst.Popups.Single();
        Assert.False(popup.synthesizeBtn.isEnabled);
        Assert.Equal(4, ItemBag.Instance.GetItemCount(20001));
        popup.OnViewBtnClick();
        Assert.Empty(UIManager.inst.Popups);
        Assert.False(c.gameObject.activeSelf);
        Assert.True(dlg.scrollContent.gameObject.activeSelf);
        Assert.Equal(1201, dlg.scrollContent.content.current.scrollInfo.internalId);
    }

    [Fact]
    public void CombiningAllOfTheSelectedFragmentSelectsTheFirstAndClosing()
    {
        ScrollChipContent c = Open(BagType.Hero).scrollChipContent;
        // The default selection, 1303, has exactly enough, so combining uses all of it: the entry
        // leaves the list and the new first entry, 1302, is selected.
        c.OnSynthesizeClick();
        UIManager.inst.Popups.Single().SendMessage("OnCloseBtnClick");
        Assert.Empty(UIManager.inst.Popups);
        Assert.Equal(new[] { 1302, 1301 }, Chips(c));
        Assert.Equal(1302, c.leftChip.chipInfo.internalId);
        Assert.True(c.grid.GetChildList()[0].GetComponent<EquipmentScrollChipComponent>().selected.activeSelf);
    }

    [Fact]
    public void ScrollsSortAndForgeOpensEnhanceClosesOrForges()
    {
        ScrollContent s = Open(BagType.Hero).scrollContent;
        // Scrolls list as 1203, 1202, 1201, 1204 with the first current. Forging opens an enhance
        // or forge dialog depending on the scroll and bag, and hero scroll 1201 opens none.
        Assert.Equal(new[] { 1203, 1202, 1201, 1204 }, s.content.grid.GetChildList().Select(t => t.GetComponent<EquipmentScrollComponent>().scrollInfo.internalId));
        Assert.Equal(1203, s.content.current.scrollInfo.internalId);

        Assert.Equal("EquipmentEnhanceDlg(Clone)", Forge(BagType.Hero, 1203));
        Assert.Null(Forge(BagType.Hero, 1201));
        Assert.Equal("DragonKnightEquipmentEnhanceDialog(Clone)", Forge(BagType.DragonKnight, 2201));
        Assert.Equal("DragonKnightEquipmentForgeDialog(Clone)", Forge(BagType.DragonKnight, 2202));
    }

    [Fact]
    public void SellPopupsPriceSellForWoodAndClose()
    {
        EquipmentTreasuryDlg dlg = Open(BagType.Hero);
        // Fragment 1302: 4 owned at 20 wood each, so selling 3 gives 60 wood and leaves 1.
        Click(dlg.scrollChipContent.grid, 1);
        dlg.scrollChipContent.OnSellClick();
        var chip = (SellScrollChipPopup)UIManager.inst.Popups.Single();
        Assert.Equal("/4", chip.ownLabel.text);
        Assert.Equal("20", chip.woodLabel.text);
        chip.progress.SetCount(3);
        Assert.Equal("60", chip.woodLabel.text);
        chip.OnSellClick();
        Assert.Empty(UIManager.inst.Popups);
        Assert.Equal(60, RewardsCollectionAnimator.Instance.Collected.Single().count);
        Assert.Equal(1, ItemBag.Instance.GetItemCount(21002));

        dlg.ViewScroll(1204);
        dlg.scrollContent.OnSellClick();
        var scroll = (SellScrollPopup)UIManager.inst.Popups.Single();
        // Scroll 1204 at 10 wood each: selling 9 gives 90, the scroll list drops to three entries
        // and the server's wood reads 1150.
        scroll.progress.SetCount(9);
        Assert.Equal("90", scroll.woodLabel.text);
        scroll.OnSellClick();
        Assert.Equal(0, ItemBag.Instance.GetItemCount(20004));
        Assert.Equal(3, dlg.scrollContent.content.grid.GetChildList().Count);
        Assert.Equal(1150, (int)((System.Collections.Hashtable)GameServer.Instance.State["resources"])["wood"]);
    }

    [Fact]
    public void NothingOwnedDisablesSellingAndServerRefusesWhatIsNotThere()
    {
        // Selling the 1204 scrolls first leaves the popup with none owned: count 0, Sell disabled
        // and 0 wood.
        ItemBag.Instance.SellItem(1204, 3, null);
        var popup = (SellScrollPopup)UIManager.inst.OpenPopup("SellScrollPopup", new SellItemBasePopup.Parameter() { bagType = BagType.Hero, itemInfo = ConfigManager.inst.DB_Items.GetItem(20004) });
        popup.UpdateScrollInfo(ConfigManager.inst.GetEquipmentScroll(BagType.Hero).GetData(1204));
        Assert.Equal(0, popup.progress.CurrentCount);
        Assert.False(popup.sellBtn.isEnabled);
        Assert.Equal("0", popup.woodLabel.text);

        bool ok = true;
        // Requests that cannot be met report false through the callback and leave counts
        // unchanged: combining 1302 with only 4 fragments, and selling 24 of the 23 owned 1301.
        EquipmentManager.Instance.CombinScroll(BagType.Hero, 1302, 1, (ret, data) => ok = ret);
        Assert.False(ok);
        Assert.Equal(4, ItemBag.Instance.GetItemCount(21002));
        ItemBag.Instance.SellItem(1301, 24, (ret, data) => ok = ret);
        Assert.False(ok);
        Assert.Equal(23, ItemBag.Instance.GetItemCount(21001));
    }
}
