/*
 * Parameter types for the equipment enhance and forge dialogs, each naming the bag and the
 * selected equipment.
 */
using UI;

public class EquipmentEnhanceDlg : UIDialog
{
    public new class Parameter : UIDialog.Parameter
    {
        public BagType bagType;
        public long selectedEquipmentItemID;
    }
}

public class EquipmentForgeDlg : UIDialog
{
    public new class Parameter : UIDialog.Parameter
    {
        public BagType bagType;
        public int currentSelectInfoID;
    }
}
