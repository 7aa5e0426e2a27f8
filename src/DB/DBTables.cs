using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
    public class ItemData
    {
        public int internalId;
        public int count;
    }

    public class DB_Item
    {
        public void Update(ArrayList data)
        {
            throw new NotImplementedException();
        }

        public event Action<int> onDataChanged;
        public event Action<int> onDataRemoved;

        public ItemData Get(int internalId)
        {
            throw new NotImplementedException();
        }
    }

    public class StatsData
    {
        public string key;
        public int count;
    }

    public class DB_Stats
    {
        public void Update(Hashtable data)
        {
            throw new NotImplementedException();
        }

        public StatsData Get(string key)
        {
            throw new NotImplementedException();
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
        public void Update(Hashtable data)
        {
            throw new NotImplementedException();
        }

        public UserData Get(long uid)
        {
            throw new NotImplementedException();
        }
    }

    public class HeroData
    {
        public long uid;
    }

    public class DB_Hero
    {
        public void Update(ArrayList data)
        {
            throw new NotImplementedException();
        }

        public HeroData Get(long uid)
        {
            throw new NotImplementedException();
        }
    }

    public class DragonSkills
    {
        public List<int> GetSkillBar(string type)
        {
            throw new NotImplementedException();
        }
    }

    public class DragonData
    {
        public long Uid;
        public int tendency;
        public int Level;
        public DragonSkills Skills = new DragonSkills();

        public int GetSkillGroupStarLevel(int skillGroupId)
        {
            throw new NotImplementedException();
        }
    }

    public class DB_Dragon
    {
        public void Update(ArrayList data)
        {
            throw new NotImplementedException();
        }

        public DragonData Get(long uid)
        {
            throw new NotImplementedException();
        }
    }

    public class DB_Artifact
    {
        public void Update(ArrayList data)
        {
            throw new NotImplementedException();
        }

        public int GetExtarLevel(long dragonUid, int skillGroupId)
        {
            throw new NotImplementedException();
        }
    }

    public class InventoryItemData
    {
        public long itemId;
        public int internalId;
    }

    /// <summary>
    /// The equipment the player owns in one bag.
    /// </summary>
    public class Inventory
    {
        public InventoryItemData GetMyItemByInternalID(int equipmentId)
        {
            throw new NotImplementedException();
        }
    }
}
