/*
 * Connects the game to Unity IAP through one persistent object. Awake keeps the first instance
 * across scenes and destroys any duplicates, and Start registers one non-consumable and three
 * consumable products. Every buy method goes through BuyProductID, which starts an asynchronous
 * purchase; Unity IAP then calls ProcessPurchase on success or OnPurchaseFailed otherwise.
 * OnInitialized stores the store handles in static fields, and nothing can be bought until both
 * are set.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing;
using Inv;

//https://docs.unity3d.com/Packages/com.unity.purchasing@2.1/manual/StoreListenerContent.html
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, like m_StoreController, so the initialized state outlives any single instance.
    /// IsInitialized needs both fields to be non-null.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;
    public static IAPManager instance;
    private static IStoreController m_StoreController; // The Unity Purchasing system.


    /// <summary>
    /// Each field both registers its product with the builder and matches it in ProcessPurchase.
    /// </summary>
    private string removeAds = "remove_Ads";
    private string coin10 = "coin_10";
    private string coin25 = "coin_25";
    private string coin100 = "coin_100";

    /// <summary>
    /// Returns early once both handles exist, so the catalog is never registered twice.
    /// Initialization finishes later, through OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAds, ProductType.NonConsumable);
        builder.AddProduct(coin10, ProductType.Consumable);
        builder.AddProduct(coin25, ProductType.Consumable);
        builder.AddProduct(coin100, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void buyRemoveAds()
    {
        BuyProductID(removeAds);
    }
    public void buy10kcoins()
    {
        BuyProductID(coin10);
    }
    public void buy25kcoins()
    {
        BuyProductID(coin25);
    }

    public void buy100kcoins()
    {
        BuyProductID(coin100);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // IDs are compared ordinally, so a match must be exact and case-sensitive. The coin
        // products grant 10000, 25000 and 100000 through Inventory.AddMoney.
        if (String.Equals(args.purchasedProduct.definition.id, removeAds, StringComparison.Ordinal))
        {
            Inventory.instance.UnlockNoAds();
            Debug.Log("comprou remove ads");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coin10, StringComparison.Ordinal))
        {
            Inventory.instance.AddMoney(10000);
            Debug.Log("comprou 10k");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coin25, StringComparison.Ordinal))
        {
            Inventory.instance.AddMoney(25000);
            Debug.Log("comprou 25k");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, coin100, StringComparison.Ordinal))
        {
            Inventory.instance.AddMoney(100000);
            Debug.Log("comprou 100k");
        }
        else
        {
            Debug.Log("Purchase Failed");
        }
        // Complete is returned on every branch, including an unmatched ID, so Unity IAP treats
        // each delivered purchase as finished rather than pending.
        return PurchaseProcessingResult.Complete;
    }

    private void Awake()
    {
        TestSingleton();
    }

    private void Start()
    {
        // The controller field is static, so a later instance finds it already set and skips
        // initialization.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    private void TestSingleton()
    {
        // A second copy, such as one in a reloaded scene, destroys its own object and leaves the
        // first instance in place.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // The product can be missing from the controller or not currently offered; in either
            // case nothing is bought and only a log line is written.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // A restore is attempted only through the Apple extension on iPhone and macOS players; any
        // other platform just logs. The callback result only reports whether the restore request
        // ran.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions(delegate (bool result) {

                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The handles stay null after a failure, so every later buy or restore call logs that the
        // store is not initialized.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
