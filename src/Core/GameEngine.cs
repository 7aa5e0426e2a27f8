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

    public static GameEngine Instance { get; private set; }

    public GameMode CurrentGameMode { get; private set; }

    public static bool IsReady()
    {
        throw new System.NotImplementedException();
    }

    public void MarkRestartGame(LoadMode mode)
    {
        throw new System.NotImplementedException();
    }
}
