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
            case "player:bindAccount":
                return BindAccount(param, out reply);
            case "player:unbindAccount":
                return UnbindAccount(param, out reply);
            case "player:unSubTopics":
                State["topics"] = new ArrayList();
                reply = new Hashtable();
                return true;
            case "player:checkShieldingPay":
                // The player's purchase policy (status, refresh_product_list, permitlist,
                // forbidden_platform, recharge_limit); none: an empty reply.
                Hashtable policy = State["purchase_policy"] as Hashtable;
                reply = policy != null ? policy.Clone() : new Hashtable();
                return true;
            case "Player:getPaymentLevel":
                reply = Reply("level", State["vip_level"] ?? 0);
                return true;
            case "UserIdentity:isRequired":
                reply = Reply("required", State["identity_required"] ?? 0);
                return true;
            case "player:patch":
                reply = new Hashtable();
                return true;
            case "Player:setPushToken":
                if (string.IsNullOrEmpty(param["push_token"] as string))
                {
                    reply = Error("no push_token");
                    return false;
                }
                State["push_token"] = param["push_token"];
                reply = new Hashtable();
                return true;
            case "player:load":
                // The player's whole state (accounts bound included) and the server's clock.
                Hashtable data = (Hashtable)State.Clone();
                data["server_time"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                reply = data;
                return true;
            case "equipment:combineScroll":
                return CombineScroll(param, out reply);
            case "item:sell":
                return SellItem(param, out reply);
            default:
                reply = Error("unknown action " + action);
                return false;
        }
    }

    static Hashtable Reply(string key, object value)
    {
        Hashtable ht = new Hashtable();
        ht[key] = value;
        return ht;
    }

    ArrayList Accounts
    {
        get
        {
            ArrayList list = State["accounts"] as ArrayList;
            if (list == null)
            {
                list = new ArrayList();
                State["accounts"] = list;
            }
            return list;
        }
    }

    /// <summary>
    /// Binds the social id (account_name) of account_type to the player, one account per type.
    /// </summary>
    bool BindAccount(Hashtable param, out object reply)
    {
        string name = param["account_name"] as string;
        string type = param["account_type"] as string;
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(type))
        {
            reply = Error("account_name and account_type are required");
            return false;
        }
        Accounts.Remove(FindAccount("account_type", type));
        Hashtable account = Reply("account_name", name);
        account["account_type"] = type;
        account["ctime"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Accounts.Add(account);
        reply = new Hashtable();
        return true;
    }

    bool UnbindAccount(Hashtable param, out object reply)
    {
        Hashtable account = FindAccount("account_name", param["account_name"] as string);
        if (account == null)
        {
            reply = Error("account not bound");
            return false;
        }
        Accounts.Remove(account);
        reply = new Hashtable();
        return true;
    }

    Hashtable FindAccount(string key, string value)
    {
        foreach (Hashtable account in Accounts)
        {
            if ((account[key] as string) == value)
                return account;
        }
        return null;
    }

    System.Random random = new System.Random();

    /// <summary>
    /// Combines count scrolls of the bag (bag_type) from the fragment chip_id (config id), taking
    /// combineReqValue fragments each; a fragment with several targets gives one of them. The reply
    /// names the scroll by config id in item_property_id.
    /// </summary>
    bool CombineScroll(Hashtable param, out object reply)
    {
        BagType bagType = (BagType)System.Convert.ToInt32(param["bag_type"]);
        int count = System.Convert.ToInt32(param["count"]);
        ConfigEquipmentScrollChipInfo chip = ConfigManager.inst.GetEquipmentScrollChip(bagType).GetData(System.Convert.ToInt32(param["chip_id"]));
        System.Collections.Generic.List<int> targets = chip == null ? null : ConfigManager.inst.GetEquipmentScrollChipCombine(bagType).GetCombineTarget(chip.internalId);
        if (targets == null || count < 1 || ItemCount(chip.itemID) < chip.combineReqValue * count)
        {
            reply = Error("not enough fragments to combine");
            return false;
        }
        ConfigEquipmentScrollInfo scroll = ConfigManager.inst.GetEquipmentScroll(bagType).GetData(targets[random.Next(targets.Count)]);
        Hashtable result = Reply("item_property_id", scroll.internalId);
        result["items"] = new ArrayList { AddItem(chip.itemID, -chip.combineReqValue * count), AddItem(scroll.itemID, count) };
        reply = result;
        return true;
    }

    /// <summary>
    /// Sells count of a scroll or fragment named by its config id (item_property_id) for its
    /// sellWood each, which goes to the player's wood.
    /// </summary>
    bool SellItem(Hashtable param, out object reply)
    {
        int id = System.Convert.ToInt32(param["item_property_id"]);
        int count = System.Convert.ToInt32(param["count"]);
        int itemId = 0;
        int wood = 0;
        foreach (BagType bagType in Enum.GetValues(typeof(BagType)))
        {
            ConfigEquipmentScrollInfo scroll = ConfigManager.inst.GetEquipmentScroll(bagType).GetData(id);
            ConfigEquipmentScrollChipInfo chip = ConfigManager.inst.GetEquipmentScrollChip(bagType).GetData(id);
            if (scroll != null || chip != null)
            {
                itemId = scroll != null ? scroll.itemID : chip.itemID;
                wood = scroll != null ? scroll.sellWood : chip.sellWood;
            }
        }
        if (itemId == 0 || count < 1 || ItemCount(itemId) < count)
        {
            reply = Error("cannot sell " + count + " of " + id);
            return false;
        }
        Hashtable resources = Section("resources");
        resources["wood"] = System.Convert.ToInt32(resources["wood"] ?? 0) + wood * count;
        reply = Reply("items", new ArrayList { AddItem(itemId, -count) });
        return true;
    }

    Hashtable FindItem(int itemId)
    {
        if (!(State["items"] is ArrayList))
            State["items"] = new ArrayList();
        foreach (Hashtable row in (ArrayList)State["items"])
        {
            if (System.Convert.ToInt32(row["internalId"]) == itemId)
                return row;
        }
        return null;
    }

    int ItemCount(int itemId)
    {
        Hashtable row = FindItem(itemId);
        return row == null ? 0 : System.Convert.ToInt32(row["count"]);
    }

    /// <summary>
    /// Changes the item's count by delta (none left: the row goes) and gives the row for the reply.
    /// </summary>
    Hashtable AddItem(int itemId, int delta)
    {
        Hashtable row = FindItem(itemId);
        if (row == null)
        {
            row = Reply("internalId", itemId);
            ((ArrayList)State["items"]).Add(row);
        }
        row["count"] = ItemCount(itemId) + delta;
        if ((int)row["count"] <= 0)
            ((ArrayList)State["items"]).Remove(row);
        return row;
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
