/*
 * Sends an App Store receipt and price to the payment server and reports the outcome through
 * OnPaymentCheckFinished. CheckPayment first requires a non-empty package name, product id and
 * token. If any is missing it raises ItemNotValid at once; otherwise it posts a form to the
 * server's in-app purchase path from a coroutine. The coroutine polls the request and raises one
 * result per call: the parsed reply, an HTTP error or a timeout. The server base comes from an
 * environment variable, or else from the configured server type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class AppleAppStorePaymentCheck : IPaymentCheck
{
		/// <summary>
		/// Timeout in seconds; the request is polled every 0.5 s, so there are at most 60 polls
		/// before Timeout is reported.
		/// </summary>
		private const float TIMEOUT = 30f;
		private const string RECEIPT = "receipt";
		private const string PRICE = "price";

		private readonly ServerConfig _serverConfig;

		public event Action<IPaymentCheckResult> OnPaymentCheckFinished;

		public AppleAppStorePaymentCheck( ServerConfig serverConfig )
		{
				_serverConfig = serverConfig;
		}

		public void Init()
		{

		}

		public void CheckPayment( IPaymentCheckItem item )
		{
				// Logs whether the product id and token are empty, not their values.
				Log.Info( "Package name = " + item.GetPackageName() + ", product id = " + string.IsNullOrEmpty( item.GetProductId() ) + ", token = " + string.IsNullOrEmpty( item.GetToken() ), LogContext.Default );
				if ( IsItemValid( item ) )
				{
						var form = PrepareItemForm( item );
						// The result arrives later from the coroutine, and a result raised while
						// nobody is subscribed is dropped.
						CoroutineExtensions.Execute( CheckRequest( GetUrl(), item, form ) );

				}
				else
				{
						Log.Info( "[AppleAppStorePaymentCheck]: item not valid", LogContext.Default );
						var code = new AppleAppStorePaymentCheckResult( PaymentCheckResultCode.ItemNotValid, item );
						FireOnPaymentCheckFinishedEvent( code );
				}
		}

		private WWWForm PrepareItemForm( IPaymentCheckItem item )
		{
				var form = new WWWForm();
				// The receipt field holds the item's token, and the price is written with
				// float.ToString(), so its decimal separator follows the current culture.
				form.AddField( RECEIPT, item.GetToken() );
				form.AddField( PRICE, item.GetPrice().ToString() );

				Log.Info( "Prepare item from - receipt = " + string.IsNullOrEmpty( item.GetToken() ) + ", price = " + item.GetPrice().ToString(), LogContext.Default );
				return form;

		}

		private IEnumerator CheckRequest( string request, IPaymentCheckItem item, WWWForm form )
		{
				var www = new WWW( request, form );

				Log.Info( "[AppleAppStorePaymentCheck]: start request " + request, LogContext.Default );

				float timer = 0f;
				// isDone is checked before each wait and not after the last one, so a reply that
				// lands in the final half second is reported as Timeout.
				while ( timer < TIMEOUT )
				{
						if ( www.isDone )
						{
								Log.Info( "[AppleAppStorePaymentCheck]: request finished", LogContext.Default );

								if ( string.IsNullOrEmpty( www.error ) )
								{
										Log.Info( "[AppleAppStorePaymentCheck]: www result: " + www.text, LogContext.Default );
										var result = new AppleAppStorePaymentCheckResult( www.text, item );
										Log.Info( "[AppleAppStorePaymentCheck]: status " + result.GetStatus(), LogContext.Default );
										Log.Info( "[AppleAppStorePaymentCheck]: request " + request, LogContext.Default );

										FireOnPaymentCheckFinishedEvent( result );
								}
								else
								{
										Log.Info( "[AppleAppStorePaymentCheck]: http error: " + www.error, LogContext.Default );
										// The HTTP error text is kept as the result's response
										// string.
										var result = new AppleAppStorePaymentCheckResult( PaymentCheckResultCode.HttpError, item, www.error );
										FireOnPaymentCheckFinishedEvent( result );
								}

								// Ends the coroutine so the timeout result below is never raised
								// after a reply.
								yield break;
						}

						// WaitForSeconds runs on scaled game time, so a lower Time.timeScale
						// stretches the real timeout.
						yield return new WaitForSeconds( 0.5f );
						timer += 0.5f;
				}

				Log.Info( "[AppleAppStorePaymentCheck]: timeout", LogContext.Default );
				var result2 = new AppleAppStorePaymentCheckResult( PaymentCheckResultCode.Timeout, item );
				FireOnPaymentCheckFinishedEvent( result2 );
		}

		private bool IsItemValid( IPaymentCheckItem data )
		{
				return !( string.IsNullOrEmpty( data.GetPackageName() ) || string.IsNullOrEmpty( data.GetProductId() ) || string.IsNullOrEmpty( data.GetToken() ) );
		}

		private void FireOnPaymentCheckFinishedEvent( IPaymentCheckResult result )
		{
				if ( OnPaymentCheckFinished != null )
				{
						OnPaymentCheckFinished( result );
				}
		}

		private string GetUrl()
		{
				var path = new StringBuilder();
				path.Append( GetServerUrl() );
				path.Append( "/mobile/ipurchases/" );
				return path.ToString();
		}

		private string GetServerUrl()
		{
				// The environment variable PAYMENTS_SERVER_URL, when set, replaces the payment servers below (the
				// stand-in on this machine in tests).
				var url = Environment.GetEnvironmentVariable( "PAYMENTS_SERVER_URL" );
				// Any non-null value wins over the configured server type.
				if ( url != null )
				{
						return url;
				}
				// Dev and Test share one server; Release and any other value use the release
				// server.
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
