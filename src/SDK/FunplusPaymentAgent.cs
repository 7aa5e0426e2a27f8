using System;
using System.Collections.Generic;
using Funplus;
using UnityEngine;

/// <summary>
/// Receives the billing service's answers (store and third-party payment): keeps the product
/// list and reports each purchase. Products stays null until the store has listed products.
/// </summary>
public class FunplusPaymentAgent : FunplusPayment.IDelegate
{
    public event Action<bool> OnBuyCallBack;
    /// <summary>
    /// Raised whenever the store answers a product-list request, listed or not.
    /// </summary>
    public event Action OnFetchProductListFinish;

    public List<FunplusProduct> Products
    {
        get;
        private set;
    }

    public void OnInitializeSuccess(List<FunplusProduct> products)
    {
        Products = products;
        FetchFinish();
    }

    public void OnInitializeError(string error)
    {
        Debug.LogWarning("[Payment] product list: " + error);
        FetchFinish();
    }

    public void OnPurchaseSuccess(string productId, string throughCargo)
    {
        BuyFinish(true);
    }

    public void OnPurchaseError(string error)
    {
        Debug.LogWarning("[Payment] purchase: " + error);
        BuyFinish(false);
    }

    void FetchFinish()
    {
        if (OnFetchProductListFinish != null)
        {
            OnFetchProductListFinish();
        }
    }

    void BuyFinish(bool success)
    {
        if (OnBuyCallBack != null)
        {
            OnBuyCallBack(success);
        }
    }
}
