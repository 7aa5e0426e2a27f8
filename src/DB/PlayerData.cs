using System;
using System.Collections;
using DB;
using UnityEngine;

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

    /// <summary>
    /// From the player's user record (uid, alliance_id); userData is that record in DB_User.
    /// </summary>
    public void Update(Hashtable user)
    {
        uid = Convert.ToInt64(user["uid"]);
        allianceId = Convert.ToInt64(user["alliance_id"]);
        userData = DBManager.inst.DB_User.Get(uid);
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

    /// <summary>
    /// From the player's city record: stronghold_level, k (the kingdom).
    /// </summary>
    public void Update(Hashtable city)
    {
        mStronghold.mLevel = Convert.ToInt32(city["stronghold_level"]);
        cityLocation.K = Convert.ToInt32(city["k"]);
    }
}

/// <summary>
/// The server's clock in seconds: the time the server last sent, plus the time elapsed since.
/// </summary>
public class NetServerTime
{
    static NetServerTime _inst;
    int _serverTime;
    float _receivedAt;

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
        get { return _serverTime + (int)(Time.realtimeSinceStartup - _receivedAt); }
    }

    public void SetServerTime(int serverTime)
    {
        _serverTime = serverTime;
        _receivedAt = Time.realtimeSinceStartup;
    }
}
