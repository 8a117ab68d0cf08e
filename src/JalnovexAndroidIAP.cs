/*
 * Wraps the Prime31 Google in-app billing plugin in a component that creates itself when first
 * read through Instance. Initialize subscribes to the plugin events and starts billing with
 * publishKey. When billing is confirmed, an inventory query over DataList.IAP_IDs fills
 * availableItemList, and owned purchases are consumed for gems once build index 1 is the loaded
 * active scene. Query, Purchase and Consume share one isProcess busy flag: each starts only when
 * no request is pending and stores its callback, and the matching success or fail event clears the
 * flag and invokes that callback. PurchaseAndConsume chains consume, purchase and consume through
 * those same calls.
 */
#pragma warning disable 0219,162,0168,0219,429

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class JalnovexAndroidIAP : MonoBehaviour
{

#region Singleton

    /// <summary>
    /// Set by Awake for the first component, or by RequestInstance when none exists; OnDestroy
    /// clears it through the setter.
    /// </summary>
    private static JalnovexAndroidIAP _instance = null;
    public static JalnovexAndroidIAP Instance
    {
        get
        {
            return RequestInstance();
        }
        
        // Unlike RequestInstance, this overwrites the slot unconditionally; OnDestroy uses it to
        // clear the slot so the next read creates a new object.
        set { _instance = value; }
    }

    /// <summary>
    /// AddComponent runs Awake at once, so the new component has already registered itself before
    /// the assignment. It starts with an empty publishKey, so its own Initialize returns early
    /// unless the key is set before Start.
    /// </summary>
    private static JalnovexAndroidIAP RequestInstance ()
    {
        if (_instance == null)
        {
            _instance = new GameObject("JalnovexAndroidIAP").AddComponent<JalnovexAndroidIAP>();
        }
        return _instance;
    }

#endregion

#region Public Variables
    /// <summary>
    /// Null until Initialize runs; after that, each successful inventory query replaces it with a
    /// copy of the SKU details that query returned.
    /// </summary>
    public List<GoogleSkuInfo> availableItemList { get; private set; }
    public bool isInit { get; private set; }
    /// <summary>
    /// One busy flag shared by Query, Purchase and Consume, so only one plugin request is in flight
    /// at a time. A second request made while it is set returns without ever calling its callback.
    /// </summary>
    public bool isProcess { get; private set; }

    [SerializeField] private bool enableLogging = true;
    [SerializeField] private bool setAutoVerifySignatures = true;
#endregion

#region Private Variables
    /// <summary>
    /// Must be non-empty before Start, or Initialize does nothing and isInit stays false.
    /// </summary>
    public string publishKey = string.Empty;
    /// <summary>
    /// Gem amount granted for each consumed product ID. ConsumeGemsRoutine indexes this directly,
    /// so consuming "gems_60" adds 60 gems, and an ID that is not listed here throws
    /// KeyNotFoundException inside the consume callback.
    /// </summary>
    private Dictionary<string, int> productsAmount = new Dictionary<string, int>{
            {"gems_8", 8},
            {"gems_25", 25},
            {"gems_60", 60},
            {"gems_150", 150},
            {"gems_400", 400}
        };
#endregion


    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // Cleared here so that Initialize, called from Start, performs the subscription exactly
        // once.
        this.isInit = false;
    }

    void Start()
    {
        this.Initialize();
    }

    #region Main Fucntion

    public void Initialize()
    {
        Debug.Log("JalnovexAndroidIAP|Initialize");

        // Prevents the handlers from being subscribed twice, which would double every callback and
        // gem grant.
        if (this.isInit == true)
        {
            return;
        }

        if (string.IsNullOrEmpty(this.publishKey) == true)
        {
            return;
        }

        // Handlers are attached before GoogleIAB.init, so the billing supported or not supported
        // result is not missed.
        GoogleIABManager.billingSupportedEvent += this.BillingSupport;
        GoogleIABManager.billingNotSupportedEvent += this.BillingNotSupport;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += this.Verification;
        GoogleIABManager.queryInventorySucceededEvent += this.QuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent += this.QueryFail;
        GoogleIABManager.purchaseSucceededEvent += this.PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent += this.PurchaseFail;
        GoogleIABManager.consumePurchaseSucceededEvent += this.ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent += this.ConsumeFail;

        GoogleIAB.enableLogging(this.enableLogging);
        GoogleIAB.setAutoVerifySignatures(this.setAutoVerifySignatures);
        GoogleIAB.init(this.publishKey);

        // Marks that the events are subscribed, not that billing is supported; a
        // billingNotSupported result leaves this true.
        this.isInit = true;
        this.isProcess = false;
        this.availableItemList = new List<GoogleSkuInfo>();
    }


    void OnDestroy()
    {
        Debug.Log("JalnovexAndroidIAP|OnDestroy");
        // Unsubscribes only when Initialize actually subscribed, so the -= calls mirror the +=
        // calls.
        if (this.isInit == false)
        {
            return;
        }

        GoogleIABManager.billingSupportedEvent -= this.BillingSupport;
        GoogleIABManager.billingNotSupportedEvent -= this.BillingNotSupport;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= this.Verification;
        GoogleIABManager.queryInventorySucceededEvent -= this.QuerySuccess;
        GoogleIABManager.queryInventoryFailedEvent -= this.QueryFail;
        GoogleIABManager.purchaseSucceededEvent -= this.PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent -= this.PurchaseFail;
        GoogleIABManager.consumePurchaseSucceededEvent -= this.ConsumeSuccess;
        GoogleIABManager.consumePurchaseFailedEvent -= this.ConsumeFail;

        GoogleIAB.unbindService();
        
        this.isInit = false;
        this.isProcess = false;

        Instance = null;
    }

    private void BillingSupport()
    {
        Debug.Log("JalnovexAndroidIAP|BillingSupport");
        // Queries every configured product with an empty callback; the useful work happens in
        // QuerySuccess, which records SKUs and consumes owned purchases.
        JalnovexAndroidIAP.Query((bool isSuccess, List<GooglePurchase> purchaseItems) => { }, DataList.IAP_IDs);
    }

    private void BillingNotSupport(string log)
    {
        Debug.Log("JalnovexAndroidIAP|BillingNotSupport: "+log);
    }

    private void Verification(string purchase, string log)
    {
        Debug.Log("JalnovexAndroidIAP|Verification: " + purchase +"|log: "+log);
    }

    #endregion


