/*
 * Creates screens from Resources prefabs under a root that is made lazily. Each popup gets an
 * increasing id and keeps its parameter, so OnHide receives the one OnShow got. Every close asks
 * PriorityPopupQueue to open the next waiting popup, and the queue opens it only once no live
 * popup remains. One dialog is shown at a time. The manual blocker is a nesting counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Opens and closes the game's screens, each from its view at Resources "UI/" + name, under one
    /// UI root object.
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

        private GameObject _root;
        /// <summary>
        /// Pre-incremented in OpenPopup, so the first popup gets ID 1 and later ones get increasing
        /// values.
        /// </summary>
        private int _nextId = 0;
        private List<Popup> _popups = new List<Popup>();
        private Dictionary<int, UIControler.UIParameter> _popupParams = new Dictionary<int, UIControler.UIParameter>();
        private UIControler.UIParameter _dlgParam;
        private int _blockerCount = 0;

        /// <summary>The popups shown, oldest first.</summary>
        public List<Popup> Popups
        {
            get
            {
                // The check `!p` uses Unity's null check, which drops popups whose objects were
                // destroyed elsewhere, so the queue does not wait on dead popups.
                _popups.RemoveAll(p => !p);
                return _popups;
            }
        }

        /// <summary>The dialog shown, or null.</summary>
        public UIDialog CurrentDlg { get; private set; }

        public bool IsManualBlockerShown
        {
            get
            {
                return _blockerCount > 0;
            }
        }

        GameObject Root
        {
            get
            {
                // The root is recreated if the earlier root object was destroyed.
                if (!_root)
                {
                    _root = new GameObject("UIRoot");
                }
                return _root;
            }
        }

        T Create<T>(string name) where T : UIControler
        {
            GameObject prefab = Resources.Load("UI/" + name) as GameObject;
            if (prefab == null)
            {
                D.error("[UIManager] no view UI/" + name);
                // Callers return null in turn, so a missing view opens nothing and records
                // nothing.
                return null;
            }
            return NGUITools.AddChild(Root, prefab).GetComponent<T>();
        }

        public Popup OpenPopup(string name, Popup.PopupParameter param)
        {
            Popup popup = Create<Popup>(name);
            if (popup == null)
                return null;
            popup.ID = ++_nextId;
            _popups.Add(popup);
            _popupParams[popup.ID] = param;
            popup.OnShow(param);
            return popup;
        }

        public void ClosePopup(int id)
        {
            // The lookup searches _popups directly, so an entry whose object was destroyed is
            // still found and removed. The `if (popup)` check below then skips OnHide for it.
            Popup popup = _popups.Find(p => p.ID == id);
            if (popup == null)
                return;
            _popups.Remove(popup);
            // The parameter is read before it is removed so that OnHide gets the same object that
            // OnShow got.
            UIControler.UIParameter param = _popupParams[id];
            _popupParams.Remove(id);
            if (popup)
            {
                popup.OnHide(param);
                UnityEngine.Object.Destroy(popup.gameObject);
            }
            // This runs on every close, and OpenNext itself checks for remaining popups. With two
            // popups shown, closing one leaves one, so the queue keeps waiting.
            priorityPopupQueue.OpenNext();
        }

        /// <summary>One dialog at a time: a new one replaces the one shown.</summary>
        public UIDialog OpenDlg(string name, UIDialog.Parameter param, bool a = true, bool b = true, bool c = true)
        {
            // The old dialog is hidden with its own parameter before _dlgParam is overwritten. If
            // the new view is missing, no dialog remains shown.
            CloseDlg();
            UIDialog dlg = Create<UIDialog>(name);
            if (dlg == null)
                return null;
            CurrentDlg = dlg;
            _dlgParam = param;
            dlg.OnShow(param);
            return dlg;
        }

        public void CloseDlg()
        {
            UIDialog dlg = CurrentDlg;
            // CurrentDlg is already null while the old dialog's OnHide runs.
            CurrentDlg = null;
            if (dlg)
            {
                dlg.OnHide(_dlgParam);
                UnityEngine.Object.Destroy(dlg.gameObject);
            }
        }

        public void ShowManualBlocker()
        {
            // Requests nest: two shows need two hides before IsManualBlockerShown turns false.
            _blockerCount++;
        }

        public void HideManualBlocker()
        {
            // Extra hides are ignored, so the count never drops below zero.
            if (_blockerCount > 0)
                _blockerCount--;
        }

        public void ShowConfirmationBox(string title, string content, string ok, string cancel, ChooseConfirmationBox.ButtonState state, Action onOk, Action onCancel, Action onClose)
        {
            ChooseConfirmationBox.Parameter param = new ChooseConfirmationBox.Parameter();
            param.title = title;
            param.content = content;
            param.ok = ok;
            param.cancel = cancel;
            param.state = state;
            param.onOk = onOk;
            param.onCancel = onCancel;
            param.onClose = onClose;
            // This opens directly rather than through priorityPopupQueue, so it appears even while
            // other popups are shown.
            OpenPopup("ChooseConfirmationBox", param);
        }
    }

    /// <summary>
    /// Short messages over the screen; keeps each one shown, in order.
    /// </summary>
    public class Toast
    {
        public readonly List<string> Shown = new List<string>();

        public void Show(string message, Action onClick, float duration, bool queue)
        {
            // Every message is recorded in call order.
            Shown.Add(message);
            Debug.Log("[Toast] " + message);
        }
    }

    /// <summary>
    /// Popups that wait their turn: one opens at once when no popup is shown, else when the shown
    /// ones have closed, the highest priority first (in order of arrival among equals).
    /// </summary>
    public class PriorityPopupQueue
    {
        class Entry
        {
            public string name;
            public Popup.PopupParameter param;
            public int priority;
        }

        private List<Entry> _waiting = new List<Entry>();

        public void OpenPopup(string name, Popup.PopupParameter param, int priority)
        {
            Entry entry = new Entry();
            entry.name = name;
            entry.param = param;
            entry.priority = priority;
            // The new entry goes before the first entry of lower priority. With waiting priorities
            // [5,3], a new 3 finds no lower entry, gets -1 and is appended: [5,3,3]. A new 4 then
            // lands at index 1: [5,4,3,3].
            int i = _waiting.FindIndex(e => e.priority < priority);
            _waiting.Insert(i < 0 ? _waiting.Count : i, entry);
            // The entry opens at once if no popup is shown.
            OpenNext();
        }

        internal void OpenNext()
        {
            if (_waiting.Count == 0 || UIManager.inst.Popups.Count > 0)
                return;
            // The head entry has the highest priority and, among equals, arrived first.
            Entry entry = _waiting[0];
            _waiting.RemoveAt(0);
            // The entry leaves the queue before it opens. When its popup later closes, ClosePopup
            // calls OpenNext again for the following entry.
            UIManager.inst.OpenPopup(entry.name, entry.param);
        }
    }
}
