/*
 * Single persistent bridge to the CarrierBilling.TStore purchase layer. init starts the layer,
 * purchase orders an item under appID, and the string callbacks report results through the two
 * delegate fields. Instance creates the object on first use, and Awake keeps only the first copy.
 */
using System;
using UnityEngine;


public class TStoreManager : MonoBehaviour
{
    public delegate void PurchaseFailedHandler(string itemID);
    public delegate void PurchaseSuccessHandler(string itemID);

    public PurchaseSuccessHandler OnPurchaseSuccess;
    public PurchaseSuccessHandler OnPurchaseFailed;

    private static TStoreManager _instance;
    public string appID = "TSTORE_APP_ID";

    public static TStoreManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("_dummyTStoreClient", typeof(TStoreManager));
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
    }

    public void init()
    {
        CarrierBilling.TStore.Init();
    }

    public void purchase(string itemId)
    {
        CarrierBilling.TStore.OrderForApp(gameObject, appID, itemId);
    }

    /// <summary>
    /// The error text itself is handed to OnPurchaseFailed in place of an item id.
    /// </summary>
    void OnError(string error)
    {
        if (OnPurchaseFailed != null)
        {
            OnPurchaseFailed(error);
        }
    }

    /// <summary>
    /// Success needs exactly two ':'-separated parts whose first equals appID. Example: appID +
    /// ":gems" reports "gems". Other results are dropped silently.
    /// </summary>
    void OnResultPurchase(string info)
    {
        string[] words = info.Split(':');
        if (OnPurchaseSuccess != null && words.Length == 2 && words[0] == appID)
        {
            OnPurchaseSuccess(words[1]);
        }
    }

    void OnApplicationQuit()
    {
    }
}
