// Stand-in for the Funplus SDK's billing service (the store and the MyCard third-party payment):
// not rebuilt, and it takes no money. It answers unpaid: the store has no products and every
// purchase fails, unless a test's own call sets products (SetTestProducts) or a paid answer
// (SetTestPaid).
// Answers come on a later frame, as the store's do.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Funplus
{
    public class FunplusProduct
    {
        private string _productId;

        /// <summary>price is in millionths of the currency unit (6990000 is 6.99).</summary>
        public FunplusProduct(string productId, long price, string currencyCode)
        {
            _productId = productId;
            Price = price;
            PriceCurrencyCode = currencyCode;
        }

        public string PriceCurrencyCode { get; private set; }

        public long Price { get; private set; }

        public string GetProductId()
        {
            return _productId;
        }

        public string GetPriceCurrencyCode()
        {
            return PriceCurrencyCode;
        }

        /// <summary>"$6.99" for USD and "EUR 6.99" for the others.</summary>
        public string GetFormattedPrice()
        {
            string amount = (Price / 1000000.0).ToString("0.00", CultureInfo.InvariantCulture);
            return PriceCurrencyCode == "USD" ? "$" + amount : PriceCurrencyCode + " " + amount;
        }
    }

    public class FunplusPayment
    {
        public interface IDelegate
        {
            void OnInitializeSuccess(List<FunplusProduct> products);
            void OnInitializeError(string error);
            void OnPurchaseSuccess(string productId, string throughCargo);
            void OnPurchaseError(string error);
        }

        private static FunplusPayment _instance;
        public static FunplusPayment Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusPayment();
                }
                return _instance;
            }
        }

        private IDelegate _delegate;
        private List<FunplusProduct> _products;
        private bool _paid = false;

        /// <summary>Each Buy's product id, server id and cargo, in order.</summary>
        public readonly List<string[]> Buys = new List<string[]>();

        public void SetDelegate(IDelegate paymentDelegate)
        {
            _delegate = paymentDelegate;
        }

        // Test-only controls (no store API): what the store would list, and whether it takes payment.
        public void SetTestProducts(List<FunplusProduct> products)
        {
            _products = products;
        }

        public void SetTestPaid(bool paid)
        {
            _paid = paid;
        }

        public void StartHelper()
        {
            List<FunplusProduct> products = _products;
            Answer(d =>
            {
                if (products == null || products.Count == 0)
                {
                    d.OnInitializeError("the store has no products");
                }
                else
                {
                    d.OnInitializeSuccess(new List<FunplusProduct>(products));
                }
            });
        }

        public void Buy(string productId, string serverId, string throughCargo)
        {
            Buys.Add(new string[] { productId, serverId, throughCargo });
            Debug.Log("[FunplusPayment] buy " + productId + " server " + serverId + " cargo " + throughCargo);
            bool listed = _products != null && _products.Exists(p => p.GetProductId() == productId);
            bool paid = _paid;
            Answer(d =>
            {
                if (!listed)
                {
                    d.OnPurchaseError("product " + productId + " is not in the store");
                }
                else if (!paid)
                {
                    d.OnPurchaseError("the purchase was not paid");
                }
                else
                {
                    d.OnPurchaseSuccess(productId, throughCargo);
                }
            });
        }

        internal bool Paid
        {
            get { return _paid; }
        }

        private void Answer(Action<IDelegate> call)
        {
            SdkStandInRunner.Post(() =>
            {
                if (_delegate != null)
                {
                    call(_delegate);
                }
            });
        }
    }

    /// <summary>The third-party (MyCard) payment page: answers through its own payment delegate.</summary>
    public class FunplusThirdPartyPayment
    {
        private static FunplusThirdPartyPayment _instance;
        public static FunplusThirdPartyPayment Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusThirdPartyPayment();
                }
                return _instance;
            }
        }

        private FunplusPayment.IDelegate _delegate;

        /// <summary>How many times the page was shown.</summary>
        public int Shown { get; private set; }

        public void SetDelegate(FunplusPayment.IDelegate paymentDelegate)
        {
            _delegate = paymentDelegate;
        }

        /// <summary>Shows the page; it is closed unpaid unless FunplusPayment.SetTestPaid(true).</summary>
        public void Show(string productId)
        {
            Shown++;
            Debug.Log("[FunplusThirdPartyPayment] show " + productId);
            bool paid = FunplusPayment.Instance.Paid;
            SdkStandInRunner.Post(() =>
            {
                if (_delegate == null)
                {
                    return;
                }
                if (paid)
                {
                    _delegate.OnPurchaseSuccess(productId, string.Empty);
                }
                else
                {
                    _delegate.OnPurchaseError("the payment page was closed");
                }
            });
        }
    }
}
