/*
 * A lazily created singleton that wraps the store payment SDK. Initialize attaches a payment agent
 * and requests the product list. A server check fills a permit list of product ids and a list of
 * forbidden channels, and sets flags that ask for a product refetch or a client update. BuyProduct
 * and BuyIapProduct check these, record tracking data and one pending callback, and hand off to
 * Buy. Buy either purchases at once or queues a record, refetches products, reruns the check and
 * then buys. OnBuyCallback passes the result to the pending callback and sends purchase tracking.
 */
using UnityEngine;
using Funplus;
using System.Collections;
using System.Collections.Generic;
using DB;
using UI;

public class PaymentManager
{
    private PaymentManager()
    {

    }
    private static PaymentManager _instance = null;
    public static PaymentManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PaymentManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Created once in Initialize. IsReady reads it without a null check, so Initialize must run
    /// before that.
    /// </summary>
    FunplusPaymentAgent payment;
    private bool init = false;
    Dictionary<string, System.Action<bool>> infos = new Dictionary<string, System.Action<bool>>(); 
    /// <summary>
    /// Only one purchase callback is held. Each new purchase replaces it, and OnBuyCallback invokes
    /// it.
    /// </summary>
    System.Action<bool> callBack;
    /// <summary>
    /// The product of the latest purchase attempt, read by OnBuyCallback to look up price and
    /// currency for tracking.
    /// </summary>
    private string productId = string.Empty;
    /// <summary>
    /// Cleared and refilled for each purchase, then passed to purchase tracking when the purchase
    /// succeeds.
    /// </summary>
    private Dictionary<string, object> fbParam = new Dictionary<string, object>();
    /// <summary>
    /// A snapshot of a purchase, held on _records while the product list is refetched.
    /// </summary>
    class PurchaseRecord
    {
        public PurchaseRecord(string productId, string serverId, string throughCargo)
        {
            _productId = productId;
            _serverId = serverId;
            _throughCargo = throughCargo;
        }
        private string _productId = string.Empty;
        public string ProductId
        {
            get
            { return _productId; }
        }
        
        private string _serverId = string.Empty;
        public string ServerId
        {
            get
            { return _serverId; }
        }
        
        private string _throughCargo = string.Empty;
        public string ThroughCargo
        {
            get
            { return _throughCargo; }
        }
    }
    /// <summary>
    /// When true, only products in _permitlist can be bought.
    /// </summary>
    public bool HasWhiteList { get; set; }
    /// <summary>
    /// The purchase blocker times out after PURCHASE_LOCK_TIME / 6, which is 10 seconds.
    /// </summary>
    public const float PURCHASE_LOCK_TIME = 60f;
    /// <summary>
    /// Set from the server reply: true when refresh_product_list is "1", which makes Buy refetch
    /// products before purchasing.
    /// </summary>
    private bool _needFetchProductList = false;
    /// <summary>
    /// True when the server's recharge_limit is "0". Both buy methods then refuse and show the
    /// update dialog.
    /// </summary>
    private bool _needUpdateClient = false;
    /// <summary>
    /// The handle of the blocker timeout. StartCoroutine keeps at most one alive.
    /// </summary>
    private Coroutine m_Coroutine = null;
    private System.Action OnPurchaseFinished;
    
	/// <summary>
	/// Holds product ids, not channel names. SetPermitlist converts each channel through the IAP
	/// platform config.
	/// </summary>
	private List<string> _permitlist = new List<string>();
    /// <summary>
    /// Channel names for which every purchase is refused.
    /// </summary>
    private List<string> _backPlatform = new List<string>(); 
    private Stack<PurchaseRecord> _records = new Stack<PurchaseRecord>();

