using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Sets up Unity IAP with a single non-consumable product. A purchase of it turns off ads through
/// dataResults.RemoveAds.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    private DataController dataController;

    // Product identifiers for all products capable of being purchased
    // General product identifiers for store
    public static string Product_NoAds = "noads";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original"; 

    // Unity IAP objects 
    private static IStoreController m_StoreController;          
    /// <summary>
    /// Static, so the store connection is shared by every instance and survives scene loads. Start
    /// initializes only while m_StoreController is still null.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; 

    void Start()
    {
        dataController = FindObjectOfType<DataController>();

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }


    // START IAP ROUTINES -------------------------------------------------------------

    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        { 
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.

        //NON-CONSUMABLE
        builder.AddProduct(Product_NoAds, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize (this, builder);
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so both being non-null means setup
    /// finished.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyNoAds()
    {
        BuyProductID (Product_NoAds);
    }


    /// <summary>
    /// Call only after OnInitialized, since m_StoreController is null before then. "noads" must
    /// stay equal to Product_NoAds.
    /// </summary>
    public string GetProductPrice()
    {
        return m_StoreController.products.WithID("noads").metadata.localizedPriceString;
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase (product);
                // InitiatePurchase only starts the purchase, so this log shows the listed price
                // and not that the purchase went through.
                Debug.Log("Product Price: " + product.metadata.localizedPriceString);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
  
    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
   
    }

    //    
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// The id comparison is ordinal, so it is case-sensitive. Complete is returned for recognized
    /// and unrecognized products alike, so neither is delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A non-consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, Product_NoAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The non-consumable item has been successfully purchased, remove ads for the player.
            dataController.dataResults.RemoveAds = true;
        }
        // Or ... an unknown product has been purchased by this user.
        else 
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
