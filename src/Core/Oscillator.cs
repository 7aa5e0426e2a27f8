using System;
using UnityEngine;

/// <summary>
/// Beats once a second for the game's timers; the start adds it to the boot object.
/// </summary>
public class Oscillator : MonoBehaviour
{
    static Oscillator _instance;

    public event Action<int> secondEvent;

    float _lastSecond;

    public static Oscillator Instance
    {
        get
        {
            if (!_instance)
            {
                GameObject go = new GameObject("Oscillator");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<Oscillator>();
            }
            return _instance;
        }
    }

    public static bool IsAvailable
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        _lastSecond = Time.time;
    }

    void Update()
    {
        while (Time.time - _lastSecond >= 1f)
        {
            _lastSecond += 1f;
            if (secondEvent != null)
                secondEvent(1);
        }
    }
}
