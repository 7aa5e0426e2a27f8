using DB;

/// <summary>
/// Who the player is and where the city stands, from the load reply.
/// </summary>
public class PlayerData
{
    static PlayerData _inst;

    public static PlayerData inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new PlayerData();
            }
            return _inst;
        }
    }

    public long uid;
    public long allianceId;
    public UserData userData;

    public UserData hostPlayer
    {
        get { return userData; }
    }

    public CityManager CityData
    {
        get { return CityManager.inst; }
    }

    public CityManager playerCityData
    {
        get { return CityManager.inst; }
    }
}

/// <summary>
/// The player's city: the stronghold and its place on the map.
/// </summary>
public class CityManager
{
    public class Building
    {
        public int mLevel;
    }

    public class Location
    {
        public int K;
        public int X;
        public int Y;
    }

    static CityManager _inst;

    public static CityManager inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new CityManager();
            }
            return _inst;
        }
    }

    public Building mStronghold = new Building();
    public Location cityLocation = new Location();
}

public class NetServerTime
{
    static NetServerTime _inst;

    public static NetServerTime inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new NetServerTime();
            }
            return _inst;
        }
    }

    public int ServerTimestamp
    {
        get { throw new System.NotImplementedException(); }
    }
}
