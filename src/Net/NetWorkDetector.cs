using System;

/// <summary>
/// Reports restart errors and offers the player a restart or quit.
/// </summary>
public class NetWorkDetector
{
    public enum RestartErrorType
    {
        SDK,
        Logout_Start,
        Logout_Finish
    }

    static NetWorkDetector _instance;

    public static NetWorkDetector Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetWorkDetector();
            }
            return _instance;
        }
    }

    public bool IsReadyRestart()
    {
        throw new NotImplementedException();
    }

    public void SendRestartGameError2RUM(RestartErrorType type, string step, string message)
    {
        throw new NotImplementedException();
    }

    public void RestartOrQuitGame(string description, string title, Action onRestart)
    {
        throw new NotImplementedException();
    }
}

public class ToastManager
{
    static ToastManager _instance;

    public static ToastManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ToastManager();
            }
            return _instance;
        }
    }

    public void AddBasicToast(string key)
    {
        throw new NotImplementedException();
    }
}
