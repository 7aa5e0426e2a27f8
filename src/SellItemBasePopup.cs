/*
 * Base popup for selling an item. OnShow takes the item and bag type, and Init shows the owned
 * count, the item image and name, and sets up the quantity bar. Subclasses extend UpdateUI and
 * OnProgressValueChanged, and the sell button is enabled only while the chosen count is above
 * zero.
 */
using UnityEngine;
using DB;
using UI;

public class SellItemBasePopup : UI.Popup
{
    public StandardProgressBar progress;
    public UILabel ownLabel;
    public UITexture image;
    public UILabel itemNameLabel;
    public UIButton sellBtn;
    public ItemStaticInfo itemInfo;
    public BagType bagType;
    public class Parameter : UI.Popup.PopupParameter
    {
        public ItemStaticInfo itemInfo;
        public BagType bagType;
    }
    private void Init()
    {
        int own = ItemBag.Instance.GetItemCount(itemInfo.internalId);
        // Example: with 5 owned the label shows "/5" beside the bar.
        ownLabel.text = "/" + own;
        progress.Init(1, own);
        BuilderFactory.Instance.Build(image, itemInfo.ImagePath);
        Utils.SetItemName(itemNameLabel, itemInfo.internalId);
        progress.onValueChanged += OnProgressValueChanged;
        UpdateUI();
        sellBtn.isEnabled = progress.CurrentCount > 0;
    }

    public virtual void UpdateUI()
    {

    }
    public virtual void OnProgressValueChanged(int count)
    {
        sellBtn.isEnabled = progress.CurrentCount > 0;
    }
    public override void OnShow(UI.UIControler.UIParameter orgParam)
    {
        base.OnShow(orgParam);
        itemInfo = (orgParam as Parameter).itemInfo;
        bagType = (orgParam as Parameter).bagType;
        Init();
    }
    public override void OnHide(UI.UIControler.UIParameter orgParam)
    {
        // Releases the image built in Init before the base hides the popup.
        BuilderFactory.Instance.Release(image);
        base.OnHide(orgParam);
    }
    public void OnCloseBtnClick()
    {
        UIManager.inst.ClosePopup(ID);
    }
}
