// Stand-ins for the channel store plugins (Amazon, Samsung, OneStore, U8, Alipay/WeChat): not
// rebuilt. The game only picks one by channel (CustomDefine.PaymentWrapper) and reads
// OneStore's error text; none of them sells anything.
public class BasePaymentWrapper
{
}

public class AmazonIapAndroid : BasePaymentWrapper
{
    private static AmazonIapAndroid _instance;
    public static AmazonIapAndroid Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AmazonIapAndroid();
            }
            return _instance;
        }
    }
}

public class SamsungIapAndroid : BasePaymentWrapper
{
    private static SamsungIapAndroid _instance;
    public static SamsungIapAndroid Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SamsungIapAndroid();
            }
            return _instance;
        }
    }
}

public class OneStorePayAndroid : BasePaymentWrapper
{
    private static OneStorePayAndroid _instance;
    public static OneStorePayAndroid Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OneStorePayAndroid();
            }
            return _instance;
        }
    }

    /// <summary>The store's text for an empty product list; empty when it gave none.</summary>
    public string NoProductListErrorMessage = string.Empty;
}

public class U8IapAndroid : BasePaymentWrapper
{
    private static U8IapAndroid _instance;
    public static U8IapAndroid Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new U8IapAndroid();
            }
            return _instance;
        }
    }
}

public class AlipayWechatAndroid : BasePaymentWrapper
{
    private static AlipayWechatAndroid _instance;
    public static AlipayWechatAndroid Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AlipayWechatAndroid();
            }
            return _instance;
        }
    }
}
