// Stand-in for the China Mobile billing SDK that ChinaIAPController wraps. Orders are unpaid unless
// a test's own call sets PaysNext; answers come on the next frame through the controller's callbacks
// as "key:value;" messages.
using System.Collections.Generic;
using UnityEngine;

public static class ChinaMobileBilling
{
    public const int Ok = 0, InitFailed = 1, Unpaid = 2, NotFound = 3;
    private static readonly Dictionary<int, string> reasons = new Dictionary<int, string>
    {
        { Ok, "ok" }, { InitFailed, "application id or key missing" }, { Unpaid, "not paid" }, { NotFound, "no such order" }
    };
    private static readonly HashSet<string> paidOrders = new HashSet<string>();
    private static int trades;

    /// <summary>Set only by a test: the next order is paid.</summary>
    public static bool PaysNext;
    public static bool CacheEnabled = true;
    public static int ConnectTimeout, DataTimeout;

    public static void Init(GameObject client, string appId, string appKey)
    {
        bool ok = !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(appKey);
        Engine.SendMessageNextFrame(client, "OnInitFinish", (ok ? Ok : InitFailed).ToString());
    }

    public static string Order(GameObject client, string payCode, int count)
    {
        string tradeId = "T" + (++trades);
        int code = PaysNext ? Ok : Unpaid;
        if (PaysNext)
            paidOrders.Add(payCode);
        PaysNext = false;
        Engine.SendMessageNextFrame(client, "OnBillingFinish", string.Format("code:{0};payCode:{1};tradeId:{2};count:{3}", code, payCode, tradeId, count));
        return tradeId;
    }

    public static void Query(GameObject client, string payCode, string tradeId)
    {
        int code = paidOrders.Contains(payCode) ? Ok : NotFound;
        Engine.SendMessageNextFrame(client, "OnQueryFinish", string.Format("code:{0};payCode:{1};tradeId:{2}", code, payCode, tradeId));
    }

    public static void Ping(GameObject client) { Engine.SendMessageNextFrame(client, "OnPingCallback", null); }

    public static void ClearCache() { paidOrders.Clear(); }

    public static string Reason(int code) { string r; return reasons.TryGetValue(code, out r) ? r : "unknown"; }

    public static string Version { get { return "stand-in 1.0"; } }
}
