// Stand-in for the Google Analytics plug-in component: sends nothing, records what it was given
// in public lists that tests can read.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public class Event { public string Category, Action, Label; public long Value; }
    public class Item { public string TransactionId, Name, Sku, Category; public double Price; public long Quantity; }
    public class Transaction { public string TransactionId, Affiliation; public double Revenue, Tax, Shipping; }

    /// <summary>
    /// Each Log call appends one record and nothing here clears these lists, so a component kept
    /// across tests still holds the earlier records.
    /// </summary>
    public readonly List<Event> Events = new List<Event>();
    public readonly List<Item> Items = new List<Item>();
    public readonly List<Transaction> Transactions = new List<Transaction>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Events.Add(new Event { Category = eventCategory, Action = eventAction, Label = eventLabel, Value = value });
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity)
    {
        Items.Add(new Item { TransactionId = transID, Name = name, Sku = sku, Category = category, Price = price, Quantity = quantity });
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
    {
        Transactions.Add(new Transaction { TransactionId = transID, Affiliation = affiliation, Revenue = revenue, Tax = tax, Shipping = shipping });
    }
}
