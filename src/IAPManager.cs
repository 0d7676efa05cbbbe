/*
 * Handles in-app purchases through Unity IAP as its store listener. Buying maps a button index to
 * a product id, starts the store purchase and shows a loading panel. The purchase callbacks hide
 * that panel and turn the product id back into an index: indexes 0 to 5 go to the diamond panel's
 * callback and index 6 goes to the VIP panel. The store controller and extensions are stored only
 * when initialization succeeds, and purchases need both.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the last awake instance.
    /// </summary>
    public static IAPManager inst;
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    private bool blnRestore;
    private bool blnPressRestore;

    private int dataLen = 3;

    /// <summary>
    /// Index order matters: a product's position is the index passed to the diamond callback, and
    /// the last entry is the VIP purchase.
    /// </summary>
    private string[] KProducts = { "com.mergerwarriors.ios.one", "com.mergerwarriors.ios.two", "com.mergerwarriors.ios.three", "com.mergerwarriors.ios.four", "com.mergerwarriors.ios.five", "com.mergerwarriors.ios.six", "subscribeVIP" };
    private string[] KProductsAn = { "item1", "item2", "item3", "item4", "item5", "item6", "subscribe" };

    void Awake()
    {
        inst = this;
    }

	void Start () {
        if (Application.platform== RuntimePlatform.Android)
        {
            // Android swaps in its own list before any purchase; both lists keep the same index
            // layout.
            KProducts = KProductsAn;
        }
    }

    private bool IsInitialized()
    {
        // True only after OnInitialized has stored both the controller and the extensions.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnRestore()
    {
        // In the editor it only logs and leaves both restore flags unchanged.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.LogError("Restore success!");
            return;
        }
        blnRestore = true;
        blnPressRestore = true;
    }

    public void OnBuyCoins(int idx)
    {
        UI_Purchase_Loading.inst.Show();
        // idx must be a valid index into KProducts, for example 6 for the VIP purchase.
        BuyCoinsWithIdx(idx);
    }

    /// <summary>
    /// 购买的方法
    /// </summary>
    /// <param name="idx"></param>
    void BuyCoinsWithIdx(int idx)
    {
        // In the editor no store call is made.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.LogError("购买购买购买购买购买购买购买购买购买购买购买购买购买购买购买购买");
            return;
        }

        blnPressRestore = false;
        BuyProductID(KProducts[idx]);

    }

    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Debug.LogError("Buy ProductID: " + productId);
            Product product = m_StoreController.products.WithID(productId);
            // The purchase starts only when the store knows the product and reports it as
            // available; otherwise it only logs.
            if (product != null && product.availableToPurchase)
            {
                Debug.LogError(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.LogError("没出初始化");
        }
    }

    /// <summary>
    /// 恢复购买的结果
    /// </summary>
    /// <param name="result"></param>
    void HandleRestored(bool result)
    {
        // Clears the restore flag whatever the result.
        this.blnRestore = false;
        if (result)
        {
            Debug.LogError("Restore success!");
        }
        else
        {
            Debug.LogError("Restore Failed!");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("<color=#ff0000ff>OnInitialized: PASS</color>");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// 购买成功的方法
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        UI_Purchase_Loading.inst.Hide();
        Debug.LogError("=================购买成功====================");
        // The id is matched against the active product list; for example the third id calls the
        // diamond callback with 2.
        string productId = args.purchasedProduct.definition.id;

        if (productId == KProducts[0])
        {
            Panel_Diamonds.inst.BuyCallBack(0);
        }
        else if (productId == KProducts[1])
        {
            Panel_Diamonds.inst.BuyCallBack(1);
        }
        else if (productId == KProducts[2])
        {
            Panel_Diamonds.inst.BuyCallBack(2);
        }
        else if (productId == KProducts[3])
        {
            Panel_Diamonds.inst.BuyCallBack(3);
        }
        else if (productId == KProducts[4])
        {
            Panel_Diamonds.inst.BuyCallBack(4);
        }
        else if (productId == KProducts[5])
        {
            Panel_Diamonds.inst.BuyCallBack(5);
        }
        else if (productId == KProducts[6])
        {
            Panel_Vip.inst.BuyCallBack();
            Panel_VipBack.inst.Show();
        }

        // Complete tells Unity IAP the purchase is fully handled; an id that matches none of the
        // entries is still marked complete.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 购买失败的方法
    /// </summary>
    /// <param name="product"></param>
    /// <param name="failureReason"></param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only the loading panel is hidden and the reason logged; nothing is granted.
        UI_Purchase_Loading.inst.Hide();
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// 购买性公暴露的接口
    /// </summary>
    /// <param name="value"></param>
    public void ProcessPurchase(int value)
    {

        UI_Purchase_Loading.inst.Hide();
        Debug.LogError("=================购买成功====================");
        // Grants by index without going through the store: value 2 picks KProducts[2] and calls
        // the diamond callback with 2.
        string productId = KProducts[value];

        if (productId == KProducts[0])
        {
            Panel_Diamonds.inst.BuyCallBack(0);
        }
        else if (productId == KProducts[1])
        {
            Panel_Diamonds.inst.BuyCallBack(1);
        }
        else if (productId == KProducts[2])
        {
            Panel_Diamonds.inst.BuyCallBack(2);
        }
        else if (productId == KProducts[3])
        {
            Panel_Diamonds.inst.BuyCallBack(3);
        }
        else if (productId == KProducts[4])
        {
            Panel_Diamonds.inst.BuyCallBack(4);
        }
        else if (productId == KProducts[5])
        {
            Panel_Diamonds.inst.BuyCallBack(5);
        }
        else if (productId == KProducts[6])
        {
            Panel_Vip.inst.BuyCallBack();
            Panel_VipBack.inst.Show();
        }



    }
}
