// Stand-in for the billing library (Soomla.Store): item balances kept in memory for the run.
// Nothing is paid here: an item's balance is 0 until GiveItem grants it.
using System.Collections.Generic;

namespace Soomla.Store
{
    public class VirtualItem
    {
        public string ItemId;

        public VirtualItem(string itemId)
        {
            ItemId = itemId;
        }
    }

    public static class StoreInventory
    {
        private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId)
        {
            int balance;
            balances.TryGetValue(itemId, out balance);
            return balance;
        }

        public static void GiveItem(string itemId, int amount)
        {
            balances[itemId] = GetItemBalance(itemId) + amount;
        }
    }
}
