// Stand-in for OpenIAB's OpenIABEventManager (global namespace): the static events through which the
// billing plugin answers. The stand-in store (OpenIAB.cs) posts its answers here; a hidden object that
// survives scene loads raises them from its Update, one frame after the call, on the Unity player loop.
// The restore events exist for OpenIABShopController's subscriptions; nothing here restores transactions.
using System;
using System.Collections.Generic;
using OnePF;
using UnityEngine;

public class OpenIABEventManager : MonoBehaviour
{
    private static OpenIABEventManager _instance;
    private static readonly Queue<Action> _pending = new Queue<Action>();

    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;
    public static event Action<string> transactionRestoredEvent;
    public static event Action restoreSucceededEvent;
    public static event Action<string> restoreFailedEvent;

    internal static void PostBillingSupported()
    {
        Post(() => billingSupportedEvent?.Invoke());
    }

    internal static void PostBillingNotSupported(string error)
    {
        Post(() => billingNotSupportedEvent?.Invoke(error));
    }

    internal static void PostQueryInventorySucceeded(Inventory inventory)
    {
        Post(() => queryInventorySucceededEvent?.Invoke(inventory));
    }

    internal static void PostQueryInventoryFailed(string error)
    {
        Post(() => queryInventoryFailedEvent?.Invoke(error));
    }

    internal static void PostPurchaseSucceeded(Purchase purchase)
    {
        Post(() => purchaseSucceededEvent?.Invoke(purchase));
    }

    internal static void PostPurchaseFailed(int errorCode, string error)
    {
        Post(() => purchaseFailedEvent?.Invoke(errorCode, error));
    }

    internal static void PostConsumePurchaseSucceeded(Purchase purchase)
    {
        Post(() => consumePurchaseSucceededEvent?.Invoke(purchase));
    }

    internal static void PostConsumePurchaseFailed(string error)
    {
        Post(() => consumePurchaseFailedEvent?.Invoke(error));
    }

    /// <summary>Queues an answer for the next Update; a world reset (the object destroyed) drops older answers.</summary>
    private static void Post(Action raise)
    {
        if (_instance == null)
        {
            _pending.Clear();
            var holder = new GameObject("OpenIABEventManager");
            DontDestroyOnLoad(holder);
            _instance = holder.AddComponent<OpenIABEventManager>();
        }
        _pending.Enqueue(raise);
    }

    private void Update()
    {
        // Answers posted by handlers run now wait for the next frame.
        var count = _pending.Count;
        for (var i = 0; i < count; i++)
        {
            _pending.Dequeue()();
        }
    }
}
