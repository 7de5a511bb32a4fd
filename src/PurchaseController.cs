using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP calls OnInitialized, ProcessPurchase and OnPurchaseFailed on this listener after
/// UnityPurchasing.Initialize.
/// </summary>
public class PurchaseController : MonoBehaviour, IStoreListener
{
    //Дает доступ к Google Play
    private const string GOOGLE_PLAY_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    private const string ANDROID_TEST_PURCHASE = "android.test.purchased";

    /// <summary>
    /// Coins credited for each pack in ProcessPurchase.
    /// </summary>
    private const int SMAL_PACK_SUM = 10000;
    private const int MEDIUM_PACK_SUM = 50000;
    private const int LARGE_PACK_SUM = 200000;

    /// <summary>
    /// These are static so they outlive a single instance, and Start initializes only while they
    /// are still null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static string kProductIDConsumable =    "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription =  "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";
    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original"; 

    private static PurchaseController purchaseControllerInstance;

    private static Action<bool> purchaseCallback;
   
    private void Awake()
    {
        // The most recently awakened instance is the one returned by PurchaseControllerInstance.
        purchaseControllerInstance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        //Покупки
        builder.AddProduct("small_coins_pack", ProductType.Consumable);
        // These IDs must match the case labels in ProcessPurchase, or a bought pack grants
        // nothing.
        builder.AddProduct("medium_coins_pack", ProductType.Consumable);
        builder.AddProduct("large_coins_pack", ProductType.Consumable);
       

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    /// <summary>
    /// All three Buy methods share one path. A product's type comes from its AddProduct
    /// registration, not from which method was called.
    /// </summary>
    public void BuyConsumable(string productID)
    {
        BuyProductID(productID);
    }
    // УКАЗЫВАЕМ ID ПРОДУКТА, ЗАПУСКАЕМ ПОКУПКУ 
    public void BuyNonConsumable(string productID)
    {
        BuyProductID(productID);
    }
    // УКАЗЫВАЕМ ID ПРОДУКТА, ЗАПУСКАЕМ ПОКУПКУ 
    public void BuySubscription(string productID)
    {
        BuyProductID(productID);
    }
    // Выполнение покупки
    private void BuyProductID(string productId)
    {
        if (IsInitialized())    //Проверяем, запущен ли UnityPurchasing
        {
            // An ID that was never registered gives null and only logs a failure.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            // ...ошибка покупки, не проинициализирован в функции Initialize.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    // УСТАНОВЛИВАЕМ ВОССТАНОВЛЕНИЕ ПОКУПОК 
    // напр. Если устройство было потеряно, требует восстановления. 
    public void RestorePurchases()
    {
        // Если проинициализированно?
        if (!IsInitialized())
        {
            // ...ошибка покупки, не проинициализирован в функции Initialize.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Если на платформе Apple App Store, восстановить покупки
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Restoring is attempted only on iPhone and macOS players. Other platforms just log.
            Debug.Log("RestorePurchases started ...");

            // Получение расшиерний для платформы
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Вызываем restore
            apple.RestoreTransactions((result) => {
                // Возвращает результат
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

        // управление ссылками на покупателя
        m_StoreController = controller;
        // управление ссылками на расширения для специфичной платформы
        m_StoreExtensionProvider = extensions;
    }
    // Инициализация не удалась - обработка ошибки
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing has failed to initialize. Check InitializationFailureReason for more information.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    // Триггер для срабатывания покупки, выбор действия в выбранной покупки
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = true; 

        if (validPurchase)
        {
            // Проверка ID кнопки покупки
            switch (args.purchasedProduct.definition.id)
            {
                // An unlisted product ID falls through and still returns Complete without
                // crediting coins.
                case "small_coins_pack":
                    UserController.CallCoinsCountUpdate(SMAL_PACK_SUM);
                    Debug.Log("You buy SmalPack");
                    break;
                case "medium_coins_pack":
                    UserController.CallCoinsCountUpdate(MEDIUM_PACK_SUM);
                    Debug.Log("You buy MediumPack");
                    break;
                case "large_coins_pack":
                    UserController.CallCoinsCountUpdate(LARGE_PACK_SUM);
                    Debug.Log("You buy LargePack");
                    break;
            }
            
            // Complete marks the purchase as processed, so the store does not deliver it again.
            // The coins must be credited before this return.
            return PurchaseProcessingResult.Complete;
        }
        else
        {
            Debug.Log("Error 404");
        }
        return PurchaseProcessingResult.Complete;
    }
    // Сработает если невыполнена покупка
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // storeSpecificId is logged because it is the ID the store itself uses.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    public static PurchaseController PurchaseControllerInstance {
        get {
            return purchaseControllerInstance;
        }
    }
}
