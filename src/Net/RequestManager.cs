using System;
using System.Collections;

/// <summary>
/// Sends the game's actions to the game server and calls back with (success, reply). A successful
/// reply's data is written to the player's tables before the callback runs.
/// </summary>
public class RequestManager
{
    static RequestManager _inst;

    public static RequestManager inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new RequestManager();
            }
            return _inst;
        }
    }

    public void SendRequest(string action, Hashtable param, Action<bool, object> callback, bool blockScreen)
    {
        object reply;
        bool success = GameServer.Instance.Handle(action, param, out reply);
        Hashtable data = reply as Hashtable;
        if (success && data != null)
        {
            DB.DBManager.inst.UpdateDatas(data);
        }
        else if (!success)
        {
            D.warn("[Request] " + action + " failed: " + (data != null ? data["errmsg"] : reply));
        }
        if (callback != null)
        {
            callback(success, reply);
        }
    }

    public void SendLoader(string action, Hashtable param, Action<bool, object> callback, bool blockScreen, bool showError)
    {
        SendRequest(action, param, callback, blockScreen);
    }
}
