// Stand-in for the Unibill billing plug-in. It reads the inventory text asset and answers every
// purchase unpaid: initiatePurchase fails on the next frame. Only a test's own call to
// CompletePurchase makes a purchase complete.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState
{
    SUCCESS,
    CRITICAL_ERROR
}

public class PurchasableItem
{
    public string Id;
    public string name;
}

namespace Unibill
{
    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem;
    }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem;
    }
}

public class Unibiller : MonoBehaviour
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;

    private static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
    private static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();
    private static Unibiller agent;
    private readonly Queue<PurchasableItem> answers = new Queue<PurchasableItem>();

    // Reads the inventory (by default the text asset unibillInventory.json): {"items": [{"id", "name"}]}.
    public static void Initialise(TextAsset inventory)
    {
        inventory = inventory ?? (TextAsset)Resources.Load("unibillInventory.json");
        items.Clear();
        using (JsonDocument doc = JsonDocument.Parse(inventory.text))
        {
            foreach (JsonElement e in doc.RootElement.GetProperty("items").EnumerateArray())
            {
                string id = e.GetProperty("id").GetString();
                items[id] = new PurchasableItem { Id = id, name = e.GetProperty("name").GetString() };
            }
        }
        if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
    }

    public static void initiatePurchase(string id, string developerPayload)
    {
        if (agent == null)
        {
            GameObject go = new GameObject("Unibiller");
            DontDestroyOnLoad(go);
            agent = go.AddComponent<Unibiller>();
        }
        agent.answers.Enqueue(Item(id));
        agent.Invoke("AnswerUnpaid", 0f);
    }

    // For tests only: the store reports the purchase of that item as paid.
    public static void CompletePurchase(string id)
    {
        PurchasableItem item = Item(id);
        purchases[id] = GetPurchaseCount(item) + 1;
        if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new Unibill.PurchaseEvent { PurchasedItem = item });
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        int count;
        return purchases.TryGetValue(item.Id, out count) ? count : 0;
    }

    private static PurchasableItem Item(string id)
    {
        PurchasableItem item;
        return items.TryGetValue(id, out item) ? item : new PurchasableItem { Id = id, name = id };
    }

    private void AnswerUnpaid()
    {
        PurchasableItem item = answers.Dequeue();
        Debug.Log("Unibill: purchase of " + item.Id + " not paid");
        if (onPurchaseFailed != null) onPurchaseFailed(new Unibill.PurchaseFailedEvent { PurchasedItem = item });
    }
}
