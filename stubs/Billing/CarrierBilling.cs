// Stand-in for the carrier billing SDKs (China Telecom, China Unicom, T store, Olleh) and the
// platform store. Nothing is ever paid unless a test's own call sets PaysNext; each answer reaches
// the client as the native plugin's UnitySendMessage would: on the next frame, through the
// client's own callback, in the form the client parses.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarrierBilling
{
    public static readonly CarrierBilling ChinaTelecom = new CarrierBilling();
    public static readonly CarrierBilling ChinaUnicom = new CarrierBilling();
    public static readonly CarrierBilling TStore = new CarrierBilling();
    public static readonly CarrierBilling Olleh = new CarrierBilling();
    public static readonly CarrierBilling PlatformStore = new CarrierBilling();

    /// <summary>Set only by a test: the next order is paid.</summary>
    public bool PaysNext;
    public readonly List<string> Orders = new List<string>();

    // Nothing to set up here.
    public void Init() { }

    private bool Charge(string item)
    {
        Orders.Add(item);
        bool paid = PaysNext;
        PaysNext = false;
        return paid;
    }

    /// <summary>Answers OnResultPurchase with "1:code" when paid, "0:code" when not.</summary>
    public void Order(GameObject client, string itemCode)
    {
        Engine.SendMessageNextFrame(client, "OnResultPurchase", (Charge(itemCode) ? "1:" : "0:") + itemCode);
    }

    /// <summary>Answers OnResultPurchase with "appId:itemId" when paid, OnError with the item id when not.</summary>
    public void OrderForApp(GameObject client, string appId, string itemId)
    {
        if (Charge(itemId))
            Engine.SendMessageNextFrame(client, "OnResultPurchase", appId + ":" + itemId);
        else
            Engine.SendMessageNextFrame(client, "OnError", itemId);
    }

    /// <summary>The platform store answers its caller directly.</summary>
    public void Purchase(string itemId, Action<string, bool> answer)
    {
        answer(itemId, Charge(itemId));
    }
}