    public void SetPlatformlist(object org)
    {
        // Replaces the list on every call. Input that is not an ArrayList leaves it empty; null
        // entries are skipped and duplicates are added once.
        _backPlatform.Clear();
        ArrayList list = org as ArrayList;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    string conditionValue = list[i].ToString();
                
                    if (!_backPlatform.Contains(conditionValue))
                    {
                        _backPlatform.Add(conditionValue);
                    }
                }
            }
       }
    }

    public void SetPermitlist(object org)
    {
        _permitlist.Clear();
        ArrayList list = org as ArrayList;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    string channel = list[i].ToString();
                    
                    // Each entry is looked up for the current runtime platform. Entries with no
                    // config row are dropped, and the row's product_id is stored.
                    IAPPlatformInfo info = ConfigManager.inst.DB_IAPPlatform.Get(Application.platform, channel);
                    if (info != null)
                    {
                        if(!_permitlist.Contains(info.product_id))
                        {
                            _permitlist.Add(info.product_id);
                        }
                    }
                }
            }
        }                
    }

    private string paymentServerId = string.Empty;
    public string PaymentServerId
    {
        set { paymentServerId = value; }
        get { return paymentServerId; }
    }

    public void ShowMyCard()
    {
        // Does nothing in the editor, or when CustomDefine.IsMyCardDefine() is false.
        if (Application.isEditor) return;
        if (CustomDefine.IsMyCardDefine())
        {
            FunplusThirdPartyPayment.Instance.Show(string.Empty);
        }
    }

    public void Initialize()
    {
        // The guard creates the agent and subscribes OnBuyCallback only once. Later calls still
        // re-register the delegate and request the product list again.
        if (!init)
        {
            init = true;
            payment = new FunplusPaymentAgent();
            payment.OnBuyCallBack += OnBuyCallback;
        }
        FunplusPayment.Instance.SetDelegate(payment);
        if (CustomDefine.IsMyCardDefine())
        {
            FunplusThirdPartyPayment.Instance.SetDelegate(payment);
        }

        GetProductList();
    }

    public void GetPayStatus()
    {
        // Sends the currency of the first loaded product, which is empty if products have not
        // arrived yet.
        RequestManager.inst.SendLoader("player:checkShieldingPay", Utils.Hash("uid", PlayerData.inst.uid, "currency_code",
                                                             GetCurrencyCode()), OnWhiteListCallBack, true, false);
    }
    private void OnWhiteListCallBack(bool success, object result)
    {
        // A failed reply changes nothing. A successful one first resets all three flags, so a
        // missing key means false. The permit and forbidden lists are replaced only when their
        // keys are present.
        if (success)
        {
            Hashtable hash = result as Hashtable;
            HasWhiteList = false;
            _needFetchProductList = false;
            _needUpdateClient = false;
            if (hash != null && hash.ContainsKey("status") && hash["status"] != null)
            {
                string str = hash["status"].ToString();
                str = str.Trim();
                // Values are compared after ToString and Trim, so a string "1" and a number 1 both
                // match.
                HasWhiteList = (str == "1");
            }
            if (hash != null && hash.ContainsKey("refresh_product_list") && hash["refresh_product_list"] != null)
            {
                string str = hash["refresh_product_list"].ToString();
                str = str.Trim();
                _needFetchProductList = (str == "1");
            }

            if (hash != null && hash.ContainsKey("permitlist") && hash["permitlist"] != null)
            {
                SetPermitlist(hash["permitlist"]);
            }

            if (hash != null && hash.ContainsKey("forbidden_platform") && hash["forbidden_platform"] != null)
            {
                SetPlatformlist(hash["forbidden_platform"]);
            }

            if (hash != null && hash.ContainsKey("recharge_limit") && hash["recharge_limit"] != null)
            {
                string str = hash["recharge_limit"].ToString();
                str = str.Trim();
                _needUpdateClient = (str == "0");
            }    
        }
    }
    private void FetchProductList()
    {
        // Subscribes before requesting, so the finish event reaches OnFetchFinish. OnFetchFinish
        // unsubscribes again, so each subscription handles one fetch.
        payment.OnFetchProductListFinish += OnFetchFinish;
        GetProductList();
    }
    private void OnFetchFinish()
    {
        payment.OnFetchProductListFinish -= OnFetchFinish;
        // When the engine is not ready, queued records stay on _records and no check runs.
        if (!GameEngine.IsReady())
            return;
        RequestManager.inst.SendRequest("player:checkShieldingPay", Utils.Hash("uid", PlayerData.inst.uid, "currency_code", 
            GetCurrencyCode()), OnWhiteListRequestCallBack, true);
    }

    private void OnWhiteListRequestCallBack(bool success, object result)
    {
        // Applies the fresh reply first, so the forbid test below uses the updated lists. Only the
        // most recently pushed record is used.
        OnWhiteListCallBack(success, result);
        if (_records.Count > 0)
        {
            PurchaseRecord rec = _records.Pop();
            string key = string.Empty;
            if (IsForbiddenBuy(rec.ProductId, ref key))
            {
                string title = I2.Loc.ScriptLocalization.Get("iap_payment_3rdparty_cancel_title");
                key = "iap_payment_3rdparty_violation_description";
                string content = I2.Loc.ScriptLocalization.Get(key);
                FunplusSdkUtils.Instance.ShowAlert(title, content, "OK");
                if (callBack != null)
                {
                    callBack(false);
                }
                callBack = null;
                _records.Clear();
                return;
            }
            FunplusPayment.Instance.Buy(rec.ProductId, rec.ServerId, rec.ThroughCargo);
            // The stack is cleared after a buy as after a refusal, so older queued purchases are
            // dropped.
            _records.Clear();
        }
    }

    public void GetProductList()
    {
        // Products arrive asynchronously. Until then ProductList is null or empty and the buy
        // methods refuse.
        FunplusPayment.Instance.StartHelper();
    }

    private void OnBuyCallback(bool success)
    {
        // The failure alert is shown only on iOS. The pending callback is still called on every
        // platform.
        if (!success && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string title = I2.Loc.ScriptLocalization.Get("iap_payment_3rdparty_cancel_title");
            string key = "account_apple_payment_failed_description";
            string content = I2.Loc.ScriptLocalization.Get(key);

            FunplusSdkUtils.Instance.ShowAlert(title, content, "OK");
        }
        if (callBack != null)
        {
            callBack(success);
            if (success)
            {
                StatsData statsData = DBManager.inst.DB_Stats.Get("pay_count");
                // The first-purchase event is sent when the stored pay_count equals 1.
                if (statsData != null && statsData.count > 0 && statsData.count == 1)
                {
                    TrackEvent.Instance.SendFirstPurchase();
                }
                TrackEvent.Instance.Trace(TrackEvent.Name.PURCHASE, TrackEvent.Type.GA);
                // Uses the product id saved by the last buy call and converts the price with
                // GetRealPrice.
                var realPrice = GetRealPrice(productId, string.Empty);
                string priceCurrencyCode = GetCurrencyCode(productId, string.Empty);
                TrackEvent.Instance.TracePurchaseToFB((float)realPrice, priceCurrencyCode, fbParam);
            }
        }
    }

    #region id,price,currency
    public string GetCurrencyCode(string productId, string payId)
    {
        FunplusProduct product = Instance.GetProduct(productId);
        if (product != null)
        {
            return product.PriceCurrencyCode;
        }
        // Returns "$" when the product is not in the loaded list.
        return "$";
    }

    public double GetRealPrice(string productId, string payId )
    {
        FunplusProduct product = Instance.GetProduct(productId );
        if (product != null)
        {
            // The SDK price is in millionths: 4990000 gives 4.99. Without a product, the config
            // price for payId is used, and 0 when there is none.
            return product.Price / 1000000.0;
        }
        else
        {
            ConfigIAPFakePriceInfo priceInfo = ConfigManager.inst.DB_IAPPrice.Get(payId);
            if (priceInfo != null)
            {
                return priceInfo.price;
            }
        }
        return 0.0f;
    }

    public  string GetFormattedPrice(string productId, string payId )
    {
        FunplusProduct product = Instance.GetProduct(productId);
        if (product != null)
        {
            // Products priced in AED are formatted by hand from the millionths value, so 3670000
            // gives "AED3.67". Others use the SDK's own formatting. The fallback is "$" plus the
            // config price, then "N/A".
            if( product.GetPriceCurrencyCode() == "AED" )
            {
                return "AED" + ( product.Price / 1000000.0 ).ToString( "f2" );
            }

            return product.GetFormattedPrice();
        }
        else
        {
            ConfigIAPFakePriceInfo priceInfo = ConfigManager.inst.DB_IAPPrice.Get(payId);
            if (priceInfo != null)
            {
                return "$" + priceInfo.price.ToString("f2");
            }
        }
        return "N/A";
    }
    #endregion

    public bool IsReady
    {
        get
        {
            return (payment.Products != null);
        }
    }

    public List<FunplusProduct> ProductList
    {
        get
        {
            if (payment != null)
            {
                return payment.Products;
            }
            return null;
        }
    }

    public string GetCurrencyCode()
    {
        List<FunplusProduct> list = ProductList;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Returns the currency of the first product. It is empty when no products are
                // loaded.
                return list[i].PriceCurrencyCode;
            }
        }
        return string.Empty;
    }

    public FunplusProduct GetProduct(string id)
    {
        List<FunplusProduct> list = ProductList;
        if (list != null)
        {
            // A linear search by product id. It returns null when the id is absent or the list is
            // missing.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].GetProductId() == id)
                {
                    return list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 有付费记录则为付费玩家
    /// </summary>
    /// <value><c>true</c> if this instance is paid user; otherwise, <c>false</c>.</value>
    public bool IsPaidUser
    {
        get
        {
            StatsData statsData = DBManager.inst.DB_Stats.Get("pay_count");
            if (statsData != null && statsData.count > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// BIStep and BIDataFormat are serialized to JSON as tracking event data. PushBI leaves d_c3
    /// null.
    /// </summary>
    public class BIStep
    {
        public string key;
        public string value;
    }

    public class BIDataFormat
    {
        public BIStep d_c1;
        public BIStep d_c2;
        public BIStep d_c3;
    }
    protected void PushBI(string pruductId, string productName)
    {
        // When the SDK is not installed, both tracking calls below are skipped.
        if (!FunplusSdk.Instance.IsSdkInstalled())
            return;
        BIStep c1 = new BIStep();
        c1.value = pruductId;
        c1.key = "product_id";
        BIStep c2 = new BIStep();
        c2.value = productName;
        c2.key = "product_name";

        BIDataFormat format = new BIDataFormat();
        format.d_c1 = c1;
        format.d_c2 = c2;
        string jsonData = Utils.Object2Json(format);
        FunplusBi.Instance.TraceEvent("payment_start", jsonData);
        TrackEvent.Instance.Trace(TrackEvent.Name.PAYMENT_START, TrackEvent.Type.Adjust);
    }

    public void BlockBuyProduct( string productId, string packageName, string groupName, System.Action<bool> callback, System.Action finish = null)
    {
        // Stores the finish action, starts the 10-second timeout, shows the blocker and listens
        // for the payment_success push. The push, a failed buy or the timeout each call
        // OnPushPaymentSuccess. A successful buy callback alone does not release the blocker.
        OnPurchaseFinished = finish;
        StartCoroutine();
        UIManager.inst.ShowManualBlocker();
        MessageHub.inst.GetPortByAction("payment_success").AddEvent(OnPushPaymentSuccess);
        Instance.BuyProduct(productId, packageName, groupName, string.Empty, (success) => 
        {
            if (!success)
            {
                OnPushPaymentSuccess(null);
            }
            if(callback != null)
            {
                callback(success);
            }
        });
    }

    private void OnPushPaymentSuccess(object result)
    {
        // Undoes the listener, the blocker and the timer, then runs the finish action. The action
        // is not cleared here.
        MessageHub.inst.GetPortByAction("payment_success").RemoveEvent(OnPushPaymentSuccess);
        UIManager.inst.HideManualBlocker();
        StopCoroutine();
        if (OnPurchaseFinished != null)
            OnPurchaseFinished();
    }

    private void StartCoroutine()
    {
        // Stops any earlier timer, so only one timeout is pending.
        StopCoroutine();
        m_Coroutine = Utils.ExecuteInSecs(PURCHASE_LOCK_TIME / 6f, () =>
        {
            OnPushPaymentSuccess(null);   
        });
    }

    private void StopCoroutine()
    {
        if(m_Coroutine != null)
        {
            Utils.StopCoroutine( m_Coroutine);
            m_Coroutine = null;
        }   
    }
    
    private string GetNoLoginDesc()
    {
        // Starts from a default message key that each channel can override. For the Onestore
        // channel, a non-empty SDK message is returned as is, without localization.
        string noLoginDesc = "account_googleplay_no_login_error";
        switch (CustomDefine.Channel)
        {
            case CustomDefine.ChannelEnum.Amazon:
                noLoginDesc = "account_amazon_no_login_error";
                break;
            case CustomDefine.ChannelEnum.Onestore:
                if (OneStorePayAndroid.Instance.NoProductListErrorMessage != string.Empty)
                {
                    return OneStorePayAndroid.Instance.NoProductListErrorMessage;   
                }
                else
                {
                    noLoginDesc = "account_onestore_no_login_error";
                }
                break;
            case CustomDefine.ChannelEnum.Samsung:
                noLoginDesc = "account_samsung_no_login_error";
                break;
        }
        return I2.Loc.ScriptLocalization.Get(noLoginDesc);
    }
    
    public void BuyProduct(string productId, string packageName = "", string groupName  = "", string orderId = "", System.Action<bool> callBack = null)
    {
        // With no products, the callback gets false at once. On Android a dialog explains why, and
        // no purchase is tried.
        if (ProductList == null || (ProductList != null && ProductList.Count == 0))
        {
            if (callBack != null)
            {
                callBack(false);   
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                string noLoginDesc = GetNoLoginDesc();
                string title = I2.Loc.ScriptLocalization.Get("account_warning_title");
                string okText = I2.Loc.ScriptLocalization.Get("id_uppercase_okay");
                string cancelText = I2.Loc.ScriptLocalization.Get("id_uppercase_cancel");
				UIManager.inst.ShowConfirmationBox(title, noLoginDesc, okText, cancelText, ChooseConfirmationBox.ButtonState.OK_CENTER, null, null, null);
			}
            return;
        }
        try
        {
            // Refuses before the callback is stored, so the earlier pending callback is kept.
            if (_needUpdateClient)
            {
                NeedUpdateHandler();
                if(callBack != null)
                {
                    callBack(false);    
                }
                return;
            }
            fbParam.Clear();
            this.callBack = callBack;
            // The cargo is pipe-separated: uid 123, package "p", group "g", server "s" and an
            // empty order give "123|p|g|s|".
            string throughCargo = PlayerData.inst.uid.ToString() + "|" + packageName + "|" + groupName + "|" + paymentServerId + "|" + orderId;
            PushBI(productId, groupName + ":" + packageName);
            fbParam.Add("fb_content_id", productId);
            fbParam.Add("Package Name", packageName);
            fbParam.Add("Group Name", groupName);
            fbParam.Add("Payment Server", paymentServerId);
            this.productId = productId;
            // Both tracking events are sent before the forbid check, so refused attempts are
            // tracked too.
            PushWhiteListBI(productId, packageName, throughCargo);
            string key = string.Empty;
            if (IsForbiddenBuy(productId, ref key))
            {
                string title = I2.Loc.ScriptLocalization.Get("iap_payment_3rdparty_cancel_title");
                key = "iap_payment_3rdparty_violation_description";
                string content = I2.Loc.ScriptLocalization.Get(key);
                FunplusSdkUtils.Instance.ShowAlert(title, content, "OK");
                if (callBack != null)
                {
                    callBack(false);
                }
                // Clears the pending callback so a later SDK result does not reach this caller.
                this.callBack = null;
                return;
            }
            Buy(productId, paymentServerId, throughCargo);
        }
        catch
        {
        }
    }

    private void NeedUpdateHandler()
    {
        string content = I2.Loc.ScriptLocalization.Get("account_temporary_unable_topup_update_description");
        string title = I2.Loc.ScriptLocalization.Get("account_temporary_unable_topup_title");
        string okText = I2.Loc.ScriptLocalization.Get("id_uppercase_update");
        // The same handler is given for every button, so any choice leads to the update link.
        UIManager.inst.ShowConfirmationBox(title, content, okText, okText, ChooseConfirmationBox.ButtonState.OK_CENTER, HandleUpdateBtnClick, HandleUpdateBtnClick, HandleUpdateBtnClick);
    }

    private void HandleUpdateBtnClick()
    {   
        // Does nothing when no update URL is set.
        if (!string.IsNullOrEmpty(NetApi.inst.UpdateURL))
        {
            Application.OpenURL(NetApi.inst.UpdateURL);
        }
    }
    
    private void Buy(string productId, string serverId, string param)
    {  
        // When a refetch is needed, the purchase is queued with the current paymentServerId.
        // OnWhiteListRequestCallBack completes it after the products reload and the server check
        // runs again.
        if (_needFetchProductList)
        {
            PurchaseRecord rec = new PurchaseRecord(productId, paymentServerId, param);
            _records.Push(rec);
            FetchProductList();
        }
        else
        {
            FunplusPayment.Instance.Buy(productId, paymentServerId, param);
        }
    }

    public void BuyIapProduct(string productId, string iapId, string packageName = "", string groupName = "", System.Action<bool> callBack = null)
    {
        if (ProductList == null || (ProductList != null && ProductList.Count == 0))
        {
            if(callBack != null)
            {
                callBack(false);
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                string noLoginDesc = GetNoLoginDesc();
                string title = I2.Loc.ScriptLocalization.Get("account_warning_title");
                string okText = I2.Loc.ScriptLocalization.Get("id_uppercase_okay");
                string cancelText = I2.Loc.ScriptLocalization.Get("id_uppercase_cancel");
                UIManager.inst.ShowConfirmationBox(title, noLoginDesc, okText, cancelText, ChooseConfirmationBox.ButtonState.OK_CENTER, null, null, null);	
            }
            return;
        }
        try
        {
            // As in BuyProduct, an update that is required refuses the purchase.
            if (_needUpdateClient)
            {
                NeedUpdateHandler();
                if(callBack != null)
                {
                    callBack(false);
                }
                return;
            }
            fbParam.Clear();
            this.callBack = callBack;
            // Unlike BuyProduct, the cargo holds only uid, iapId and group, for example "123|i|g",
            // with no server or order.
            string throughCargo = PlayerData.inst.uid.ToString() + "|" + iapId + "|" + groupName;
            PushBI(productId, groupName + ":" + packageName);
            fbParam.Add("fb_content_id", productId);
            fbParam.Add("Package Name", packageName);
            fbParam.Add("Group Name", groupName);
            fbParam.Add("Payment Server", paymentServerId);
            this.productId = productId;
            PushWhiteListBI(productId, packageName, throughCargo);
            string key = string.Empty;
            if (IsForbiddenBuy(productId, ref key))
            {
                string title = I2.Loc.ScriptLocalization.Get("iap_payment_3rdparty_cancel_title");
                key = "iap_payment_3rdparty_violation_description";
                string content = I2.Loc.ScriptLocalization.Get(key);
                FunplusSdkUtils.Instance.ShowAlert(title, content, "OK");
                if (callBack != null)
                {
                    callBack(false);
                }
                this.callBack = null;
                return;
            }
            Buy(productId, paymentServerId, throughCargo);
        }
        catch
        {
        }
    }

    bool IsForbiddenBuy(string productId, ref string contentKey)
    {
        // When CustomDefine.IsU8Define() is true, every purchase is allowed.
        if (CustomDefine.IsU8Define()) return false;

        string channel = CustomDefine.GetIAPChannel();
        // A forbidden channel is checked before the permit list, so it refuses every product.
        if (_backPlatform.Contains(channel))
        {
            contentKey = "account_channel_payment_error";
            return true;
        }
        
        // Whitelist mode with an empty permit list refuses every product.
        if (HasWhiteList)
        {
            if (!_permitlist.Contains(productId))
            {
                contentKey = "account_sdk_payment_error";
                return true;
            }            
        }       
        return false;
    }

    private void PushWhiteListBI(string productId, string packageName, string throughCargo)
    {
        string channel = CustomDefine.GetIAPChannel();
        // The event is sent whenever a restriction is active, even when this product is allowed.
        // The event id marks a forbidden channel separately.
        if (HasWhiteList || _backPlatform.Contains(channel))
        {
            BIStep c1 = new BIStep();
            c1.value = productId;
            c1.key = "product_id";
            BIStep c2 = new BIStep();
            c2.value = GetCurrencyCode();
            c2.key = "currency_code";

            BIStep c3 = new BIStep();
            c3.value = throughCargo;
            c3.key = "through_cargo";

            BIDataFormat format = new BIDataFormat();
            format.d_c1 = c1;
            format.d_c2 = c2;
            format.d_c3 = c3;
            string jsonData = Utils.Object2Json(format);
            string eventId = "payment_forbidden";
            if (_backPlatform.Contains(channel))
            {
                eventId = "payment_platform_forbidden";
            }
            FunplusBi.Instance.TraceEvent(eventId, jsonData);
        }
    }

    /// <summary>
    /// Returns 13 ids: gold0–gold5, month0–month2, dailyrecharge0–dailyrecharge2 and subscription0,
    /// each prefixed by the settings product id.
    /// </summary>
    public List<string> GetProducts()
    {
        List<string> dest = new List<string>();
        string productId = SettingReader.Instance.GetProductID();
        for (int i = 0; i < 6; i++)
        {
            dest.Add(productId + ".gold" + i);
        }
        for (int i = 0; i < 3; i++)
        {
            dest.Add(productId + ".month" + i);
        }
        for (int i = 0; i < 3; i++)
        {
            dest.Add(productId + ".dailyrecharge" + i);
        }
        dest.Add(productId + ".subscription0");
        return dest;
    }

    public Dictionary<string, double> GetDefaultPrices()
    {
        string productId = SettingReader.Instance.GetProductID();
        // Maps the same 13 ids to fixed prices. A new dictionary is built on each call, and this
        // local variable hides the field of the same name.
        Dictionary<string, double> infos = new Dictionary<string, double>()
        {
            {productId + ".gold0", 6},
            {productId + ".gold1", 30},
            {productId + ".gold2", 68},
            {productId + ".gold3", 128},
            {productId + ".gold4", 328},
            {productId + ".gold5", 648},
            {productId + ".month0", 30},
            {productId + ".month1", 68},
            {productId + ".month2", 128},
            {productId + ".dailyrecharge0", 30},
            {productId + ".dailyrecharge1", 68},
            {productId + ".dailyrecharge2", 128},
            {productId + ".subscription0", 30},
        };
        return infos;
    }
    public string GetPackageType()
    {
        string groupName = string.Empty;
        // Some channels have their own group name and several share "official". Any other channel
        // uses the OS string from the native manager.
        switch (CustomDefine.Channel)
        {
		case CustomDefine.ChannelEnum.Amazon:
			groupName = "amazon";
			break;
		case CustomDefine.ChannelEnum.Samsung:
			groupName = "samsung";
			break;
        case CustomDefine.ChannelEnum.Onestore:
            groupName = "onestore";
            break;
		case CustomDefine.ChannelEnum.SQWAN:
            groupName = "cn37";
            break;
        case CustomDefine.ChannelEnum.Mycard:
        case CustomDefine.ChannelEnum.ALIPAY:
        case CustomDefine.ChannelEnum.WECHAT:
        case CustomDefine.ChannelEnum.OFFICIAL:
            groupName = "official";
			break;
        default:
            groupName = NativeManager.inst.GetOS();
            break;
        }
        return groupName;
    }
    
}
