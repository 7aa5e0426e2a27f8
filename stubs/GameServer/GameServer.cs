// Stand-in for the game server: not rebuilt. An in-process server for one player, whose state is
// loaded from a JSON file (GAME_PLAYER_FILE, default stubs/player.json beside the program); it
// answers each action the game sends through RequestManager from that state.
using System;
using System.Collections;
using System.IO;
using System.Text.Json;

public class GameServer
{
    static GameServer _instance;

    public static GameServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameServer();
                _instance.Load(PlayerFile);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The player file: the GAME_PLAYER_FILE setting, else the sample beside the program.
    /// </summary>
    public static string PlayerFile
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("GAME_PLAYER_FILE");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(AppContext.BaseDirectory, "stubs", "player.json");
            return path;
        }
    }

    /// <summary>
    /// The player's state: the file's JSON as Hashtable / ArrayList trees.
    /// </summary>
    public Hashtable State { get; private set; }

    /// <summary>
    /// The actions received, in order, for the host to show.
    /// </summary>
    public ArrayList Received = new ArrayList();

    public void Load(string path)
    {
        State = (Hashtable)FromJson(File.ReadAllText(path));
    }

    /// <summary>
    /// Host control: starts over from a player file.
    /// </summary>
    public static void Reset(string path = null)
    {
        _instance = new GameServer();
        _instance.Load(path ?? PlayerFile);
    }

    /// <summary>
    /// Answers one action; false with an error reply when the action fails.
    /// </summary>
    public bool Handle(string action, Hashtable param, out object reply)
    {
        Received.Add(action);
        if (param == null)
            param = new Hashtable();
        switch (action)
        {
            default:
                reply = Error("unknown action " + action);
                return false;
        }
    }

    static Hashtable Error(string message)
    {
        Hashtable ht = new Hashtable();
        ht["errmsg"] = message;
        return ht;
    }

    Hashtable Section(string key)
    {
        Hashtable ht = State[key] as Hashtable;
        if (ht == null)
        {
            ht = new Hashtable();
            State[key] = ht;
        }
        return ht;
    }

    /// <summary>
    /// JSON text to Hashtable / ArrayList / string / int / long / double / bool trees.
    /// </summary>
    public static object FromJson(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            return Convert(doc.RootElement);
        }
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable ht = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    ht[p.Name] = Convert(p.Value);
                return ht;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Convert(item));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                int i;
                long l;
                if (e.TryGetInt32(out i))
                    return i;
                if (e.TryGetInt64(out l))
                    return l;
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
