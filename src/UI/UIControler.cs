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

/// <summary>
/// A question with an OK button alone in the centre (OK_CENTER) or OK on the left and cancel on the
/// right (OK_LEFT); each button closes the box, then calls its action.
/// </summary>
public class ChooseConfirmationBox : UI.Popup
{
    public enum ButtonState
    {
        OK_CENTER,
        OK_LEFT
    }

    public class Parameter : UI.Popup.PopupParameter
    {
        public string title;
        public string content;
        public string ok;
        public string cancel;
        public ButtonState state;
        public System.Action onOk;
        public System.Action onCancel;
        public System.Action onClose;
    }

    public UILabel titleLabel;
    public UILabel contentLabel;
    public UILabel okLabel;
    public UILabel cancelLabel;
    public GameObject okButton;
    public GameObject cancelButton;

    private Parameter _param;

    public override void OnShow(UIParameter orgParam)
    {
        _param = orgParam as Parameter;
        titleLabel.text = _param.title;
        contentLabel.text = _param.content;
        okLabel.text = _param.ok;
        cancelLabel.text = _param.cancel;
        cancelButton.SetActive(_param.state != ButtonState.OK_CENTER);
        float x = _param.state == ButtonState.OK_CENTER ? 0f : -150f;
        okButton.transform.localPosition = new Vector3(x, okButton.transform.localPosition.y, 0f);
    }

    public void OnOkClick()
    {
        Close(_param.onOk);
    }

    public void OnCancelClick()
    {
        Close(_param.onCancel);
    }

    public void OnCloseClick()
    {
        Close(_param.onClose);
    }

    void Close(System.Action action)
    {
        UI.UIManager.inst.ClosePopup(ID);
        if (action != null)
        {
            action();
        }
    }
}
