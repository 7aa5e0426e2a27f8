using UnityEngine;

namespace UI
{
    /// <summary>
    /// Base of every screen component; the manager hands it its parameter on show and hide.
    /// </summary>
    public class UIControler : MonoBehaviour
    {
        public class UIParameter
        {
        }

        public virtual void OnShow(UIParameter orgParam)
        {
        }

        public virtual void OnHide(UIParameter orgParam)
        {
        }
    }

    public class Popup : UIControler
    {
        public class PopupParameter : UIControler.UIParameter
        {
        }

        public int ID;
    }

    public class UIDialog : UIControler
    {
        public class Parameter : UIControler.UIParameter
        {
        }
    }
}

public class ChooseConfirmationBox : UI.Popup
{
    public enum ButtonState
    {
        OK_CENTER,
        OK_LEFT,
        OK_RIGHT
    }
}
