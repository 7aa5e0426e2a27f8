/*
 * Three keyed stores filled from server data: counters by name, user records by uid and hero
 * records by uid. Each Update writes records by key, so a new record replaces the earlier one with
 * the same key and the others stay; nothing is ever removed. Each Get returns null for an unknown
 * key instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
    public class StatsData
    {
        public string key;
        public int count;
    }

    /// <summary>
    /// The player's counters by key ("pay_count", "is_commented").
    /// </summary>
    public class DB_Stats
    {
        Dictionary<string, StatsData> _datas = new Dictionary<string, StatsData>();

        public void Update(Hashtable data)
        {
            foreach (DictionaryEntry entry in data)
            {
                StatsData stats = new StatsData();
                stats.key = entry.Key.ToString();
                // Convert.ToInt32 accepts any numeric type or numeric string the parser produces,
                // and a null value becomes 0.
                stats.count = Convert.ToInt32(entry.Value);
                _datas[stats.key] = stats;
            }
        }

        public StatsData Get(string key)
        {
            StatsData stats;
            _datas.TryGetValue(key, out stats);
            return stats;
        }
    }

    public class UserData
    {
        public long uid;
        public string userName;
        public string language;
    }

    public class DB_User
    {
        Dictionary<long, UserData> _datas = new Dictionary<long, UserData>();

        /// <summary>
        /// One user record: uid, userName, language.
        /// </summary>
        public void Update(Hashtable data)
        {
            UserData user = new UserData();
            // A missing uid converts to 0, so that record is stored under uid 0. A missing or
            // non-string userName or language becomes null.
            user.uid = Convert.ToInt64(data["uid"]);
            user.userName = data["userName"] as string;
            user.language = data["language"] as string;
            _datas[user.uid] = user;
        }

        public UserData Get(long uid)
        {
            UserData user;
            _datas.TryGetValue(uid, out user);
            return user;
        }
    }

    public class HeroData
    {
        public long uid;
    }

    public class DB_Hero
    {
        Dictionary<long, HeroData> _datas = new Dictionary<long, HeroData>();

        public void Update(ArrayList data)
        {
            // The foreach casts each element to Hashtable, so an element of any other type throws
            // InvalidCastException.
            foreach (Hashtable ht in data)
            {
                HeroData hero = new HeroData();
                hero.uid = Convert.ToInt64(ht["uid"]);
                _datas[hero.uid] = hero;
            }
        }

        public HeroData Get(long uid)
        {
            HeroData hero;
            _datas.TryGetValue(uid, out hero);
            return hero;
        }
    }
}
