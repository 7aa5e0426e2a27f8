using System;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Opens and closes the game's screens, each from its view under Resources.
    /// </summary>
    public class UIManager
    {
        static UIManager _inst;

        public static UIManager inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new UIManager();
                }
                return _inst;
            }
        }

        public Toast toast = new Toast();
        public PriorityPopupQueue priorityPopupQueue = new PriorityPopupQueue();

        public Popup OpenPopup(string name, Popup.PopupParameter param)
        {
            throw new NotImplementedException();
        }

        public void ClosePopup(int id)
        {
            throw new NotImplementedException();
        }

        public UIDialog OpenDlg(string name, UIDialog.Parameter param, bool a = true, bool b = true, bool c = true)
        {
            throw new NotImplementedException();
        }

        public void CloseDlg()
        {
            throw new NotImplementedException();
        }

        public void ShowManualBlocker()
        {
            throw new NotImplementedException();
        }

        public void HideManualBlocker()
        {
            throw new NotImplementedException();
        }

        public void ShowConfirmationBox(string title, string content, string ok, string cancel, ChooseConfirmationBox.ButtonState state, Action onOk, Action onCancel, Action onClose)
        {
            throw new NotImplementedException();
        }
    }

    public class Toast
    {
        public void Show(string message, Action onClick, float duration, bool queue)
        {
            throw new NotImplementedException();
        }
    }

    public class PriorityPopupQueue
    {
        public void OpenPopup(string name, Popup.PopupParameter param, int priority)
        {
            throw new NotImplementedException();
        }
    }
}
