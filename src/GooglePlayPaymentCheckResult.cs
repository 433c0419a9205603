/*
 * Turns the server's JSON reply to a Google Play check into a result code and a list of server
 * errors. A non-empty errors array gives ErrorsFromServer. Otherwise purchaseState and
 * consumptionState choose PurchaseStateError, ConsumptionStateError or Success. The second
 * constructor carries a code without any reply.
 */
using System;
using System.Collections.Generic;

public class GooglePlayPaymentCheckResult : IPaymentCheckResult
{
		private PaymentCheckResultCode _code;
		private IPaymentCheckItem _item;
		private List<CheckResultError> _errors = new List<CheckResultError>();
		private string _responceString;

		public GooglePlayPaymentCheckResult( string inputString, IPaymentCheckItem item )
		{
				var json = new JsonObject.JSON( inputString );
				JsonObject.JSON[] errors = json.ToArray<JsonObject.JSON>( "errors" );
				_item = item;
				_responceString = inputString;
				if ( errors.Length > 0 )
				{
						Log.Info( "[GooglePlayPaymentCheck]: errors", LogContext.Default );
						_code = PaymentCheckResultCode.ErrorsFromServer;

						try
						{
								// One top-level code is shared by every error; any exception stops
								// filling the list and keeps what was already added, while the
								// code stays ErrorsFromServer.
								int code = json.ToInt( "code" );
								foreach ( var error in errors )
								{
										_errors.Add( new CheckResultError( code, error ) );
								}

						}
						catch ( Exception )
						{

						}

				}
				else
				{
						// -1 marks a field that is missing from the reply.
						int purchaseState = -1, consumptionState = -1;
						if ( json.fields.ContainsKey( "purchaseState" ) )
						{
								purchaseState = json.ToInt( "purchaseState" );
						}

						if ( json.fields.ContainsKey( "consumptionState" ) )
						{
								consumptionState = json.ToInt( "consumptionState" );
						}

						// For example, purchaseState 1 with consumptionState 0 gives
						// PurchaseStateError, a missing consumptionState (-1) gives
						// ConsumptionStateError, and both at 0 give Success.
						if ( purchaseState != 0 && consumptionState == 0 )
						{
								Log.Info( "[GooglePlayPaymentCheck]: purchase state error", LogContext.Default );
								_code = PaymentCheckResultCode.PurchaseStateError;

						}
						else if ( consumptionState != 0 )
						{
								Log.Info( "[GooglePlayPaymentCheck]: consumption state", LogContext.Default );
								_code = PaymentCheckResultCode.ConsumptionStateError;

						}
						else
						{
								Log.Info( "[GooglePlayPaymentCheck]: item purhcased", LogContext.Default );
								_code = PaymentCheckResultCode.Success;
						}
				}
		}

		public GooglePlayPaymentCheckResult( PaymentCheckResultCode code, IPaymentCheckItem item )
		{
				_code = code;
				_item = item;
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
				return _errors;
		}
}
