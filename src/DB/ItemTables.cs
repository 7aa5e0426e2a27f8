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
        Dictionary<int, ItemData> datas = new Dictionary<int, ItemData>();

        /// <summary>
        /// The items the player owns.
        /// </summary>
        public IEnumerable<ItemData> Items
        {
            get { return datas.Values; }
        }

        /// <summary>
        /// Each row {internalId, count} sets that item's count (0 removes it), then raises
        /// onDataChanged or onDataRemoved with its id.
        /// </summary>
        public void Update(ArrayList data)
        {
            foreach (Hashtable row in data)
            {
                int internalId = Convert.ToInt32(row["internalId"]);
                int count = Convert.ToInt32(row["count"]);
                if (count > 0)
                {
                    datas[internalId] = new ItemData() { internalId = internalId, count = count };
                    if (onDataChanged != null)
                        onDataChanged(internalId);
                }
                else if (datas.Remove(internalId) && onDataRemoved != null)
                {
                    onDataRemoved(internalId);
                }
            }
        }

        public event Action<int> onDataChanged;
        public event Action<int> onDataRemoved;

        public ItemData Get(int internalId)
        {
            ItemData data;
            return datas.TryGetValue(internalId, out data) ? data : null;
        }
    }

    public class InventoryItemData
    {
        public long itemId;
        public int internalId;
    }

    /// <summary>
    /// The equipment the player owns in one bag, and the forged equipment (config ids) still
    /// waiting to be collected.
    /// </summary>
    public class Inventory
    {
        public List<InventoryItemData> items = new List<InventoryItemData>();
        public List<int> uncollected = new List<int>();

        /// <summary>
        /// Replaces the bag from {items: [{itemId, internalId}], uncollected: [internalId]}.
        /// </summary>
        public void Update(Hashtable data)
        {
            items.Clear();
            uncollected.Clear();
            foreach (Hashtable row in (data["items"] as ArrayList) ?? new ArrayList())
            {
                items.Add(new InventoryItemData() { itemId = Convert.ToInt64(row["itemId"]), internalId = Convert.ToInt32(row["internalId"]) });
            }
            foreach (object id in (data["uncollected"] as ArrayList) ?? new ArrayList())
            {
                uncollected.Add(Convert.ToInt32(id));
            }
        }

        public InventoryItemData GetMyItemByInternalID(int equipmentId)
        {
            return items.Find(item => item.internalId == equipmentId);
        }
    }
}
