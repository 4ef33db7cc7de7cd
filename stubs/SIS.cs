// Stand-in for Simple IAP System (SIS), the in-app purchase package. There is no store here: every
// product answers unpaid unless a test's own call sets a purchase. Funds are kept in PlayerPrefs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

        /// <summary>For tests only: nothing in the game or the host buys.</summary>
        public static void SetPurchase(string id, int amount) => purchases[id] = amount;
        public static int GetPurchase(string id) => purchases.TryGetValue(id, out var n) ? n : 0;
        public static bool isPurchased(string id) => GetPurchase(id) > 0;

        public static int GetFunds(string currency) => PlayerPrefs.GetInt("funds_" + currency);
        public static void SetFunds(string currency, int value) => PlayerPrefs.SetInt("funds_" + currency, value);
        public static void IncreaseFunds(string currency, int value) => SetFunds(currency, GetFunds(currency) + value);
    }

    public class IAPObject
    {
        public string id, description, realPrice;
        public Sprite icon;
    }

    /// <summary>Holds the product list that the scene gives it.</summary>
    public class IAPManager : MonoBehaviour
    {
        public IAPObject[] products;

        public static IAPObject GetIAPObject(string id) =>
            Object.FindObjectOfType<IAPManager>()?.products.FirstOrDefault(p => p.id == id);
    }
}
