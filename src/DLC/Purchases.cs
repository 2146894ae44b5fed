/*
 * Defines the store item with id no_ads as one shared static instance.
 */
using Soomla.Store;

namespace DLC.Purchases
{
    public class GoodOldPuzzlesStore
    {
        public static readonly VirtualItem NO_ADS = new VirtualItem("no_ads");
    }
}
