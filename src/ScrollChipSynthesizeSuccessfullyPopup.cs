/*
 * Popup shown after a scroll is combined from chips. It previews the resulting scroll and lets the
 * player view that scroll or combine the same chip again. OnShow copies the parameter fields, and
 * Init enables the combine button only when enough chips are still owned.
 */
using System;
using System.Collections;
using UnityEngine;
using DB;
using UI;

public class ScrollChipSynthesizeSuccessfullyPopup : UI.Popup
{
    public EquipmentScrollComponent scrollComponent;
    public UIButton synthesizeBtn;
    private ConfigEquipmentScrollInfo info;
    private ConfigEquipmentScrollChipInfo chipInfo;
    /// <summary>
    /// Passed on unchanged to each chained popup, so viewing still works after any number of
    /// repeated combines.
    /// </summary>
    private Action<int> OnViewScroll;
    private BagType bagType;
    private void Init()
    {
        scrollComponent.FeedData(new EquipmentScrollComponetData(info, bagType));
        int requiredValue = chipInfo.combineReqValue;
        int ownValue = ItemBag.Instance.GetItemCount(chipInfo.itemID);
        synthesizeBtn.isEnabled = requiredValue <= ownValue;
    }

    public class Parameter : UI.Popup.PopupParameter
    {
        public ConfigEquipmentScrollInfo scrollInfo;
        public ConfigEquipmentScrollChipInfo scrollChipInfo;
        public Action<int> OnViewScroll;
        public BagType bagType;
    }

    public override void OnShow(UI.UIControler.UIParameter orgParam)
    {
        base.OnShow(orgParam);
        // The parameter must be this popup's own Parameter type; any other type makes the cast
        // null and these field reads throw.
        info = (orgParam as Parameter).scrollInfo;
        chipInfo = (orgParam as Parameter).scrollChipInfo;
        OnViewScroll = (orgParam as Parameter).OnViewScroll;
        bagType = (orgParam as Parameter).bagType;
        Init();
    }
    public override void OnHide(UI.UIControler.UIParameter orgParam)
    {
        base.OnHide(orgParam);
    }
    public void OnCloseBtnClick()
    {
        UIManager.inst.ClosePopup(ID);
    }
    public void OnViewBtnClick()
    {
        // Closes first, then hands the scroll's config id to the caller's view callback if one was
        // given.
        UIManager.inst.ClosePopup(ID);
        if (OnViewScroll != null)
        {
            OnViewScroll(info.internalId);
        }
    }
    public void OnSynthesizeClick()
    {
        EquipmentManager.Instance.CombinScroll(bagType, chipInfo.internalId, 1, (ret, data) =>
        {
            if (ret)
            {
                // On success this popup closes and a new one opens with the new result and the
                // same chip and callback; on failure this popup stays open unchanged.
                UIManager.inst.ClosePopup(ID);
                Hashtable ht = data as Hashtable;
                ConfigEquipmentScrollInfo scrollInfo = ConfigManager.inst.GetEquipmentScroll(bagType).GetData(int.Parse(ht["item_property_id"].ToString()));
                UIManager.inst.OpenPopup("Equipment/SynthesizeSuccessfullyPopup", new ScrollChipSynthesizeSuccessfullyPopup.Parameter()
                {
                    bagType = bagType,
                    scrollInfo = scrollInfo,
                    scrollChipInfo = chipInfo,
                    OnViewScroll = OnViewScroll
                });
            }
        });
    }
}
