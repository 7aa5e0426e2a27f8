/*
 * Drives the equipment treasury dialog through fragment browsing, combining, scroll viewing and
 * forging, and selling, printing the visible state after each step. Run boots a GameEngine when
 * none is ready, then opens the dialog again through Open whenever a step needs a fresh view or
 * another bag type. Grid entries are picked by child position and clicked with SendMessage. The
 * helpers read labels and flags from the live components. Forge clicks the forge button before it
 * reports, and Sold reads the last collected reward together with bag and server wood counts.
 */
using System.Collections;
using System.Linq;
using UI;
using UnityEngine;

/// <summary>
/// The equipment scroll screens' jobs: fragments, combining, scrolls, selling.
/// </summary>
static class EquipmentJobs
{
    public static void Run()
    {
        // Boots only when no engine is ready, so an engine left by earlier groups is reused. Two
        // seconds of engine time let loading finish.
        if (!GameEngine.IsReady())
        {
            new GameObject("Boot").AddComponent<GameEngine>();
            EngineHost.RunFor(2f);
        }
        Program.Show("game started, items loaded", GameEngine.IsReady() + ", " + DB.DBManager.inst.DB_Item.Items.Count());

        // fragments
        EquipmentTreasuryDlg dlg = Open(BagType.Hero);
        ScrollChipContent chips = dlg.scrollChipContent;
        Program.Show("Hero fragments (* selected)", Chips(chips));
        Program.Show("left panel", Left(chips));
        // Child position picks the entry: index 1 is Blade Fragment, as the next label says.
        chips.grid.transform.GetChild(1).gameObject.SendMessage("OnClick");
        Program.Show("click Blade Fragment, left panel", Left(chips));
        chips.grid.transform.GetChild(0).gameObject.SendMessage("OnClick");
        chips.tipIcon.gameObject.SendMessage("OnClick");
        Program.Show("back to the first, tip icon clicked", Tip());
        // Holding the press, Tip is read at 0.2 s and again 0.5 s later, showing when a held tip
        // appears.
        chips.tipIcon.gameObject.SendMessage("OnPress", true);
        EngineHost.RunFor(0.2f);
        string early = Tip();
        EngineHost.RunFor(0.5f);
        Program.Show("tip icon pressed: after 0.2s / 0.7s", early + " / " + Tip());
        chips.tipIcon.gameObject.SendMessage("OnPress", false);
        Program.Show("tip icon released", Tip());

        // combining
        chips.grid.transform.GetChild(2).gameObject.SendMessage("OnClick");
        chips.OnSynthesizeClick();
        // The newest popup must be the success popup, or the cast throws InvalidCastException.
        var popup = (ScrollChipSynthesizeSuccessfullyPopup)UIManager.inst.Popups.Last();
        Program.Show("combine Blade of Dawn Fragment: popup scroll, combine again", popup.scrollComponent.nameLabel.text + ", " + popup.synthesizeBtn.isEnabled);
        Program.Show("list rebuilt", Chips(chips) + "; scrolls 20001 owned " + ItemBag.Instance.GetItemCount(20001));
        popup.OnSynthesizeClick();
        popup = (ScrollChipSynthesizeSuccessfullyPopup)UIManager.inst.Popups.Last();
        Program.Show("combine again: popups, combine again", UIManager.inst.Popups.Count + ", " + popup.synthesizeBtn.isEnabled + "; " + Chips(chips));
        // View switches the dialog to its scroll list, so the fragment list is reopened below.
        popup.OnViewBtnClick();
        Program.Show("view: popups, fragments / scrolls shown, selected", UIManager.inst.Popups.Count + ", " + chips.gameObject.activeSelf + " / " + dlg.scrollContent.gameObject.activeSelf + ", " + Name(dlg.scrollContent.content.current));
        // Fresh Hero dialog. Entry 0 is the Stormcaller Fragment, and its success popup is closed
        // by name.
        dlg = Open(BagType.Hero);
        chips = dlg.scrollChipContent;
        chips.grid.transform.GetChild(0).gameObject.SendMessage("OnClick");
        chips.OnSynthesizeClick();
        UIManager.inst.Popups.Last().SendMessage("OnCloseBtnClick");
        Program.Show("combine Stormcaller Fragment, close: popups; list", UIManager.inst.Popups.Count + "; " + Chips(chips));

        // scrolls
        dlg.ViewScroll(1203);
        Program.Show("Hero scrolls (* selected)", Scrolls(dlg.scrollContent, BagType.Hero));
        dlg.scrollContent.content.grid.transform.GetChild(2).gameObject.SendMessage("OnClick");
        Program.Show("click the third, forge (equipment uncollected)", Forge(dlg.scrollContent));
        Program.Show("Hero Stormcaller Scroll, forge (equipment owned)", Forge(Open(BagType.Hero, 1203).scrollContent));
        ScrollContent dk = Open(BagType.DragonKnight, 2201).scrollContent;
        Program.Show("DragonKnight scrolls", Scrolls(dk, BagType.DragonKnight));
        Program.Show("DragonKnight Lance of Embers Scroll, forge (equipment owned)", Forge(dk));
        Program.Show("DragonKnight Wyrm Helm Scroll, forge (none owned, none uncollected)", Forge(Open(BagType.DragonKnight, 2202).scrollContent));

        // selling
        dlg = Open(BagType.Hero);
        dlg.scrollChipContent.grid.transform.GetChild(0).gameObject.SendMessage("OnClick");
        dlg.scrollChipContent.OnSellClick();
        SellScrollChipPopup sellChip = (SellScrollChipPopup)UIManager.inst.Popups.Last();
        Program.Show("sell Blade Fragment: name, own, count, wood, sell enabled", Sell(sellChip, sellChip.woodLabel));
        // Moves the slider to 3 so the count and wood label can be compared with the defaults
        // shown before.
        sellChip.progress.SetCount(3);
        Program.Show("slider to 3", Sell(sellChip, sellChip.woodLabel));
        sellChip.OnSellClick();
        Program.Show("sold: popups, reward, fragments left, server wood", Sold(21002));
        dlg.ViewScroll(1204);
        dlg.scrollContent.OnSellClick();
        SellScrollPopup sellScroll = (SellScrollPopup)UIManager.inst.Popups.Last();
        Program.Show("sell Oak Mail Scroll: name, own, count, wood, sell enabled", Sell(sellScroll, sellScroll.woodLabel) + ", image " + sellScroll.image.mainTexture.name);
        // Nine scrolls are sold so that Sold and Scrolls show the bag count and list after a
        // larger sale.
        sellScroll.progress.SetCount(9);
        Program.Show("slider to 9", Sell(sellScroll, sellScroll.woodLabel));
        sellScroll.OnSellClick();
        Program.Show("sold: popups, reward, scrolls left, server wood", Sold(20004) + "; " + Scrolls(dlg.scrollContent, BagType.Hero));
        UIManager.inst.CloseDlg();
    }

