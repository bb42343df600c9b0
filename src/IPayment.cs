/*
 * Declares the base for payment back ends: subclasses implement purchase, product query and
 * listener removal, and callers get results through the three public callback fields, which start
 * null until a caller assigns them.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class IPayment
{

    public delegate void DelegatePurchaseSuccess(string productId, string token);
    public DelegatePurchaseSuccess purchaseSuccessCallback = null;


    public delegate void DelegateQueryProductDone(List<IapItem> lstItem);
    public DelegateQueryProductDone queryListProductCallback = null;

    public delegate void DelegateShowErrorPayment(string errorMsg);
    public DelegateShowErrorPayment showPaymentErrorCallback = null;


    public abstract string[] Sorting();
    public abstract void MakePayment(string productId);
    public abstract void QueryListProduct();

    public abstract void RemovePaymentEventListener();


}
