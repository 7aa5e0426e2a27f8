/*
 * A singleton that holds the player's server data, with one table object per kind plus equipment
 * inventories keyed by bag. UpdateDatas routes each top-level key of a reply to the object that
 * owns it. A key absent from the reply leaves its table as it was, so partial replies only touch
 * what they carry. The "user" entry also feeds PlayerData, and "city" goes to CityManager rather
 * than to a table held here.
 */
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

        /// <summary>
        /// Bags are created on their first request, so GetInventory never returns null, and a bag
        /// never requested or sent is simply empty.
        /// </summary>
        System.Collections.Generic.Dictionary<BagType, Inventory> inventories = new System.Collections.Generic.Dictionary<BagType, Inventory>();

        public Inventory GetInventory(BagType bagType)
        {
            Inventory inventory;
            if (!inventories.TryGetValue(bagType, out inventory))
            {
                inventory = new Inventory();
                inventories[bagType] = inventory;
            }
            return inventory;
        }

        /// <summary>
        /// Fills the tables from a server reply: each key present replaces or updates its table.
        /// </summary>
        public void UpdateDatas(Hashtable data)
        {
            // DB_User must take the record first, because PlayerData.Update looks up its userData
            // in DB_User by uid. Swapping these two calls would leave userData stale, or null on
            // the first load.
            if (data.ContainsKey("user"))
            {
                DB_User.Update(data["user"] as Hashtable);
                PlayerData.inst.Update(data["user"] as Hashtable);
            }
            if (data.ContainsKey("city"))
                CityManager.inst.Update(data["city"] as Hashtable);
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

        /// <summary>
        /// Each bag present by name ("Hero", "DragonKnight") replaces that bag's equipment.
        /// </summary>
        void UpdateInventories(Hashtable data)
        {
            // Bags are matched by enum name, so a reply key must spell the BagType exactly, for
            // example "Hero". Bags missing from the reply keep their earlier contents.
            foreach (BagType bagType in System.Enum.GetValues(typeof(BagType)))
            {
                if (data.ContainsKey(bagType.ToString()))
                    GetInventory(bagType).Update(data[bagType.ToString()] as Hashtable);
            }
        }
    }
}
