/*
 * Holds the outcome of an App Store check: a result code, the checked item, and the raw reply or
 * HTTP error text. Parsing a reply sets Success only when its status field is 0.
 */
using System.Collections.Generic;

public class AppleAppStorePaymentCheckResult : IPaymentCheckResult
{
		private const string STATUS = "status";

		private PaymentCheckResultCode _code;
		private IPaymentCheckItem _item;
		private string _responceString;

		/// <summary>
		/// Stays -1 when no reply was parsed or when the reply has no status.
		/// </summary>
		private int _status = -1;

		public AppleAppStorePaymentCheckResult( string inputString, IPaymentCheckItem item )
		{
				var json = new JsonObject.JSON( inputString );
				_item = item;
				_responceString = inputString;
				if ( json.fields.ContainsKey( STATUS ) )
				{
						_status = json.ToInt( STATUS );
				}

				// A missing status (-1) or any non-zero value gives PurchaseStateError.
				if ( _status == 0 )
				{
						_code = PaymentCheckResultCode.Success;

				}
				else
				{
						_code = PaymentCheckResultCode.PurchaseStateError;
				}
		}

		public AppleAppStorePaymentCheckResult( PaymentCheckResultCode code, IPaymentCheckItem item )
		{
				_code = code;
				_item = item;
		}

		public AppleAppStorePaymentCheckResult( PaymentCheckResultCode code, IPaymentCheckItem item, string wwwError )
		{
				_code = code;
				_item = item;
				_responceString = wwwError;
		}

		public int GetStatus()
		{
				return _status;
		}

		public PaymentCheckResultCode GetCode()
		{
				return _code;
		}

		public IPaymentCheckItem GetItem()
		{
				return _item;
		}

		public string GetResponceString()
		{
				return _responceString;
		}

		public List<CheckResultError> GetErrors()
		{
				// Returns a new empty list on each call, so this result never reports server
				// errors.
				return new List<CheckResultError>();
		}
}
