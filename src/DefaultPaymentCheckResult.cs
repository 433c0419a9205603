/*
 * Reports a successful check for the item it wraps: GetCode always returns Success, GetErrors
 * returns a new empty list on each call and the response string is empty.
 */
using System.Collections.Generic;

public class DefaultPaymentCheckResult : IPaymentCheckResult
{
    private IPaymentCheckItem _item;

    public DefaultPaymentCheckResult(IPaymentCheckItem item)
    {
        _item = item;
    }

    public PaymentCheckResultCode GetCode()
    {
        return PaymentCheckResultCode.Success;
    }

    public List<CheckResultError> GetErrors()
    {
        return new List<CheckResultError>();
    }

    public IPaymentCheckItem GetItem()
    {
        return _item;
    }

    public string GetResponceString()
    {
        return string.Empty;
    }
}
