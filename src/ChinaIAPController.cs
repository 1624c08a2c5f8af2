/*
 * Wraps the native ChinaMobileBilling layer in one persistent Unity component. Callers reach it
 * through Instance, call InitController once, then call Order or Query with a pay code. Results
 * arrive as strings on the On... methods, which raise the matching C# events declared below.
 * Billing and query results are first parsed from semicolon-separated key:value text into a
 * dictionary. The itemCodes table, filled in Awake, maps the game's item ids to pay codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChinaIAPController : MonoBehaviour
{

    public event EventHandler<InitFinishedEventArgs> OnInitFinishedEvent;
    public event EventHandler OnAfterApplyEvent;
    public event EventHandler OnAfterDownloadEvent;
    public event EventHandler OnBeforeDownloadEvent;
    public event EventHandler OnBeforeApplyEvent;
    public event EventHandler<DictionaryEventArgs> OnBillingFinishedEvent;
    public event EventHandler<DictionaryEventArgs> OnQueryFinishedEvent;

    private static ChinaIAPController _instance;
    /// <summary>
    /// Maps game item ids "1" to "7" and "unlock_game" to pay codes. It is rebuilt only in the
    /// Awake that claims the singleton.
    /// </summary>
    public Dictionary<string, string> itemCodes;

    public static ChinaIAPController Instance
    {
        get
        {
            // Creating the GameObject with this component type runs Awake at once, and Awake sets
            // _instance, so the return below gets the new component. DontDestroyOnLoad keeps it
            // across scene loads.
            if (_instance == null)
            {
                var go = new GameObject("_dummyChinaIAPClient", typeof(ChinaIAPController));
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    public bool IsInitialized
    {
        get
        {
            return false;
        }
    }

    private void Awake()
    {
        // Any later copy destroys its whole GameObject and returns before touching _instance or
        // itemCodes, so the first instance and its table stay in use.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        itemCodes = new Dictionary<string, string>();
        itemCodes.Add("1", "30000765013009");
        itemCodes.Add("2", "30000765013010");
        itemCodes.Add("3", "30000765013011");
        itemCodes.Add("4", "30000765013012");
        itemCodes.Add("5", "30000765013013");
        itemCodes.Add("6", "30000765013014");
        itemCodes.Add("7", "30000765013015");
        itemCodes.Add("unlock_game", "30000765013001");
        _instance = this;
    }

    public void InitController(string appId, string appKey)
    {
        ChinaMobileBilling.Init(gameObject, appId, appKey);
    }

    public void OnInitFinish(string message)
    {
        if (OnInitFinishedEvent != null)
        {
            // The message must be an integer string, or int.Parse throws FormatException, and
            // OverflowException beyond the int range. With no subscribers the message is never
            // parsed.
            OnInitFinishedEvent(this, new InitFinishedEventArgs(int.Parse(message)));
        }
    }

    public void OnAfterApply(string message)
    {
        if (OnAfterApplyEvent != null)
        {
            OnAfterApplyEvent(this, new EventArgs());
        }
    }

    public void OnAfterDownload(string message)
    {
        if (OnAfterDownloadEvent != null)
        {
            OnAfterDownloadEvent(this, new EventArgs());
        }
    }

    public void OnBeforeDownload(string message)
    {
        if (OnBeforeDownloadEvent != null)
        {
            OnBeforeDownloadEvent(this, new EventArgs());
        }
    }

    public void OnBeforeApply(string message)
    {
        if (OnBeforeApplyEvent != null)
        {
            OnBeforeApplyEvent(this, new EventArgs());
        }
    }

    public void OnBillingFinish(string message)
    {
        Debug.Log(string.Format("Revived OnBillingFinished: {0}", message));
        if (OnBillingFinishedEvent != null)
        {
            // ParseMessage runs only when someone is subscribed, and every handler receives the
            // same dictionary instance.
            OnBillingFinishedEvent(this, new DictionaryEventArgs(ParseMessage(message)));
        }
    }

    public void OnQueryFinish(string message)
    {
        if (OnQueryFinishedEvent != null)
        {
            OnQueryFinishedEvent(this, new DictionaryEventArgs(ParseMessage(message)));
        }
    }

    public void PingJNI()
    {
        ChinaMobileBilling.Ping(gameObject);
    }

    public void OnPingCallback()
    {
        Debug.Log("Ping..");
    }

    public void ClearCache()
    {
        ChinaMobileBilling.ClearCache();
    }

    public void EnableCache(bool enable)
    {
        ChinaMobileBilling.CacheEnabled = enable;
    }

    public string GetDescriptions(int code)
    {
        return ChinaMobileBilling.Reason(code);
    }

    public string GetReason(int code)
    {
        return ChinaMobileBilling.Reason(code);
    }

    public string GetSDKVersion()
    {
        return ChinaMobileBilling.Version;
    }

    public string Order(string payCode, int orderCount, bool nextCycle)
    {
        return ChinaMobileBilling.Order(gameObject, payCode, orderCount);
    }

    public string Order(string payCode, int orderCount)
    {
        return Order(payCode, orderCount, false);
    }

    /// <summary>
    /// Order(code) becomes Order(code, 1) and then Order(code, 1, false), so a single-argument call
    /// orders a count of 1.
    /// </summary>
    public string Order(string payCode)
    {
        return Order(payCode, 1);
    }

    public void Query(string payCode)
    {
        // An empty trade id is passed when none is given.
        Query(payCode, string.Empty);
    }

    public void Query(string payCode, string tradeId)
    {
        ChinaMobileBilling.Query(gameObject, payCode, tradeId);
    }

    public void SetTimeout(int connTimeout, int dataTimeout)
    {
        ChinaMobileBilling.ConnectTimeout = connTimeout;
        ChinaMobileBilling.DataTimeout = dataTimeout;
    }

    /// <summary>
    /// Turns "key:value;key:value" text into a dictionary. Empty segments, such as the one after a
    /// trailing ';', are skipped, and a segment without ':' is dropped. Only the first two
    /// ':'-parts are used, so "a:b:c" yields a mapped to b. Example: "code:0;id:7;" gives {code→0,
    /// id→7}. A repeated key makes Dictionary.Add throw ArgumentException, and a null message
    /// throws on Split.
    /// </summary>
    private static Dictionary<string, string> ParseMessage(string message)
    {
        var resultDictionary = new Dictionary<string, string>();
        string[] lines = message.Split(';');
        foreach (string line in lines.Where(p => !string.IsNullOrEmpty(p)))
        {
            string[] keyValue = line.Split(':');
            if (keyValue.Length >= 2)
            {
                resultDictionary.Add(keyValue[0], keyValue[1]);
            }
        }
        return resultDictionary;
    }

    /// <summary>
    /// Carries the integer status parsed in OnInitFinish.
    /// </summary>
    public class InitFinishedEventArgs : EventArgs
    {
        
        public InitFinishedEventArgs(int returnCode)
        {
            ReturnCode = returnCode;
        }
        
        public int ReturnCode { get; private set; }
    }

    /// <summary>
    /// Carries the parsed key/value result of a billing or query callback.
    /// </summary>
    public class DictionaryEventArgs : EventArgs
    {

        public DictionaryEventArgs(Dictionary<string, string> dictionary)
        {
            Dictionary = dictionary;
        }

        public Dictionary<string, string> Dictionary { get; private set; }
    }

}
