using System.Collections;

namespace DB
{
    /// <summary>
    /// The player's data as the server sent it, one table per kind.
    /// </summary>
    public class DBManager
    {
        static DBManager _inst;

        public static DBManager inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new DBManager();
                }
                return _inst;
            }
        }

        public DB_Item DB_Item = new DB_Item();
        public DB_Stats DB_Stats = new DB_Stats();
        public DB_Dragon DB_Dragon = new DB_Dragon();
        public DB_Artifact DB_Artifact = new DB_Artifact();
        public DB_Hero DB_hero = new DB_Hero();
        public DB_User DB_User = new DB_User();

        public Inventory GetInventory(BagType bagType)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Fills the tables from a server reply: each key present replaces or updates its table.
        /// </summary>
        public void UpdateDatas(Hashtable data)
        {
            if (data.ContainsKey("user"))
                DB_User.Update(data["user"] as Hashtable);
            if (data.ContainsKey("stats"))
                DB_Stats.Update(data["stats"] as Hashtable);
            if (data.ContainsKey("heroes"))
                DB_hero.Update(data["heroes"] as ArrayList);
            if (data.ContainsKey("dragons"))
                DB_Dragon.Update(data["dragons"] as ArrayList);
            if (data.ContainsKey("artifacts"))
                DB_Artifact.Update(data["artifacts"] as ArrayList);
            if (data.ContainsKey("items"))
                DB_Item.Update(data["items"] as ArrayList);
            if (data.ContainsKey("equipments"))
                UpdateInventories(data["equipments"] as Hashtable);
        }

        void UpdateInventories(Hashtable data)
        {
            throw new System.NotImplementedException();
        }
    }
}
