/*
 * Asks the payment server to verify a Google Play purchase and reports the outcome through
 * OnPaymentCheckFinished. CheckPayment rejects an item that lacks a package name, product id or
 * token with ItemNotValid at once. Otherwise it builds a GET query holding all the purchase fields
 * and starts a coroutine. The coroutine polls every half second for up to 30 seconds and raises
 * exactly one result: the parsed reply, HttpError or Timeout. The server base is chosen the same
 * way as in the App Store check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class GooglePlayPaymentCheck : IPaymentCheck
{
		private const float TIMEOUT = 30f;

		private readonly ServerConfig _serverConfig;

		public event Action<IPaymentCheckResult> OnPaymentCheckFinished;

		public GooglePlayPaymentCheck( ServerConfig serverConfig )
		{
				_serverConfig = serverConfig;
		}

		public void CheckPayment( IPaymentCheckItem item )
		{
				if ( IsItemValid( item ) )
				{
						var request = GetRequest( item.GetPackageName(), item.GetProductId(), item.GetToken(), item.GetPrice(), item.GetOrderId() );
						CoroutineExtensions.Execute( CheckRequest( request, item ) );

				}
				else
				{
						Log.Info( "[GooglePlayPaymentCheck]: item not valid", LogContext.Default );
						var code = new GooglePlayPaymentCheckResult( PaymentCheckResultCode.ItemNotValid, item );
						FireOnPaymentCheckFinishedEvent( code );
				}
		}

		private void FireOnPaymentCheckFinishedEvent( IPaymentCheckResult result )
		{
				if ( OnPaymentCheckFinished != null )
				{
						OnPaymentCheckFinished( result );
				}
		}

		private IEnumerator CheckRequest( string request, IPaymentCheckItem item )
		{
				var www = new WWW( request );

				// Logs only the server base, not the query that carries the token.
				Log.Info( "[GooglePlayPaymentCheck]: start request " + GetServerUrl(), LogContext.Default );

				float timer = 0f;
				while ( timer < TIMEOUT )
				{
						if ( www.isDone )
						{
								Log.Info( "[GooglePlayPaymentCheck]: request finished", LogContext.Default );

								if ( string.IsNullOrEmpty( www.error ) )
								{
										Log.Info( "[GooglePlayPaymentCheck]: www result: " + www.text, LogContext.Default );
										var result = new GooglePlayPaymentCheckResult( www.text, item );
										FireOnPaymentCheckFinishedEvent( result );
								}
								else
								{
										Log.Info( "[GooglePlayPaymentCheck]: http error: " + www.error, LogContext.Default );
										// The HTTP error text is not stored in this result.
										var result = new GooglePlayPaymentCheckResult( PaymentCheckResultCode.HttpError, item );
										FireOnPaymentCheckFinishedEvent( result );
								}

								yield break;
						}

						// Checked before each half-second wait; after the sixtieth wait the loop
						// ends without a last isDone check.
						yield return new WaitForSeconds( 0.5f );
						timer += 0.5f;
				}

				Log.Info( "[GooglePlayPaymentCheck]: timeout", LogContext.Default );
				var result2 = new GooglePlayPaymentCheckResult( PaymentCheckResultCode.Timeout, item );
				FireOnPaymentCheckFinishedEvent( result2 );
		}

		private bool IsItemValid( IPaymentCheckItem data )
		{
				return !( string.IsNullOrEmpty( data.GetPackageName() ) || string.IsNullOrEmpty( data.GetProductId() ) || string.IsNullOrEmpty( data.GetToken() ) );
		}

		private string GetRequest( string packageName, string productId, string token, float price, string orderId )
		{
				var path = new StringBuilder();
				path.Append( GetServerUrl() );
				path.Append( "/mobile/purchases/?" );
				// Values are inserted as given, without escaping, and price uses the current
				// culture, so 0.99 becomes 0.99 or 0,99.
				path.Append( string.Format( "packageName={0}&productId={1}&token={2}&price={3}&orderId={4}", packageName, productId, token, price, orderId ) );
				return path.ToString();

		}

		private string GetServerUrl()
		{
				// The environment variable PAYMENTS_SERVER_URL, when set, replaces the payment servers below (the
				// stand-in on this machine in tests).
				var url = Environment.GetEnvironmentVariable( "PAYMENTS_SERVER_URL" );
				if ( url != null )
				{
						return url;
				}
				// Dev and Test share one server; Release and unknown types fall through to the
				// release server.
				switch ( _serverConfig.PaymentsServerType )
				{

						case ServerType.Dev:
						case ServerType.Test:
								return "http://203.0.113.10:3030";
						case ServerType.Release:
						default:
								return "http://payments.example:3030";
				}
		}
}
