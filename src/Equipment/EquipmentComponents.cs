/*
 * Builds the equipment forge lists. The data classes pair a scroll or fragment config with its bag
 * type, and each component shows one entry from that data and reports clicks through
 * OnSelectedHandler. EquipmentForgeContent clones its template into the grid once per scroll and
 * routes every clone's click back to itself. It keeps one selection, remembered by config internal
 * id across rebuilds. EquipmentTreasuryDlg starts both of its views with the bag type from its
 * show parameter, disposes them on hide, and keeps one view active at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentScrollChipComponetData
{
    public ConfigEquipmentScrollChipInfo info;
    public BagType bagType;

    public EquipmentScrollChipComponetData(ConfigEquipmentScrollChipInfo info, BagType bagType)
    {
        this.info = info;
        this.bagType = bagType;
    }

    /// <summary>
    /// The fragment's item.
    /// </summary>
    public ItemStaticInfo ItemInfo
    {
        // This reads the item table on every access and does not cache the result.
        get { return ConfigManager.inst.DB_Items.GetItem(info.itemID); }
    }
}

/// <summary>
/// One fragment: its image, the owned count and a selection mark; a click reports it.
/// </summary>
public class EquipmentScrollChipComponent : MonoBehaviour
{
    public UITexture icon;
    public UILabel countLabel;
    public GameObject selected;
    public ConfigEquipmentScrollChipInfo chipInfo;
    public EquipmentScrollChipComponetData scrollChipComponentData;
    public Action<EquipmentScrollChipComponent> OnSelectedHandler;

    public bool Select
    {
        // This setter has no null check, so a chip view must have its selected mark assigned.
        set { selected.SetActive(value); }
    }

    public void FeedData(EquipmentScrollChipComponetData data)
    {
        scrollChipComponentData = data;
        chipInfo = data.info;
        BuilderFactory.Instance.Build(icon, data.ItemInfo.ImagePath);
        // The owned count is read from ItemBag only when FeedData runs, and nothing here updates
        // it afterwards.
        countLabel.text = ItemBag.Instance.GetItemCount(chipInfo.itemID).ToString();
    }

    void OnClick()
    {
        if (OnSelectedHandler != null)
            OnSelectedHandler(this);
    }
}

public class EquipmentScrollComponetData
{
    public ConfigEquipmentScrollInfo info;
    public BagType bagType;

    public EquipmentScrollComponetData(ConfigEquipmentScrollInfo info, BagType bagType)
    {
        this.info = info;
        this.bagType = bagType;
    }
}

/// <summary>
/// One scroll: its quality background, the equipment's image and the scroll's name; a click
/// reports it.
/// </summary>
public class EquipmentScrollComponent : MonoBehaviour
{
    public UITexture background;
    public UITexture icon;
    public UILabel nameLabel;
    public GameObject selected;
    public ConfigEquipmentScrollInfo scrollInfo;
    public Action<EquipmentScrollComponent> OnSelectedHandler;

    /// <summary>
    /// Marks the scroll selected, where the view has a mark.
    /// </summary>
    public bool Select
    {
        set
        {
            if (selected)
                selected.SetActive(value);
        }
    }

    public void FeedData(EquipmentScrollComponetData data)
    {
        scrollInfo = data.info;
        BuilderFactory.Instance.Build(background, scrollInfo.QualityImagePath);
        // The icon path depends on both the scroll and the bag type.
        BuilderFactory.Instance.Build(icon, scrollInfo.ImagePath(data.bagType));
        Utils.SetItemName(nameLabel, scrollInfo.itemID);
    }

    void OnClick()
    {
        if (OnSelectedHandler != null)
            OnSelectedHandler(this);
    }
}

/// <summary>
/// Lists scrolls and keeps one selected (current).
/// </summary>
public class EquipmentForgeContent : MonoBehaviour
{
    public UIGrid grid;
    public EquipmentScrollComponent template;
    public UIScrollView scrollView;
    public EquipmentScrollComponent current;
    /// <summary>
    /// Holds the config internal id of the last selected scroll. It starts at 0 and survives
    /// Dispose, so an Init without selectId picks the same scroll again if it is still listed.
    /// </summary>
    private int currentSelectInfoID;

    /// <summary>
    /// Rebuilds the list and selects selectId, else the one selected before, else the first.
    /// </summary>
    public void Init(BagType bagType, List<ConfigEquipmentScrollInfo> list, bool resetPosition = true, int selectId = -1)
    {
        Dispose();
        // A value of -1 keeps the remembered id. Any other id replaces it, even one the list
        // lacks, and then the first scroll is chosen.
        if (selectId != -1)
        {
            currentSelectInfoID = selectId;
        }
        List<EquipmentScrollComponent> components = new List<EquipmentScrollComponent>();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, template.gameObject);
            go.SetActive(true);
            EquipmentScrollComponent component = go.GetComponent<EquipmentScrollComponent>();
            component.OnSelectedHandler = OnSelectedHandler;
            component.FeedData(new EquipmentScrollComponetData(list[i], bagType));
            // Every clone starts deselected, whatever mark state the copied template had.
            component.Select = false;
            components.Add(component);
        }
        // Example: with id 7 remembered and scrolls 3, 7 and 9, scroll 7 is selected. With scrolls
        // 3 and 9 it falls back to 3. An empty list leaves current null and nothing selected.
        current = components.Find(c => c.scrollInfo.internalId == currentSelectInfoID);
        if (current == null && components.Count > 0)
        {
            current = components[0];
        }
        if (current != null)
        {
            // This passes current itself, so the handler clears and then sets the same mark and
            // stores its id.
            OnSelectedHandler(current);
        }
        grid.Reposition();
        if (resetPosition)
        {
            scrollView.ResetPosition();
        }
    }

    private void OnSelectedHandler(EquipmentScrollComponent selected)
    {
        // This reads current before replacing it, so the handler must not run while current is
        // null.
        current.Select = false;
        current = selected;
        current.Select = true;
        // Stored so that the next Init can find this scroll again among the newly built clones.
        currentSelectInfoID = selected.scrollInfo.internalId;
    }

    public void Dispose()
    {
        UIUtils.CleanGrid(grid);
        current = null;
    }
}

/// <summary>
/// The scroll treasury of one bag: the fragments view (ScrollChipContent) and the scrolls view
/// (ScrollContent), fragments first.
/// </summary>
public class EquipmentTreasuryDlg : UI.UIDialog
{
    public new class Parameter : UI.UIDialog.Parameter
    {
        public BagType bagType;
    }

    public ScrollChipContent scrollChipContent;
    public ScrollContent scrollContent;

    public override void OnShow(UIParameter orgParam)
    {
        base.OnShow(orgParam);
        // orgParam must be this dialog's Parameter; any other type makes the cast null and this
        // read throw.
        BagType bagType = (orgParam as Parameter).bagType;
        scrollChipContent.Init(bagType);
        scrollContent.Init(bagType);
        // Every show opens on the fragments view.
        ShowScrolls(false);
    }

    public override void OnHide(UIParameter orgParam)
    {
        scrollChipContent.Dispose();
        scrollContent.Dispose();
        base.OnHide(orgParam);
    }

    /// <summary>
    /// Switches to the scrolls view with that scroll (config id) selected.
    /// </summary>
    public void ViewScroll(int scrollId)
    {
        ShowScrolls(true);
        scrollContent.ViewScroll(scrollId);
    }

    private void ShowScrolls(bool show)
    {
        // The two views are set to opposite states, so only one of them is active after each call.
        scrollChipContent.gameObject.SetActive(!show);
        scrollContent.gameObject.SetActive(show);
    }
}
