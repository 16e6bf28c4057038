// Stand-in for the studio's in-app store bridge: the store page only logs; nothing is ever purchased, so
// OnStorePurchasedCallback is never raised.
using UnityEngine;

public static class Store
{
    public delegate void EventPurchased();
    public static event EventPurchased OnStorePurchasedCallback;

    public static void ShowMainStore() { Debug.Log("Store.ShowMainStore()"); }

    public static bool IsPurchased() { return false; }
}