#region Query

    /// <summary>
    /// Only the most recent Query caller is remembered; a later Query replaces it.
    /// </summary>
    private System.Action<bool, List<GooglePurchase>> queryCallback;

    public static void Query(System.Action<bool, List<GooglePurchase>> callback, params string[] purchasesList)
    {
        
        // Each guard returns silently without calling the callback, so a caller gets no answer
        // when the component is uninitialized, busy, or given no IDs.
        if (Instance == null || Instance.isInit == false)
        {
            return;
        }
        if(Instance.isProcess == true)
        {
            return;
        }
        if(purchasesList.Length == 0)
        {
            return;
        }
        
        // The flag is set before the plugin call; QuerySuccess or QueryFail clears it.
        Instance.isProcess = true;
        Instance.queryCallback = callback;

        GoogleIAB.queryInventory( purchasesList );
    }

    private void QuerySuccess(List<GooglePurchase> items, List<GoogleSkuInfo> skusinfo)
    {
        Debug.Log("JalnovexAndroidIAP|QuerySuccess|items: "+items.Count+"|skusinfo: "+skusinfo.Count);

        // Cleared before the callback, so the callback and the consume routine can start new
        // requests.
        this.isProcess = false;

        foreach( GooglePurchase item in items )
        {
            Debug.Log("JalnovexAndroidIAP|QuerySuccess|"+item.ToString());
        }

        foreach( GoogleSkuInfo skuinfo in skusinfo )
        {
            Debug.Log("JalnovexAndroidIAP|QuerySuccess|"+skuinfo.ToString());
        }
        Debug.Log(Convert.ToString(items));
        Debug.Log(Convert.ToString(skusinfo));

        this.availableItemList = new List<GoogleSkuInfo>(skusinfo);

        Utils.logObject(items);
        Utils.logObject(skusinfo);
        

        if (queryCallback != null)
        {
            // The caller is told about success before any owned purchase is consumed.
            queryCallback(true, items);
        }
        // The items are purchases the store still reports as owned; consuming each of them grants
        // its gems.
        StartCoroutine(ConsumeGemsRoutine(items));
    }

    private IEnumerator ConsumeGemsRoutine(List<GooglePurchase> items)
    {
        // Holds grants until build index 1 is the loaded active scene, so the currency UI and game
        // data it touches exist.
        yield return new WaitUntil(() =>
        {
            return SceneManager.GetActiveScene().buildIndex == 1 && SceneManager.GetActiveScene().isLoaded;
        });
        foreach(GooglePurchase info in items)
        {
            Consume(info.productId, (bool isSuccessConsumed, GooglePurchase consumeInfo) =>
            {
                if(isSuccessConsumed)
                {
                    // After a successful consume, gems are added, then the currency UI refreshes,
                    // data is saved locally and online, and analytics records the product, in that
                    // order.
                    Singleton<GameData>.Instance.AddGem(productsAmount[info.productId]);
                    GameUI<GameUICurrency>.Instance.Refresh();
                    Singleton<PlayerDataManager>.Instance.Save();
                    Singleton<GameData>.Instance.SavePlayerDataToOnline();
                    Singleton<GameAnalyticsManager>.Instance.TriggerdItemReceived(info.productId);
                }
            });
        }
    }

    private void QueryFail(string log)
    {
        Debug.Log("JalnovexAndroidIAP|QueryFail: "+log);

        // A failed query reports false with a null list and leaves availableItemList unchanged.
        this.isProcess = false;

        if (queryCallback != null)
        {
            queryCallback(false, null);
        }
    }

    /// <summary>
    /// Linear scan of the SKUs from the last successful query. It returns false before Initialize,
    /// when the list is null, or when the ID was not returned.
    /// </summary>
    public static bool IsItemAvailable(string productID)
    {
        if (Instance.availableItemList == null)
        {
            return false;
        }
        foreach(GoogleSkuInfo item in Instance.availableItemList)
        {
            if(item.productId == productID)
            {
                return true;
            }
        }
        return false;
    }

