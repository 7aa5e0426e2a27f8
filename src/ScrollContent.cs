/*
 * Lists the scrolls held in a bag, sorted, through an EquipmentForgeContent, or shows an empty
 * placeholder when there are none, and rebuilds on any item data change or removal. The click
 * actions work on the content's current scroll: they go to enhancing or forging its equipment, or
 * sell it. Dispose drops the item subscriptions and disposes the content.
 */
using System.Collections.Generic;
using UnityEngine;
using DB;
using UI;
public class ScrollContent : MonoBehaviour
{
    public EquipmentForgeContent content;
    public GameObject empty;
    private List<ConfigEquipmentScrollInfo> currentList;
    private BagType bagType;
    public void Init(BagType bagType)
    {
        this.bagType = bagType;
        List<ConsumableItemData> scrolls = ItemBag.Instance.GetConsumableScrollItems(bagType);
        currentList = new List<ConfigEquipmentScrollInfo>();
        for (int i = 0; i < scrolls.Count; i++)
        {
            ConfigEquipmentScrollInfo info = ConfigManager.inst.GetEquipmentScroll(bagType).GetDataByItemID(scrolls[i].internalId);
            currentList.Add(info);
        }
        Sort(currentList);
        empty.SetActive(currentList.Count == 0);
        content.gameObject.SetActive(currentList.Count > 0);
        // The content is only initialized when there is at least one scroll, so with none it keeps
        // its earlier data while hidden.
        if (currentList.Count > 0)
            content.Init(this.bagType, currentList);
        DB.DBManager.inst.DB_Item.onDataChanged -= OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataChanged += OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataRemoved -= OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataRemoved += OnItemDataChanged;
    }

    /// <summary>
    /// Re-initializes the content over the list from the latest Init, with targetSelectInfoID
    /// selected.
    /// </summary>
    public void ViewScroll(int targetSelectInfoID)
    {
        content.Init(bagType, currentList, false, targetSelectInfoID);
    }

    void OnItemDataChanged(int itemID)
    {
        Init(bagType);
    }

    public void Dispose()
    {
        DB.DBManager.inst.DB_Item.onDataChanged -= OnItemDataChanged;
        DB.DBManager.inst.DB_Item.onDataRemoved -= OnItemDataChanged;
        content.Dispose();
    }

    public void OnGogoForgeClick()
    {
        // If the player owns the scroll's equipment, the enhance dialog for the bag type opens on
        // it. Otherwise the dialog is closed when uncollected equipment exists, and if there is
        // none the forge dialog opens with this scroll preselected.
        var equipment = DBManager.inst.GetInventory(bagType).GetMyItemByInternalID(content.current.scrollInfo.equipmenID);
        if (equipment != null)
        {
            UIManager.inst.OpenDlg(bagType == BagType.Hero ? "Equipment/EquipmentEnhanceDlg" : "Equipment/DragonKnightEquipmentEnhanceDialog",
                new EquipmentEnhanceDlg.Parameter()
                {
                    bagType = bagType,
                    selectedEquipmentItemID = equipment.itemId,
                });
        }
        else if (EquipmentManager.Instance.HasUnCollectedEquipment(bagType))
        {
            UIManager.inst.CloseDlg();
        }
        else
        {
            UIManager.inst.OpenDlg(bagType == BagType.Hero ? "Equipment/EquipmentForgeDlg" : "Equipment/DragonKnightEquipmentForgeDialog",
                new EquipmentForgeDlg.Parameter
                {
                    bagType = bagType,
                    currentSelectInfoID = content.current.scrollInfo.internalId
                });
        }
    }
    public void OnSellClick()
    {
        ItemStaticInfo itemInfo = ConfigManager.inst.DB_Items.GetItem(content.current.scrollInfo.itemID);
        SellScrollPopup popup = UIManager.inst.OpenPopup("SellScrollPopup", new SellItemBasePopup.Parameter()
        {
            bagType = bagType,
            itemInfo = itemInfo
        }) as SellScrollPopup;
        // UpdateScrollInfo reads state that the popup sets in OnShow, so the popup must already be
        // shown when this runs.
        popup.UpdateScrollInfo(content.current.scrollInfo);
    }
    private void Sort(List<ConfigEquipmentScrollInfo> list)
    {
        // Order is equipment type ascending, then quality descending, then minimum hero level
        // descending, then tendency ascending; for example, two type 1 items of equal quality with
        // level minimums 20 and 10 put 20 first. The equipment config is looked up twice per
        // comparison.
        list.Sort((x, y) =>
        {
            ConfigEquipmentMainInfo xInfo = ConfigManager.inst.GetEquipmentMain(bagType).GetData(x.equipmenID);
            ConfigEquipmentMainInfo yInfo = ConfigManager.inst.GetEquipmentMain(bagType).GetData(y.equipmenID);
            if (xInfo.type == yInfo.type)
            {
                if (xInfo.quality == yInfo.quality)
                {
                    if (xInfo.heroLevelMin == yInfo.heroLevelMin)
                    {
                        return xInfo.tendency.CompareTo(yInfo.tendency);
                    }
                    else
                    {
                        return yInfo.heroLevelMin.CompareTo(xInfo.heroLevelMin);
                    }
                }
                else
                {
                    return yInfo.quality.CompareTo(xInfo.quality);
                }
            }
            else
            {
                return xInfo.type.CompareTo(yInfo.type);
            }
        });
    }
}
