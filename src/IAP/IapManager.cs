/*
 * Sets up Unity IAP for one non-consumable and six consumable Google Play products, starts
 * purchases and restores, and hands each completed purchase to the game's reward code. A buy goes
 * through BuyProductID, which marks the purchase for server validation and raises the loading
 * block; the store answers in ProcessPurchase or OnPurchaseFailed. ProcessPurchase either posts an
 * Android receipt payload in the sendPostReceipt coroutine or grants at once through
 * handlePurchaseSuccess, which also sends tracking events. Store references are static and shared
 * by every instance, and the loadingBlockOn/loadingBlockOff callbacks let the UI block input while
 * a request is pending.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Percent.Event;
using Boomlagoon.JSON;

public class IapManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set true by BuyProductID and false by the restore paths; ProcessPurchase reads it to choose
    /// server validation or an immediate grant, and it stays set until a restore call clears it.
    /// </summary>
    bool checkReceipt = false;

    /// <summary>
    /// Taken from the same GameObject in Awake for the surviving instance only;
    /// handlePurchaseSuccess skips the in-app event when it is null.
    /// </summary>
    private PercentTracker percentTracker;

    //-----------------not consume
    [Header("etc")]
    public string inapp_no_ads;


    //---------------- consume
    public string inapp_coin_1;
    /// <summary>
    /// Each product id field is both the store id registered in InitializePurchasing and the match
    /// key in handlePurchaseSuccess; if two fields hold the same id, the earlier branch in
    /// handlePurchaseSuccess wins.
    /// </summary>
    public string inapp_coin_2;
    public string inapp_coin_3;
    public string inapp_fireSpeed;
    public string inapp_ballPower;
    public string inapp_rotateSpeed;
    // 
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    //--------------------------------------------------------------------------

    private static IapManager sInstance;

    /// <summary>
    /// Returns the instance that Awake kept; the setter does nothing, so only Awake assigns it, and
    /// it is null before the first Awake runs.
    /// </summary>
    public static IapManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    /// <summary>
    /// Optional UI hooks, each checked for null before use; loadingBlockOn is raised when a buy or
    /// restore starts and loadingBlockOff when its outcome arrives.
    /// </summary>
    public System.Action loadingBlockOn;
    public System.Action loadingBlockOff;

    /// <summary>
    /// True only between a purchase started by BuyProductID and the next handlePurchaseSuccess,
    /// which resets it; purchases delivered without a buy in this session, such as restores, are
    /// granted but not tracked.
    /// </summary>
    private bool isBuy;
    /// <summary>
    /// Production validation endpoint; sendPostReceipt switches to receiptDevUrl in debug builds.
    /// </summary>
    private string receiptUrl = "https://api.receipts.example/v3/receipt/validation";
    private string receiptDevUrl = "https://dev.receipts.example/v3/receipt/validation";
    private string gameID = string.Empty;
    /// <summary>
    /// Kept as is unless Percent.UUIDLoader reports a stored id, which BuyProductID and
    /// sendPostReceipt copy in before use.
    /// </summary>
    private string uuid = "0000";

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later copy, so only the
    /// surviving object owns percentTracker and receives store callbacks.
    /// </summary>
    void Awake()
    {
        if (sInstance == null)
        {
            percentTracker = GetComponent<PercentTracker>();

            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The controller is static, so a second instance, or a scene reload after a successful
        // init, skips reinitialization.
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Guards against registering products twice; the store answers asynchronously through
        // OnInitialized or OnInitializeFailed.
        if (IsInitialized())
        {
            Debug.Log("init return");
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The no-ads product is the only non-consumable, which is what makes it restorable; the
        // consumables below can be bought repeatedly.
        builder.AddProduct(inapp_no_ads, ProductType.NonConsumable, new IDs { { inapp_no_ads, "GooglePlay" } });
        builder.AddProduct(inapp_coin_1, ProductType.Consumable, new IDs { { inapp_coin_1, "GooglePlay" } });
        builder.AddProduct(inapp_coin_2, ProductType.Consumable, new IDs { { inapp_coin_2, "GooglePlay" } });
        builder.AddProduct(inapp_coin_3, ProductType.Consumable, new IDs { { inapp_coin_3, "GooglePlay" } });

        builder.AddProduct(inapp_fireSpeed, ProductType.Consumable, new IDs { { inapp_fireSpeed, "GooglePlay" } });
        builder.AddProduct(inapp_ballPower, ProductType.Consumable, new IDs { { inapp_ballPower, "GooglePlay" } });
        builder.AddProduct(inapp_rotateSpeed, ProductType.Consumable, new IDs { { inapp_rotateSpeed, "GooglePlay" } });

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("");

        // Passes this object as the listener, so OnInitialized, ProcessPurchase and the failure
        // callbacks all land here.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null));
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));

        // Both references are filled together in OnInitialized and cleared together in
        // OnApplicationQuit.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Public entry points, one per product, each forwarding its configured id to BuyProductID.
    /// </summary>
    public void BuyNoADS()
    {
        BuyProductID(inapp_no_ads);
    }

    public void BuyCoin1()
    {
        BuyProductID(inapp_coin_1);
    }

    public void BuyCoin2()
    {
        BuyProductID(inapp_coin_2);

    }

    public void BuyCoin3()
    {
        BuyProductID(inapp_coin_3);
    }

    public void BuyFireSpeed()
    {
        BuyProductID(inapp_fireSpeed);
    }

    public void BuyBallPower()
    {
        BuyProductID(inapp_ballPower);
    }

    public void BuyRotateSpeed()
    {
        BuyProductID(inapp_rotateSpeed);
    }


    void BuyProductID(string productId)
    {
        // Refreshes the identifiers before the purchase; sendPostReceipt reads them again when it
        // builds the form.
        gameID = Percent.Config.GAME_ID.ToString();
        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        // Set even when the buy fails below, so the next ProcessPurchase, including a deferred
        // one, goes through server validation.
        checkReceipt = true;

        if (loadingBlockOn != null)
        {
            loadingBlockOn.Invoke();
        }

        // 구매 요청 부분.
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Set before InitiatePurchase so handlePurchaseSuccess sends tracking events once
                // the store delivers this purchase.
                isBuy = true;
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // No store request follows here, so the loading block is lifted at once.
                if (loadingBlockOff != null)
                {
                    loadingBlockOff.Invoke();
                }

                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");

            if (loadingBlockOff != null)
            {
                loadingBlockOff.Invoke();
            }
        }
    }

    /// <summary>
    /// Shows the loading block for one second through RestoreCheck and clears the transaction log;
    /// an exception from ClearTransactionLog is only logged, so the call returns normally.
    /// </summary>
    public void MakeAndroidRestore()
    {
        RestoreCheck();
        try
        {
            UnityPurchasing.ClearTransactionLog();
        }
        catch (Exception exception)
        {
            Debug.Log(exception);
        }
    }

    // 복구 요청.
    // iOS only.
    public void RestorePurchases()
    {
        // Cleared so restored purchases are granted directly in ProcessPurchase without server
        // validation.
        checkReceipt = false;
        // If Purchasing has not yet been set up ...
        if (loadingBlockOn != null)
        {
            loadingBlockOn.Invoke();
        }

        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            if (loadingBlockOff != null)
            {
                loadingBlockOff.Invoke();
            }
            return;
        }
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");


            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                // Both outcomes lift the loading block; restored items themselves arrive
                // separately through ProcessPurchase.
                if (result)
                {
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff.Invoke();
                    }
                    // Unity Purchasing will automatically send a ProcessPurchase event.
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff.Invoke();
                    }
                    // Restoration failed.
                }
            });
        }
        // Otherwise ...
        else
        {
            if (loadingBlockOff != null)
            {
                loadingBlockOff.Invoke();
            }
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void RestoreCheck()
    {
        // Cleared so any purchase the store replays during this restore skips validation.
        checkReceipt = false;
        if (loadingBlockOn != null)
        {
            loadingBlockOn.Invoke();
        }
        StartCoroutine(RestoreCheckDirection());
    }

    // Default Restore Button Direction.
    IEnumerator RestoreCheckDirection()
    {
        // Fixed one-second delay; nothing here waits on the store, it only times the loading
        // block.
        yield return new WaitForSeconds(1);
        if (loadingBlockOff != null)
        {
            loadingBlockOff.Invoke();
        }
    }

    /// <summary>
    /// Stores the references IsInitialized checks, after which BuyProductID and RestorePurchases
    /// can proceed.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Lifts the block in case a caller raised it while waiting; purchases stay unavailable until
    /// InitializePurchasing succeeds on a later call.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (loadingBlockOff != null)
        {
            loadingBlockOff.Invoke();
        }
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    // 스토어의 구매가 성공하였을때 호출!
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Complete is returned right away in both branches, so the store treats the transaction as
        // finished before the validation coroutine has an answer.
        if (checkReceipt)
        {
            StartCoroutine(sendPostReceipt(args));
        }
        else
        {
            handlePurchaseSuccess(args);
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only the loading block is lifted; isBuy keeps its value until the next
    /// handlePurchaseSuccess.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed");
        if (loadingBlockOff != null)
        {
            loadingBlockOff.Invoke();
        }
    }

    /// <summary>
    /// Clears the static references so a fresh instance starting later does not see a stale
    /// controller.
    /// </summary>
    void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    /// <summary>
    /// Posts os, gameId, uuid and payload as a form, then grants on a true reply, an unexpected
    /// reply or a timeout, and withholds only on a false reply.
    /// </summary>
    private IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");

        string os = "android";
        // The payload is built in the Android format whatever the running platform.
        string payload = buildAndroidPayload(args);
        Debug.Log("receipt payload : " + payload);

        gameID = Percent.Config.GAME_ID.ToString();
        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);

        string url = receiptUrl;
        Debug.Log("url : " + url + data.data.ToString());

        // Debug builds post to the development endpoint instead.
        if (Debug.isDebugBuild)
        {
            url = receiptDevUrl;
        }



        WWW www = new WWW(url, data);

        //무한로딩 방지 
        float timer = 0;
        // Polls once per frame; after more than 10 seconds of accumulated frame time the purchase
        // is granted anyway and the request dropped, so a slow server does not keep the loading
        // block up.
        while (!www.isDone)
        {
            if (timer > 10f)
            {
                Debug.Log("Receipt request time expired");
                handlePurchaseSuccess(args);
                www.Dispose();
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }

        yield return www;

        // Only an exact false withholds the reward; the loading block is lifted but isBuy stays
        // set.
        if (www.text.Equals("false"))
        {
            www.Dispose();

            if (loadingBlockOff != null)
            {
                loadingBlockOff.Invoke();
            }
            yield break;
        }
        else if (www.text.Equals("true"))
        {
            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            handlePurchaseSuccess(args);
        }
        else
        {
            // Any other body, including an empty one or an error page, is treated like a success
            // and granted.
            Debug.Log("Receipt validation No Response.");
            handlePurchaseSuccess(args);
        }

        www.Dispose();
    }

    /// <summary>
    /// Builds a JSON object with packageName, productId and token from the app identifier, the
    /// product id and the purchase token cut out of the Unity receipt string.
    /// </summary>
    private string buildAndroidPayload(PurchaseEventArgs args)
    {
        StringBuilder payloadJson = new StringBuilder();

        payloadJson.Append("{\"packageName\":\"");
        payloadJson.Append(Application.identifier);

        payloadJson.Append("\",\"productId\":\"");
        payloadJson.Append(args.purchasedProduct.definition.id);

        payloadJson.Append("\",\"token\":\"");
        string extendReceipt = args.purchasedProduct.receipt;

        JSONObject reciptJson = JSONObject.Parse(extendReceipt);
        string json_for_signature = reciptJson.GetString("Payload");
        Debug.Log("receipt: " + extendReceipt);

        // Removing backslashes unescapes the nested store data so purchaseToken shows up as a
        // plain quoted key that the comma split can isolate; the last fragment containing it wins,
        // and if none does the token is empty.
        string json_objects = extendReceipt.Replace("\\", string.Empty);
        string[] json_object = json_objects.Split(',');
        string changeString = string.Empty;
        for (int i = 0; i < json_object.Length; i++)
        {
            if (json_object[i].Contains("purchaseToken"))
            {
                changeString = json_object[i];
            }
        }

        // For a fragment "purchaseToken":"abc"}" the two replacements leave abc; characters
        // outside these two patterns stay in the token.
        changeString = changeString.Replace("\"purchaseToken\":\"", string.Empty);
        string token = changeString.Replace("\"}\"", string.Empty);

        payloadJson.Append(token);
        payloadJson.Append("\"}");
        Debug.Log("Payload: " + payloadJson);
        return payloadJson.ToString();
    }

    /// <summary>
    /// Grants the item by matching the product id ordinally against each configured field in order;
    /// an unknown id grants nothing and sets success false, which also skips the in-app tracker
    /// event.
    /// </summary>
    private void handlePurchaseSuccess(PurchaseEventArgs args)
    {
        bool success = true;
        if (String.Equals(args.purchasedProduct.definition.id, inapp_no_ads, StringComparison.Ordinal))
        {
            InappManager.Instance.GetButtonYellowChickenMode();
            // Revenue events are sent only for purchases started in this session; the price
            // strings are fixed in code per product.
            if (isBuy)
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "1.99", "NonConsume");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_coin_1, StringComparison.Ordinal))
        {
            InappManager.Instance.GetBUttonChick1();
            if (isBuy)
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "0.99", "Consume");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_coin_2, StringComparison.Ordinal))
        {
            InappManager.Instance.GetButtonChick2();
            if (isBuy)
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "1.99", "Consume");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_coin_3, StringComparison.Ordinal))
        {
            InappManager.Instance.GetButtonChick3();
            if (isBuy)
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "2.99", "Consume");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_fireSpeed, StringComparison.Ordinal))
        {
            InappManager.Instance.GetButtonFireUP();
            if (isBuy)
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "1.99", "Consume");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_ballPower, StringComparison.Ordinal))
        {
            InappManager.Instance.GetBUttonBallPowerUp();
            if (isBuy)
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "1.99", "Consume");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_rotateSpeed, StringComparison.Ordinal))
        {
            InappManager.Instance.GetButtonRotateSpped();
            if (isBuy)
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "1.99", "Consume");
        }
        else
        {
            success = false;
            Debug.Log("PURCHASE FAILED");
        }

        // Lifted for every outcome, including an unknown product.
        if (loadingBlockOff != null)
        {
            loadingBlockOff.Invoke();
        }

        if (success && isBuy && percentTracker != null)
        {
            percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
        }
        // Reset so a later restore or replayed purchase is not tracked as a new buy.
        isBuy = false;
    }
}