#endregion

#region Purchase

    private System.Action<bool, GooglePurchase> purchaseCallback;

    public static void Purchase(string purchaseID, System.Action<bool, GooglePurchase> callback)
    {
        // This log reads isProcess before the guards; reading Instance here may create the
        // component.
        Debug.Log("JalnovexAndroidIAP|Purchase: "+purchaseID+"|isProcess:"+Instance.isProcess);

        if (Instance == null || Instance.isInit == false)
        {
            return;
        }
        if(Instance.isProcess == true)
        {
            return;
        }
        if(string.IsNullOrEmpty(purchaseID) == true)
        {
            return;
        }

        Instance.isProcess = true;
        Instance.purchaseCallback = callback;

        // The outcome arrives through PurchaseSuccess or PurchaseFail.
        GoogleIAB.purchaseProduct( purchaseID );
    }

    private void PurchaseSuccess(GooglePurchase item)
    {
        Debug.Log("JalnovexAndroidIAP|PurchaseSuccess: " + item.originalJson);

        // Cleared before the callback so it can issue the next request; PurchaseAndConsume_Step2
        // depends on this to call Consume.
        this.isProcess = false;

        if (purchaseCallback != null)
        {
            purchaseCallback(true, item);
        }
    }

    /// <summary>
    /// The error code is only received; the callback gets false and null either way.
    /// </summary>
    private void PurchaseFail(string log, int code)
    {
        Debug.Log("JalnovexAndroidIAP|PurchaseFail: "+log);

        this.isProcess = false;

        if (purchaseCallback != null)
        {
            purchaseCallback(false, null);
        }
    }

#endregion

