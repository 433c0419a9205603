/*
 * Approves payments without contacting any server: CheckPayment wraps the given item in a
 * DefaultPaymentCheckResult, whose code is always Success, and raises OnPaymentCheckFinished
 * before returning, so subscribers run inside the CheckPayment call itself.
 */
using System;
using UnityEngine;

public class DefaultPaymentCheck : IPaymentCheck
{
    public event Action<IPaymentCheckResult> OnPaymentCheckFinished;

    public void CheckPayment(IPaymentCheckItem data)
    {
        var dataString = string.Format("orderId:{0}, packageName:{1}, productId: {2}, token:{3}, price: {4}",
            data.GetOrderId(), data.GetPackageName(), data.GetProductId(), data.GetToken(), data.GetPrice());
        FireOnPaymentCheckFinishedEvent(new DefaultPaymentCheckResult(data));
    }

    private void FireOnPaymentCheckFinishedEvent(IPaymentCheckResult result)
    {
        if (OnPaymentCheckFinished != null)
        {
            OnPaymentCheckFinished(result);
        }
    }
}