    /// <summary>
    /// scrollId -1 means no scroll is selected. The frame lets the dialog build its lists before
    /// the callers read them.
    /// </summary>
    static EquipmentTreasuryDlg Open(BagType bagType, int scrollId = -1)
    {
        var dlg = (EquipmentTreasuryDlg)UIManager.inst.OpenDlg("Equipment/EquipmentTreasuryDlg", new EquipmentTreasuryDlg.Parameter() { bagType = bagType });
        if (scrollId != -1)
            dlg.ViewScroll(scrollId);
        EngineHost.Frame();
        return dlg;
    }

    /// <summary>
    /// One entry per grid child, "*" first when selected, in the form "*Blade Fragment x3 (q2
    /// L10)".
    /// </summary>
    static string Chips(ScrollChipContent c)
    {
        return string.Join(" ", c.grid.GetChildList().Select(t => t.GetComponent<EquipmentScrollChipComponent>())
            .Select(x => (x.selected.activeSelf ? "*" : "") + x.scrollChipComponentData.ItemInfo.LocName + " x" + x.countLabel.text + " (q" + x.chipInfo.quality + " L" + x.chipInfo.level + ")"));
    }

    static string Left(ScrollChipContent c)
    {
        // Shows the scroll when its object is active, otherwise the question mark when that is
        // active, otherwise "nothing".
        string result = c.scroll.gameObject.activeSelf ? "scroll " + c.scroll.nameLabel.text : (c.questionMark.activeSelf ? "question mark" : "nothing");
        return c.leftChip.scrollChipComponentData.ItemInfo.LocName + " " + c.requireIcon.label.text + ", combine " + (c.synthesizeBtn.isEnabled ? "enabled" : "disabled") + ", shows " + result + ", \"" + c.descriptionLabel.text + "\"";
    }

    static string Tip()
    {
        // Looks the tip up by its clone name. Newlines become " | " so the tip fits on one printed
        // line.
        GameObject tip = EngineHost.Find("ItemTip(Clone)");
        return tip ? tip.GetComponent<UILabel>().text.Replace("\n", " | ") : "no tip";
    }

    static string Name(EquipmentScrollComponent s)
    {
        return s.scrollInfo.internalId + " " + s.nameLabel.text;
    }

    static string Scrolls(ScrollContent c, BagType bagType)
    {
        // Each scroll's equipment row is looked up in the table for the given bag type by
        // equipmenID, and "*" marks the current scroll.
        return string.Join(" ", c.content.grid.GetChildList().Select(t => t.GetComponent<EquipmentScrollComponent>()).Select(s =>
        {
            ConfigEquipmentMainInfo m = ConfigManager.inst.GetEquipmentMain(bagType).GetData(s.scrollInfo.equipmenID);
            return (s == c.content.current ? "*" : "") + Name(s) + " (type " + m.type + " q" + m.quality + " L" + m.heroLevelMin + " tendency " + m.tendency + ")";
        }));
    }

    static string Forge(ScrollContent c)
    {
        // The name is taken before the click because forging may close or replace the dialog. The
        // result shows the dialog on screen afterwards.
        string scroll = Name(c.content.current);
        c.OnGogoForgeClick();
        UIDialog shown = UIManager.inst.CurrentDlg;
        return scroll + " -> " + (shown ? shown.name : "dialog closed");
    }

    static string Sell(SellItemBasePopup p, UILabel wood)
    {
        // Name, owned text, slider count, wood text and whether selling is enabled.
        return p.itemNameLabel.text + ", " + p.ownLabel.text + ", " + p.progress.CurrentCount + ", " + wood.text + ", " + p.sellBtn.isEnabled;
    }

    static string Sold(int itemId)
    {
        // The last collected reward, the popup count, the item's remaining count and the server's
        // wood.
        ResRewardsInfo.Data reward = RewardsCollectionAnimator.Instance.Collected.Last();
        return UIManager.inst.Popups.Count + ", " + reward.count + " " + reward.rt + ", " + ItemBag.Instance.GetItemCount(itemId) + ", " + ((Hashtable)GameServer.Instance.State["resources"])["wood"];
    }
}
