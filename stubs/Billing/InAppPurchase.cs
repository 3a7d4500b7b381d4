// Stand-in for the billing plug-in: its product record and the device's store. The store knows
// the products but no prices, answers on the next frame as a device would, takes no payment
// and restores nothing; only a test's own call (answersPaid) makes it charge and grant.
using System;
using System.Linq;
using UnityEngine;

namespace InAppPurchase
{
    public class IAPProduct
    {
        public string productId;
        public int productEnum;
        public string formattedPrice = "";
    }

    public static class Store
    {
        internal static bool answersPaid;

        static Store()
        {
            Engine.onReset += () => answersPaid = false;
        }

        public static void QueryInventory(string[] productIds, Action<IAPProduct[]> answer)
        {
            Engine.Print("store: query " + string.Join(", ", productIds));
            Engine.NextFrame(() => answer(productIds.Select(id => new IAPProduct { productId = id }).ToArray()));
        }

        public static void Purchase(string productId, Action<string> paid, Action<string> failed)
        {
            Engine.Print("store: purchase " + productId);
            Engine.NextFrame(() =>
            {
                if (answersPaid) paid(productId);
                else failed("The purchase was not paid.");
            });
        }

        public static void RestorePurchases(Action<string[]> restored)
        {
            Engine.Print("store: restore purchases");
            Engine.NextFrame(() => restored(new string[0]));
        }
    }
}
