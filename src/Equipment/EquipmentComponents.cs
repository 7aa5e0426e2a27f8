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

    public ItemStaticInfo ItemInfo
    {
        get { throw new NotImplementedException(); }
    }
}

public class EquipmentScrollChipComponent : MonoBehaviour
{
    public ConfigEquipmentScrollChipInfo chipInfo;
    public EquipmentScrollChipComponetData scrollChipComponentData;
    public Action<EquipmentScrollChipComponent> OnSelectedHandler;

    public bool Select
    {
        set { throw new NotImplementedException(); }
    }

    public void FeedData(EquipmentScrollChipComponetData data)
    {
        throw new NotImplementedException();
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

public class EquipmentScrollComponent : MonoBehaviour
{
    public ConfigEquipmentScrollInfo scrollInfo;

    public void FeedData(EquipmentScrollComponetData data)
    {
        throw new NotImplementedException();
    }
}

public class EquipmentForgeContent : MonoBehaviour
{
    public EquipmentScrollComponent current;

    public void Init(BagType bagType, List<ConfigEquipmentScrollInfo> list, bool resetPosition = true, int selectId = -1)
    {
        throw new NotImplementedException();
    }

    public void Dispose()
    {
        throw new NotImplementedException();
    }
}

public class EquipmentTreasuryDlg : UI.UIDialog
{
    public void ViewScroll(int scrollId)
    {
        throw new NotImplementedException();
    }
}
