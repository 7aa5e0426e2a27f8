using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's start. Created on the boot GameObject by the host; loads the settings, starts the
/// services, signs in, loads the player's data, then reports ready.
/// </summary>
public class GameEngine : MonoBehaviour
{
    public enum LoadMode
    {
        Deep,
        Lite
    }

    public enum GameMode
    {
        None,
        CityMode
    }

    /// <summary>
    /// The server action whose reply is the player's data.
    /// </summary>
    public const string LOAD_ACTION = "player:load";

    static GameEngine _instance;

    public static GameEngine Instance
    {
        get { return _instance; }
    }

    public GameMode CurrentGameMode { get; private set; }

    bool _ready;
    bool _loginTried;
    LoadMode _loading;
    LoadMode? _restart;

    public static bool IsReady()
    {
        return _instance && _instance._ready;
    }

    /// <summary>
    /// Reloads on the next frame: Deep runs the whole start again, Lite reloads the player's data.
    /// </summary>
    public void MarkRestartGame(LoadMode mode)
    {
        _restart = mode;
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Load(LoadMode.Deep);
    }

    void Update()
    {
        if (_restart.HasValue)
        {
            LoadMode mode = _restart.Value;
            _restart = null;
            Load(mode);
        }
    }

    /// <summary>
    /// Deep: the settings, logging and the oscillator (each once a run), skill effects, sign-in,
    /// then the player's data. Lite: the player's data alone.
    /// </summary>
    void Load(LoadMode mode)
    {
        _ready = false;
        _loading = mode;
        CurrentGameMode = GameMode.None;
        if (mode == LoadMode.Lite)
        {
            LoadPlayer();
            return;
        }
        if (!SettingReader.Instance.IsReady)
        {
            SettingReader.Instance.Load();
        }
        if (!LogPipeline.IsConsoleMode)
        {
            LogPipeline.Startup(LogPipeline.LogTarget.All);
            Application.logMessageReceived -= LogPipeline.Log;
            Application.logMessageReceived += LogPipeline.Log;
        }
        if (!Oscillator.IsAvailable)
        {
            gameObject.AddComponent<Oscillator>();
        }
        SkillEffectManager.Instance.Terminate();
        SkillEffectManager.Instance.Startup();
        _loginTried = false;
        AccountManager.Instance.Initialize(OnAccountInit);
    }

    /// <summary>
    /// Called each time a sign-in ends: a new session loads its player's data. When the start
    /// finds no open session the device's guest logs in once; a failed login after that (or
    /// while the game runs) is the sign-in's to report.
    /// </summary>
    void OnAccountInit(bool success)
    {
        if (success)
        {
            LoadPlayer();
        }
        else if (!_ready && !_loginTried)
        {
            _loginTried = true;
            AccountManager.Instance.Login();
        }
    }

    void LoadPlayer()
    {
        RequestManager.inst.SendRequest(LOAD_ACTION, null, OnPlayerLoaded, true);
    }

    /// <summary>
    /// The reply has already filled the player's tables; here the clock and the bound accounts.
    /// </summary>
    void OnPlayerLoaded(bool success, object reply)
    {
        if (!success)
        {
            return;
        }
        Hashtable data = (Hashtable)reply;
        NetServerTime.inst.SetServerTime(Convert.ToInt32(data["server_time"]));
        ArrayList accounts = data["accounts"] as ArrayList;
        if (accounts != null)
        {
            foreach (Hashtable account in accounts)
            {
                AccountManager.Instance.AddAccount(account["account_name"] as string, account["account_type"] as string, Convert.ToInt32(account["ctime"]));
            }
        }
        if (_loading == LoadMode.Deep)
        {
            PaymentManager.Instance.Initialize();
        }
        CurrentGameMode = GameMode.CityMode;
        _ready = true;
    }
}
