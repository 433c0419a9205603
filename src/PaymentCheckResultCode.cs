/// <summary>
/// Outcome of a payment check; Success is 0, hence the default value.
/// </summary>
public enum PaymentCheckResultCode
{
    Success,
    Timeout,
    HttpError,
    ItemNotValid,
    ErrorsFromServer,
    ConsumptionStateError,
    PurchaseStateError
}
