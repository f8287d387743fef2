/*
 * Wraps Unity IAP for the single remove-ads product. Start builds the catalogue and begins
 * initialisation, and OnInitialized stores the controller that BuyButton needs. When a purchase is
 * processed, the NoAds key is saved, which Manager checks before showing interstitials, and
 * Manager is told to show the confirmation tip.
 */
using UnityEngine;
using UnityEngine.Purchasing;
public class PurchaseManager : MonoBehaviour,IStoreListener {
    //游戏商店控制
    private IStoreController mStoreController;
    //扩展控制
    private IExtensionProvider mExtensionProvider;
    //内购构建器
    private ConfigurationBuilder builder;
    //购买商品的id
    private string consumeable= "remove_ad";
   

	// Use this for initialization
	void Start () {
        // Starts initialisation once, when the store controller is not set yet.
        if (mStoreController==null)
        {
            InitPurchasing();
        }
	}
    ///初始化内购
    public void InitPurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        builder= ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        //添加商品id
        builder.AddProduct(consumeable, ProductType.NonConsumable);
        //初始化
        UnityPurchasing.Initialize(this, builder);
    }
    //点击购买按钮
    public void BuyButton()
    {
        print("按下购买按钮");
        // Before OnInitialized has run, a press does nothing apart from the log line.
        if (IsInitialized())
        {
           Product product= mStoreController.products.WithID(consumeable);
            if(product!=null&&product.availableToPurchase)
            {
               mStoreController.InitiatePurchase(product);
                Debug.Log(product.metadata.localizedPrice);
            }
            else
            {
                Debug.Log("失败");
            }
        }
    }
    //判断IAP是否已经初始化
    private bool IsInitialized()
    {
        return mStoreController != null && mExtensionProvider != null;
    }
    ///进入商品初始化界面
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both references is what makes IsInitialized true.
        mStoreController = controller;
        mExtensionProvider = extensions;
       
    }
    ///初始化失败
    public void OnInitializeFailed(InitializationFailureReason error)
    {
       Debug.Log("初始化失败：" + error);
    }
    ///购买失败
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log( i.definition.id + "\n"+ p);
    }
    ///购买成功
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The exact ordinal id match only controls the logging below.
        if (string.Equals(e.purchasedProduct.definition.id, consumeable, System.StringComparison.Ordinal))
        {
            
                Debug.Log("价格:"+ e.purchasedProduct.metadata.localizedPriceString);
                Debug.Log(e.purchasedProduct.metadata.localizedTitle+ e.purchasedProduct.metadata.localizedDescription);
                Debug.Log("交易号:"+e.purchasedProduct.definition.storeSpecificId);
                Debug.Log("回执单:"+e.purchasedProduct.receipt);
                Debug.Log("商品的id号:"+ e.purchasedProduct.transactionID);
            Debug.Log("购买成功");
        }
        // This runs for every processed purchase. Only the presence of the key matters to Manager,
        // not the value 100.
        PlayerPrefs.SetInt("NoAds", 100);
        Manager._Manager.ShowNoAdSucceseTip();
        // Returning Complete tells Unity IAP that the purchase is finished, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }
}
