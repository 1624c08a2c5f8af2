/*
 * Single persistent bridge to the CarrierBilling.Olleh purchase layer. init starts the layer,
 * purchase orders an item under appID, and the string callbacks report results through the two
 * delegate fields. Instance creates the object on first use, and Awake keeps only the first copy.
 */
using UnityEngine;

public class OllehStore : MonoBehaviour
{
    public delegate void PurchaseErrorHandler(string itemID);
    public delegate void PurchaseSuccessHandler(string itemID);

    public PurchaseSuccessHandler OnPurchaseSuccess;
    public PurchaseErrorHandler OnPurchaseError;

    private static OllehStore _instance;
    public string appID = "OLLEH_ID";

    public static OllehStore Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("_dummyOllehClient", typeof(OllehStore));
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
        CarrierBilling.Olleh.Init();
    }

    public void purchase(string itemId)
    {
        CarrierBilling.Olleh.OrderForApp(gameObject, appID, itemId);
    }

    void OnError(string error)
    {
        Debug.Log(error);
        if (OnPurchaseError != null)
        {
            OnPurchaseError(error);
        }
    }

    /// <summary>
    /// Expects "appId:itemId" with exactly two parts and a matching app id. Anything else is logged
    /// and dropped. Example: appID + ":gems" reports "gems" as bought.
    /// </summary>
    void OnResultPurchase(string info)
    {
        Debug.Log(info);
        string[] words = info.Split(':');
        if (OnPurchaseSuccess != null && words.Length == 2 && words[0] == appID)
        {
            OnPurchaseSuccess(words[1]);
        }
    }
}