#region Consume

    private System.Action<bool, GooglePurchase> consumeCallback;

    public static void Consume(string purchaseID, System.Action<bool, GooglePurchase> callback)
    {
        Debug.Log("JalnovexAndroidIAP|Consume: " + purchaseID + "|isProcess:" + Instance.isProcess);

        if (Instance == null || Instance.isInit == false)
        {
            return;
        }

        if (Instance.isProcess == true)
        {
            return;
        }

        if (string.IsNullOrEmpty(purchaseID) == true)
        {
            return;
        }

        Instance.isProcess = true;
        Instance.consumeCallback = callback;

        GoogleIAB.consumeProduct(purchaseID);
    }

    void ConsumeSuccess(GooglePurchase item)
    {
        Debug.Log("JalnovexAndroidIAP|ConsumeSuccess: " + item.originalJson);
        // Cleared before the callback so PurchaseAndConsume_Step1 and Step3 can start the next
        // request.
        this.isProcess = false;

        if (consumeCallback != null)
        {
            consumeCallback(true, item);
        }
    }

    void ConsumeFail(string log)
    {
        Debug.Log("JalnovexAndroidIAP|ConsumeFail: " + log);
        // When the failure happens offline, a coroutine waits for the connection and then reruns
        // the inventory query, which consumes any still-owned purchases through QuerySuccess.
        if(!Singleton<ConnectionManager>.Instance.IsConnected)
        {
            StartCoroutine(RetryConsumeRoutine());
        }
        this.isProcess = false;

        if (consumeCallback != null)
        {
            consumeCallback(false, null);
        }
    }

    IEnumerator RetryConsumeRoutine()
    {
        yield return new WaitUntil(() =>
        {
            bool waitUntil = true;
            // Keeps waiting until ConnectionManager reports IsConnected as true.
            return Singleton<ConnectionManager>.Instance.IsConnected == waitUntil;
        });
        JalnovexAndroidIAP.Query((bool isSuccess, List<GooglePurchase> purchaseItems) => { }, DataList.IAP_IDs);
    }
#endregion

#region PurchaseAndConsume

    private System.Action<bool, GooglePurchase> purchaseAndConsumeCallback;
    /// <summary>
    /// Product ID carried across the PurchaseAndConsume steps, which are static and receive only
    /// the plugin result.
    /// </summary>
    private string cacheProductID;
    private static System.Action<bool, List<GooglePurchase>> atr;

    /// <summary>
    /// Tries a consume first. If that succeeds, the product was already owned, and the callback
    /// gets true without a new purchase. If it fails, the method purchases and then consumes. For
    /// example, when the product is not owned, consume fails, then Purchase, then Consume, and
    /// Step3 reports the final result.
    /// </summary>
    public static void PurchaseAndConsume(string purchaseID, System.Action<bool, GooglePurchase> callback)
    {
        Debug.Log("JalnovexAndroidIAP|PurchaseAndConsume: " + purchaseID + "|isProcess:" + Instance.isProcess);

        if (Instance == null || Instance.isInit == false)
        {
            return;
        }

        if (Instance.isProcess == true)
        {
            return;
        }

        if (string.IsNullOrEmpty(purchaseID) == true)
        {
            return;
        }

        Instance.cacheProductID = purchaseID;
        Instance.purchaseAndConsumeCallback = callback;

        // These guards match Consume's own checks, so this Consume call starts and replaces
        // consumeCallback with Step1.
        Consume(purchaseID, PurchaseAndConsume_Step1);
    }

    private static void PurchaseAndConsume_Step1(bool isSuccess, GooglePurchase item)
    {
        Debug.Log("JalnovexAndroidIAP|PurchaseAndConsume_Step1|isSuccess: "+isSuccess+"|isProcess:" + Instance.isProcess);

        if (isSuccess)
        {
            Instance.purchaseAndConsumeCallback(true, item);
        }
        else
        {
            // A failed consume means no owned copy could be cleared, so a new purchase of the
            // cached ID starts.
            Purchase(Instance.cacheProductID, PurchaseAndConsume_Step2);
        }
    }

    private static void PurchaseAndConsume_Step2(bool isSuccess, GooglePurchase item)
    {
        Debug.Log("JalnovexAndroidIAP|PurchaseAndConsume_Step2|isSuccess: " + isSuccess + "|isProcess:" + Instance.isProcess);

        if (isSuccess)
        {
            // The purchase succeeded, so the product is now owned and is consumed at once.
            Consume(Instance.cacheProductID, PurchaseAndConsume_Step3);
        }
        else
        {
            // A failed or cancelled purchase ends the chain with false and null.
            Instance.purchaseAndConsumeCallback(false, null);
        }
    }

    private static void PurchaseAndConsume_Step3(bool isSuccess, GooglePurchase item)
    {
        Debug.Log("JalnovexAndroidIAP|PurchaseAndConsume_Step3|isSuccess: " + isSuccess + "|isProcess:" + Instance.isProcess);

        if (isSuccess)
        {
            Instance.purchaseAndConsumeCallback(true, item);
        }
        else
        {
            Instance.purchaseAndConsumeCallback(false, null);
        }
    }
#endregion
}
