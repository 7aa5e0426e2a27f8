/*
 * Sells scrolls for wood the same way as the chip sale popup, and also builds the quality
 * background and the bag-specific scroll image, releasing both on hide. The wood label, recomputed
 * as sellWood times the chosen count, is also the reward amount that is queued before the sell
 * request and removed again if the request fails.
 */
using UnityEngine;
using DB;
using UI;

public class SellScrollPopup : SellItemBasePopup
{
    public UITexture background;
    public UILabel woodLabel;

    private ConfigEquipmentScrollInfo info;
    public override void OnProgressValueChanged(int count)
    {
        base.OnProgressValueChanged(count);
        woodLabel.text = (info.sellWood * count).ToString();
    }
    public void UpdateScrollInfo(ConfigEquipmentScrollInfo info)
    {
        this.info = info;
        BuilderFactory.Instance.Build(background, info.QualityImagePath);
        // Builds the image again from the scroll's bag-specific path, after the base Init built it
        // from the item info.
        BuilderFactory.Instance.Build(image, info.ImagePath(bagType));
        var itemInfo = ConfigManager.inst.DB_Items.GetItem(info.itemID);
        Utils.SetItemNormalBackground(background, itemInfo.Quality);
        woodLabel.text = (info.sellWood * progress.CurrentCount).ToString();
    }
    public override void OnHide(UI.UIControler.UIParameter orgParam)
    {
        BuilderFactory.Instance.Release(background);
        BuilderFactory.Instance.Release(image);
        base.OnHide(orgParam);
    }

    public void OnSellClick()
    {
        ResRewardsInfo.Data resData = new ResRewardsInfo.Data();
        resData.rt = ResRewardsInfo.ResType.Wood;
        resData.count = int.Parse(woodLabel.text);
        RewardsCollectionAnimator.Instance.Ress.Add(resData);

        //sell item
        ConfigEquipmentScrollInfo scroll = ConfigManager.inst.GetEquipmentScroll(bagType).GetDataByItemID(itemInfo.internalId);
        ItemBag.Instance.SellItem(scroll.internalId, progress.CurrentCount, (ret, value) =>
        {
            if(ret)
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
