/*
 * Carries one finished payment check result in a public, writable field.
 */
namespace Payment.Events
{
	public class PaymentCheckFinished
	{
		public IPaymentCheckResult CheckResult;

		public PaymentCheckFinished(IPaymentCheckResult checkResult)
		{
			CheckResult = checkResult;
		}
	}
}
