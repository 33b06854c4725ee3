// Stand-in for the app store's billing: it answers unpaid, so nothing is bought or owned, unless a
// test calls SetPaid(true); then a bought product is owned. Nothing else sets it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class StoreBilling
    {
        static bool paid;
        static readonly List<string> owned = new List<string>();

        public static void SetPaid(bool value)
        {
            paid = value;
            owned.Clear();
        }

        public static bool Buy(string productId)
        {
            if (paid && !owned.Contains(productId))
            {
                owned.Add(productId);
            }
            return paid;
        }

        public static string[] Owned()
        {
            return owned.ToArray();
        }
    }
}
