/*
 * Sells scroll chips for wood: the wood label shows sellWood times the chosen count and updates as
 * the count changes. Selling queues the wood reward for the collection animation before the
 * request, then plays it and closes on success, or withdraws it on failure.
 */
using UnityEngine;
using DB;
using UI;

public class SellScrollChipPopup : SellItemBasePopup
{
    public UITexture background;
    public UILabel woodLabel;
    private ConfigEquipmentScrollChipInfo info;
    public override void OnProgressValueChanged(int count)
    {
        base.OnProgressValueChanged(count);
        // Example: sellWood 20 with 3 chosen shows 60.
        woodLabel.text = (info.sellWood * count).ToString();
    }

    /// <summary>
    /// Must be called before the count can change, because OnProgressValueChanged reads info.
    /// </summary>
    public void UpdateScrollChipInfo(ConfigEquipmentScrollChipInfo info)
    {
        this.info = info;
        Utils.SetItemNormalBackground(background, itemInfo.Quality);
        woodLabel.text = (info.sellWood * progress.CurrentCount).ToString();
    }

    public override void OnHide(UI.UIControler.UIParameter orgParam)
    {
        BuilderFactory.Instance.Release(background);
        base.OnHide(orgParam);
    }

    public void OnSellClick()
    {
        ResRewardsInfo.Data resData = new ResRewardsInfo.Data();
        resData.rt = ResRewardsInfo.ResType.Wood;
        // The reward amount is read back from the label, so it matches what the player last saw.
        resData.count = int.Parse(woodLabel.text);
        RewardsCollectionAnimator.Instance.Ress.Add(resData);

        //sell item
        ConfigEquipmentScrollChipInfo scrollChip = ConfigManager.inst.GetEquipmentScrollChip(bagType).GetDataByItemID(itemInfo.internalId);
        ItemBag.Instance.SellItem(scrollChip.internalId, progress.CurrentCount, (ret, value) =>
        {
            if (ret)
            {
                RewardsCollectionAnimator.Instance.CollectResource(false);
                UIManager.inst.ClosePopup(ID);
            }
            else
            {
                RewardsCollectionAnimator.Instance.Ress.Remove(resData);
            }
        });
    }
}
