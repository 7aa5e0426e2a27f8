/*
 * Shows the scroll chips held in a bag as a sorted, selectable grid, and fills a side panel for
 * the selected chip with its owned and required counts, its combine result, and combine and sell
 * actions. Init rebuilds everything from the item bag and the config, then subscribes to item data
 * changes so that any change or removal reruns Init with the remembered selection. The selection
 * is tracked both as the selected component and as its chip id, and only the id survives a
 * rebuild. Dispose must be called to drop the item subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DB;
using UI;
public class ScrollChipContent : MonoBehaviour
{
    public GameObject empty;
    public UIGrid grid;

    public EquipmentScrollChipComponent template;
    public UIScrollView scrollView;
    private List<EquipmentScrollChipComponent> contentList;
    private List<ConfigEquipmentScrollChipInfo> currentList;
    private EquipmentScrollChipComponent current;
    /// <summary>
    /// Chip id to reselect after a rebuild; it is updated on every selection change and in
    /// FeedCurrent.
    /// </summary>
    private int currentSelectInfoID;
    //left
    public EquipmentScrollChipComponent leftChip;

    public EquipmentScrollComponent scroll;
    public GameObject questionMark;
    public GameObject leftInfo;
    public Icon requireIcon;
    public UILabel descriptionLabel;
    public Icon tipIcon;
    public UIButton synthesizeBtn;

    private BagType bagType;
    public void Init(BagType bagType, int selectInfoID = -1)
    {
        ClearGrid();
        this.bagType = bagType;
        current = null;
        // Passing -1 keeps the previously remembered selection, which is how rebuilds from item
        // changes preserve it.
        if (selectInfoID != -1)
        {
            currentSelectInfoID = selectInfoID;
        }
        List<ConsumableItemData> list = ItemBag.Instance.GetConsumableScrollChipItems(bagType);
        currentList = new List<ConfigEquipmentScrollChipInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            // Each bag item is mapped to its chip config by item id.
            ConfigEquipmentScrollChipInfo info = ConfigManager.inst.GetEquipmentScrollChip(bagType).GetDataByItemID(list[i].internalId);
            currentList.Add(info);
        }
        Sort(currentList);
        empty.SetActive(currentList.Count == 0);
        leftInfo.SetActive(currentList.Count > 0);
        contentList = new List<EquipmentScrollChipComponent>();
        for (int i = 0; i < currentList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, template.gameObject);
            go.SetActive(true);
            EquipmentScrollChipComponent component = go.GetComponent<EquipmentScrollChipComponent>();
            component.OnSelectedHandler = OnSelectedHandler;
            contentList.Add(component);
            component.FeedData(new EquipmentScrollChipComponetData(currentList[i], bagType));
            // If no chip matches the remembered id, for example after the last of that chip was
            // used up, the first chip in sorted order is selected below.
            if (component.chipInfo.internalId == currentSelectInfoID)
            {
                current = component;
                current.Select = true;
            }
        }
        if (current == null && contentList.Count > 0)
        {
            current = contentList[0];
            current.Select = true;
        }
        if (current != null)
        {
            FeedCurrent();
        }
        // Layout is deferred by 0.01 seconds through Utils.ExecuteInSecs, so it runs after this
        // call returns rather than inside it.
        Utils.ExecuteInSecs(0.01f, () =>
        {
            grid.Reposition();
            scrollView.ResetPosition();
        });
        // Removing before adding keeps exactly one subscription per handler, because Init runs
        // again on every item change.
        DB.DBManager.inst.DB_Item.onDataChanged -= OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataChanged += OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataRemoved -= OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataRemoved += OnItemDataChanged;
    }
    public void Dispose()
    {
        DB.DBManager.inst.DB_Item.onDataChanged -= OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataRemoved -= OnItemDataChanged;
    }
    /// <summary>
    /// The item id is not used; any change or removal rebuilds the whole list.
    /// </summary>
    void OnItemDataChanged(int itemID)
    {
        Init(bagType, currentSelectInfoID);
    }
    private void OnSelectedHandler(EquipmentScrollChipComponent selected)
    {
        // Clicking the chip that is already selected does nothing; otherwise the old component is
        // deselected before the new one is marked.
        if (current != null && current.chipInfo.internalId != selected.chipInfo.internalId)
        {
            currentSelectInfoID = selected.chipInfo.internalId;
            current.Select = false;
            current = selected;
            current.Select = true;
            FeedCurrent();
        }
    }
    private void FeedCurrent()
    {
        leftChip.FeedData(new EquipmentScrollChipComponetData(current.chipInfo, bagType));

        // Example: a chip needing 10 with 7 owned gives the label "[FF0000]7[-]/10" in red and a
        // disabled combine button; with 10 owned the text is white and the button is enabled.
        int requiredValue = current.chipInfo.combineReqValue;
        int ownValue = ItemBag.Instance.GetItemCount(current.scrollChipComponentData.ItemInfo.internalId);

        string countColor = requiredValue > ownValue ? "[FF0000]" : "[FFFFFF]";
        string HaveCountLabel = countColor + ownValue + "[-]/" + requiredValue;

        requireIcon.FeedData(new IconData(current.scrollChipComponentData.ItemInfo.ImagePath, new string[] { HaveCountLabel }));

        synthesizeBtn.isEnabled = requiredValue <= ownValue;

        currentSelectInfoID = current.chipInfo.internalId;
        ConfigEquipmentScrollCombine config = ConfigManager.inst.GetEquipmentScrollChipCombine(bagType);
        // Exactly one combine target shows that scroll, its quality-colored name in the
        // description and a tappable tip; any other count shows the chip's own description and a
        // question mark, with the tip handlers cleared. With no target list, neither branch runs
        // and the panel keeps its previous state.
        if (config.GetCombineTarget(currentSelectInfoID) != null)
        {
            bool isComplete = config.GetCombineTarget(currentSelectInfoID).Count == 1;
            if (isComplete)
            {
                int scrollID = config.GetCombineTarget(currentSelectInfoID)[0];
                ConfigEquipmentScrollInfo scroll = ConfigManager.inst.GetEquipmentScroll(bagType).GetData(scrollID);
                int internalID = scroll.itemID;
                ItemStaticInfo itemInfo = ConfigManager.inst.DB_Items.GetItem(internalID);
                string color = EquipmentConst.QULITY_HEX_COLOR_MAP[scroll.quality];
                descriptionLabel.text = I2.Loc.ScriptLocalization.GetWithMultyContents("forge_armory_scroll_fragments_synthesize_description", true, new string[] { "[u][" + color + "]" + itemInfo.LocName + "[/u]" });
                // this. is required here because the local scroll config above shadows the field.
                this.scroll.gameObject.SetActive(true);
                questionMark.SetActive(false);
                this.scroll.FeedData(new EquipmentScrollComponetData(scroll, bagType));
                tipIcon.OnIconClickDelegate = OnIconClick;
                tipIcon.OnIconPressDelegate = OnIconPress;
                tipIcon.OnIconRelaseDelegate = OnIconRelease;
                // This boxed item id is what OnIconClick and OnIconPress unbox to show the tip.
                tipIcon.data = new IconData()
                {
                    Data = internalID
                };
            }
            else
            {
                descriptionLabel.text = current.scrollChipComponentData.ItemInfo.LocDescription;
                scroll.gameObject.SetActive(false);
                questionMark.SetActive(true);
                tipIcon.OnIconClickDelegate = null;
                tipIcon.OnIconPressDelegate = null;
                tipIcon.OnIconRelaseDelegate = null;
            }
        }
    }
    /// <summary>
    /// Only wired up in FeedCurrent's single-target case; the id comes from the IconData set there.
    /// </summary>
    private void OnIconClick(Icon icon)
    {
        IconData data = icon.data;
        if (data != null)
        {
            if (data.Data != null)
            {
                int internalId = (int)data.Data;
                Utils.ShowItemTip(internalId, tipIcon.transform);
            }
        }
    }

    /// <summary>
    /// A press starts a delayed tip for the same id, and OnIconRelease stops it.
    /// </summary>
    private void OnIconPress(Icon icon)
    {
        IconData data = icon.data;
        if (data != null)
        {
            if (data.Data != null)
            {
                int internalId = (int)data.Data;
                Utils.DelayShowTip(internalId, tipIcon.transform);
            }
        }
    }

    private void OnIconRelease(Icon icon)
    {
        Utils.StopShowItemTip();
    }
    private void ClearGrid()
    {
        UIUtils.CleanGrid(grid);
    }
    public void OnSynthesizeClick()
    {
        // Captured before the request, so the popup gets the chip that was combined even if an
        // item change rebuilds the list and replaces current before the callback runs.
        ConfigEquipmentScrollChipInfo chipConfig = current.chipInfo;
        EquipmentManager.Instance.CombinScroll(bagType, current.chipInfo.internalId, 1, (ret, data) =>
        {
            if (ret)
            {
                Hashtable ht = data as Hashtable;
                // The response Hashtable's item_property_id holds the resulting scroll's config
                // id; this line fails if the key is missing or its value is not an integer.
                ConfigEquipmentScrollInfo scrollInfo = ConfigManager.inst.GetEquipmentScroll(bagType).GetData(int.Parse(ht["item_property_id"].ToString()));
                UIManager.inst.OpenPopup("Equipment/SynthesizeSuccessfullyPopup", new ScrollChipSynthesizeSuccessfullyPopup.Parameter()
                {
                    bagType = bagType,
                    scrollInfo = scrollInfo,
                    scrollChipInfo = chipConfig,
                    OnViewScroll = (obj) =>
                    {
                        GetComponentInParent<EquipmentTreasuryDlg>().ViewScroll(obj);
                    }
                });
            }
        });
    }
    public void OnSellClick()
    {
        ItemStaticInfo itemInfo = ConfigManager.inst.DB_Items.GetItem(current.chipInfo.itemID);
        SellScrollChipPopup popup = UIManager.inst.OpenPopup("SellScrollChipPopup", new SellItemBasePopup.Parameter()
        {
            itemInfo = itemInfo,
            bagType = bagType
        }) as SellScrollChipPopup;
        // UpdateScrollChipInfo reads itemInfo and progress, which the popup sets in OnShow, so the
        // popup must already be shown when this runs.
        popup.UpdateScrollChipInfo(current.chipInfo);
    }
    private void Sort(List<ConfigEquipmentScrollChipInfo> list)
    {
        // Higher quality comes first, then higher level; for example quality 3 level 5, then
        // quality 3 level 2, then quality 2 level 9.
        list.Sort((x, y) =>
        {
            if (x.quality == y.quality)
            {
                return y.level.CompareTo(x.level);
            }
            else
            {
                return y.quality.CompareTo(x.quality);
            }
        });
    }
}
