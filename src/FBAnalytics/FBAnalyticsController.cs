/*
 * Reports app events to the Facebook SDK: app activation, registration method, levels, invites,
 * requests, paid ads, checkout starts and purchases. Initialize registers event handler types and
 * then activates the SDK, initializing it first if needed; the init path also reports the current
 * social network as a login. Every Send method builds a parameter dictionary and goes through
 * SendEvent or SendEventForLogPurchase, the only two places that call FB. The one piece of state
 * is the last social network reported, which suppresses repeated login events for the same
 * network.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Social;
using Zenject;

namespace FBAnalytics
{
	public class FBAnalyticsController : IInitializable
	{
		private readonly ISocialController _socialController;
		
		/// <summary>
		/// Last social network reported at app start or on a changed login; it starts at the enum
		/// default, so a Login before any AppStart is compared against that default.
		/// </summary>
		private SocialNetworkType _lastSocialType;
		
		public FBAnalyticsController(ISocialController socialController)
		{
			_socialController = socialController;
		}

		public void Initialize()
		{
			EventSubscriptions.Add<EventHandlers.SendThirdPartLoginForSocial>();
			EventSubscriptions.Add<EventHandlers.AppRequestFinishedEventHandler>();
			EventSubscriptions.Add<EventHandlers.InviteFinishedEventHandler>();
			EventSubscriptions.Add<EventHandlers.GPGLoggedEventHandler>();
			
			EventSubscriptions.Add<EventHandlers.OnApplicationUnpausedEventHandler>();
			EventSubscriptions.Add<EventHandlers.AdShowEndedEventHandler>();

			EventSubscriptions.Add<EventHandlers.UserWonLevelEventHandler>();

			EventSubscriptions.Add<EventHandlers.OnPurchaseSuccededEventHandler>();
			EventSubscriptions.Add<EventHandlers.OnPurchaseStartedEventHandler>();
			
			ActivateFB();
		}

		/// <summary>
		/// If the SDK is already initialized only activation is logged; otherwise activation and
		/// the start-up login report wait for FB.Init's callback, so the AppStart login is reported
		/// only on the path that initializes the SDK.
		/// </summary>
		public void ActivateFB()
		{
			if (FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				FB.Init(() =>
				{
					FB.ActivateApp();
					SendThirdPartyLogin(_socialController.GetCurrentType(), ThirdPartyLoginCallReason.AppStart);
				});
			}
		}

		/// <summary>
		/// Maps the login type to the registration-method parameter of a CompletedRegistration
		/// event, sent with no value to sum; a type missing from the switch is logged and still
		/// sent, with the source left as initialized.
		/// </summary>
		public void SendThirdPartyLogin(ThirdPartyLoginType loginType)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			string source = string.Empty;
		
			switch (loginType)
			{
				case ThirdPartyLoginType.FB:
					source = "fb";
					break;
				case ThirdPartyLoginType.OK:
					source = "ok";
					break;
				case ThirdPartyLoginType.VK:
					source = "vk";
					break;
				case ThirdPartyLoginType.None:
					source = "none";
					break;
				case ThirdPartyLoginType.GooglePlayGameService:
					source = "gp_game_service";
					break;
				default:
					Log.Info($"No implementation for {loginType}");
					break;
			}
		
			parameters.Add(AppEventParameterName.RegistrationMethod, source);
			const string name = AppEventName.CompletedRegistration;
			Dictionary<string, object> @params = parameters;

			SendEvent(name, null, @params);
		}
		
		/// <summary>
		/// AppStart always records the type and reports it; Login reports only when the type
		/// differs from the last recorded one, e.g. AppStart VK sends vk, a following Login VK
		/// sends nothing, then Login OK sends ok and records OK. Other reasons report without
		/// touching the record, and network types not in the switch send nothing.
		/// </summary>
		public void SendThirdPartyLogin(SocialNetworkType socialType, ThirdPartyLoginCallReason callReason)
		{
			if (callReason == ThirdPartyLoginCallReason.AppStart)
			{
				_lastSocialType = socialType;
			}

			if (callReason == ThirdPartyLoginCallReason.Login)
			{
				if (_lastSocialType != socialType)
				{
					_lastSocialType = socialType;
				}
				else
				{
					return;
				}
			}

			switch (socialType)
			{
				case SocialNetworkType.VK:
					SendThirdPartyLogin(ThirdPartyLoginType.VK);
				break;
			
				case SocialNetworkType.OK:
					SendThirdPartyLogin(ThirdPartyLoginType.OK);
				break;
			
				case SocialNetworkType.Facebook:
					SendThirdPartyLogin(ThirdPartyLoginType.FB);
				break;
			
				case SocialNetworkType.None:
					SendThirdPartyLogin(ThirdPartyLoginType.None);
				break;
			}
		}
		
		public void SendAchievedLevel(int levelNumber)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(AppEventParameterName.Level, levelNumber);
			const string name = AppEventName.AchievedLevel;
			Dictionary<string, object> @params = parameters;
			SendEvent(name, null, @params);
		}

		public void SendInvite(int count)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("fb_number_invited", count);
			
			const string name = "fb_invite";
			Dictionary<string, object> @params = parameters;
			SendEvent(name, null, @params);
		}
		
		public void SendRequest(int count)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("fb_number_request", count);
			
			const string name = "fb_request";
			Dictionary<string, object> @params = parameters;
			SendEvent(name, null, @params);
		}
		
		public void SendPaidAd()
		{
			SendEvent("fb_paid_ad", null);
		}
		
		/// <summary>
		/// The value to sum travels as LogAppEvent's value argument, while the currency is only a
		/// parameter.
		/// </summary>
		public void SendInitiatedCheckout(ShopItemType shopType, string id, string currency, float valueToSum)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(AppEventParameterName.ContentType, GetInitiatedCheckoutType(shopType));
			parameters.Add(AppEventParameterName.ContentID, id);
			parameters.Add(AppEventParameterName.Currency, currency);
			
			SendEvent(AppEventName.InitiatedCheckout, valueToSum, parameters);
		}
		
		/// <summary>
		/// Same parameters as a checkout, but logged through LogPurchase, which takes the amount
		/// and currency directly; the currency also stays in the parameters.
		/// </summary>
		public void SendPurchased(ShopItemType shopType, string id, string currency, float valueToSum)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(AppEventParameterName.ContentType, GetInitiatedCheckoutType(shopType));
			parameters.Add(AppEventParameterName.ContentID, id);
			parameters.Add(AppEventParameterName.Currency, currency);

			SendEventForLogPurchase(valueToSum, currency, parameters);
		}

		private void SendEvent(string name, float? valueToSum = null, Dictionary<string, object> @params = null)
		{
			FB.LogAppEvent(name, valueToSum, @params);
		}
		
		private void SendEventForLogPurchase(float valueToSum, string currency, Dictionary<string, object> @params)
		{
			FB.LogPurchase(valueToSum, currency, @params);
		}

		/// <summary>
		/// Coin packages and the level skip count as Bank content; every other shop item type is an
		/// Offer.
		/// </summary>
		private InitiatedCheckoutType GetInitiatedCheckoutType(ShopItemType shopType)
		{
			switch (shopType)
			{
				case ShopItemType.CoinsPackage1:
				case ShopItemType.CoinsPackage2:
				case ShopItemType.CoinsPackage3:
				case ShopItemType.CoinsPackage4:
				case ShopItemType.MetaworldSkipLevel:
					return InitiatedCheckoutType.Bank;
				default:
					return InitiatedCheckoutType.Offer;
			}
		}
	}
}
