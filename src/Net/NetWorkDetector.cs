using System;
using I2.Loc;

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

    /// <summary>
    /// A restart is in order only once the game is ready; before that it is reported.
    /// </summary>
    public bool IsReadyRestart()
    {
        return GameEngine.IsReady();
    }

    public void SendRestartGameError2RUM(RestartErrorType type, string step, string message)
    {
        D.warn("[RUM] restart error " + type + " at " + step + ": " + message);
    }

    /// <summary>
    /// Asks the player to restart (onRestart first, then a deep restart) or to quit the game.
    /// </summary>
    public void RestartOrQuitGame(string description, string title, Action onRestart)
    {
        string restart = ScriptLocalization.Get("network_error_restart", true);
        string quit = ScriptLocalization.Get("network_error_quit", true);
        UI.UIManager.inst.ShowConfirmationBox(title, description, restart, quit, ChooseConfirmationBox.ButtonState.OK_LEFT, delegate
        {
            if (onRestart != null)
            {
                onRestart();
            }
            GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Deep);
        }, UnityEngine.Application.Quit, null);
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

    /// <summary>
    /// Shows the localised text of key as a toast.
    /// </summary>
    public void AddBasicToast(string key)
    {
        UI.UIManager.inst.toast.Show(ScriptLocalization.Get(key, true), null, 4f, false);
    }
}
