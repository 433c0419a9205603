/*
 * Sends game events to Facebook app-event analytics through the Facebook Unity SDK. On Zenject
 * initialization it registers a set of event handlers with EventSubscriptions, then initializes or
 * re-activates the SDK. Each public Send method builds a string-keyed parameter dictionary and
 * goes through SendEvent (FB.LogAppEvent) or, for purchases, SendEventForLogPurchase
 * (FB.LogPurchase). The only shared state is _lastSocialType, which lets the social-login path
 * skip repeated registration events for the same network.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.FBAnalytics.EventHandlers;
using Mitaro.TreasureHunters.Social;
using Facebook.Unity;
using Zenject;

namespace Mitaro.TreasureHunters.FBAnalytics
{
    public class FBAnalyticsController : IInitializable
    {
        private readonly ISocialController _socialController;
        /// <summary>
        /// Holds the network last reported as a registration. It keeps the enum's default value
        /// until the first AppStart or Login call sets it.
        /// </summary>
        private SocialNetworkType _lastSocialType;

        public FBAnalyticsController(ISocialController socialController)
        {
            _socialController = socialController;
        }

        /// <summary>
        /// Zenject calls this through IInitializable. The handlers are registered before the SDK is
        /// activated.
        /// </summary>
        public void Initialize()
        {
            //AddSubscriptions
            EventSubscriptions.Add<SendThirdPartLoginForSocial>();
            EventSubscriptions.Add<AppRequestFinishedEventHandler>();
            EventSubscriptions.Add<InviteFinishedEventHandler>();
            EventSubscriptions.Add<GPGLoggedEventHandler>();
            EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();
            EventSubscriptions.Add<AdShowEndedEventHandler>();
            EventSubscriptions.Add<UserWonLevelEventHandler>();
            EventSubscriptions.Add<OnPurchaseSuccededEventHandler>();
            EventSubscriptions.Add<OnPurchaseStartedEventHandler>();

            ActivateFB();
        }

        /// <summary>
        /// The method is public so it can be called again later. The first call initializes the
        /// SDK, and later calls only log an app activation.
        /// </summary>
        public void ActivateFB()
        {
            if (!FB.IsInitialized)
            {
                // FB.Init is asynchronous, so activation and the start-up registration event run
                // in its callback once the SDK is ready.
                FB.Init(() =>
                {
                    FB.ActivateApp();

                    // Reports the current social network with the AppStart reason, which always
                    // sends the event and records the type as the last one reported.
                    SendThirdPartyLogin(_socialController.GetCurrentType(), ThirdPartyLoginCallReason.AppStart);
                });
            }
            else
            {
                // The SDK is already initialized, so only the activation is logged and no
                // registration event is sent.
                FB.ActivateApp();
            }
        }

        /// <summary>
        /// Maps a login type to the text value of fb_registration_method and logs it as the
        /// fb_mobile_complete_registration event, with no value to sum.
        /// </summary>
        public void SendThirdPartyLogin(ThirdPartyLoginType loginType)
        {
            Dictionary<string, object> parametrs = new Dictionary<string, object>();

            string type = string.Empty;

            switch (loginType)
            {
                case ThirdPartyLoginType.FB:
                    type = "fb";
                    break;

                case ThirdPartyLoginType.OK:
                    type = "ok";
                    break;

                case ThirdPartyLoginType.VK:
                    type = "vk";
                    break;

                case ThirdPartyLoginType.None:
                    type = "none";
                    break;

                // The SocialNetworkType overload below never produces this type; only direct
                // callers of this overload send it.
                case ThirdPartyLoginType.GooglePlayGameService:
                    type = "gp_game_service";
                    break;

                // An unmapped type is logged, and the event is still sent with an empty
                // registration method.
                default:
                    Log.Info(string.Concat("No implementation for ", loginType), LogContext.Default);
                    break;
            }

            parametrs.Add("fb_registration_method", type);

            SendEvent("fb_mobile_complete_registration", null, parametrs);
        }

        /// <summary>
        /// Turns a social network and a call reason into a registration event, using
        /// _lastSocialType to skip repeats. For example, AppStart with VK stores VK and sends "vk".
        /// A later Login with VK returns early. A Login with Facebook then stores Facebook and
        /// sends "fb".
        /// </summary>
        public void SendThirdPartyLogin(SocialNetworkType socialType, ThirdPartyLoginCallReason callReason)
        {
            // AppStart always records the type and never reaches the early return below.
            if (callReason == ThirdPartyLoginCallReason.AppStart)
            {
                _lastSocialType = socialType;
            }

            // Only Login calls are de-duplicated. Any other reason neither checks nor updates
            // _lastSocialType, and it always sends.
            if (callReason == ThirdPartyLoginCallReason.Login && _lastSocialType == socialType)
            {
                return;
            }

            if (callReason == ThirdPartyLoginCallReason.Login)
            {
                _lastSocialType = socialType;
            }

            // A network type without a case here sends nothing, even though the stored type above
            // may already have been updated.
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
            Dictionary<string, object> parametrs = new Dictionary<string, object>();
            parametrs.Add("fb_level", levelNumber);

            SendEvent("fb_mobile_level_achieved", null, parametrs);
        }

        /// <summary>
        /// Invites and requests go into separate events, each with its own parameter name for the
        /// count.
        /// </summary>
        public void SendInvite(int count)
        {
            Dictionary<string, object> parametrs = new Dictionary<string, object>();
            parametrs.Add("fb_number_invited", count);

            SendEvent("fb_invite", null, parametrs);
        }

        public void SendRequest(int count)
        {
            Dictionary<string, object> parametrs = new Dictionary<string, object>();
            parametrs.Add("fb_number_request", count);

            SendEvent("fb_request", null, parametrs);
        }

        /// <summary>
        /// Logged with no value to sum and no parameters.
        /// </summary>
        public void SendPaidAd()
        {
            SendEvent("fb_paid_ad");
        }

        /// <summary>
        /// Logged as fb_mobile_initiated_checkout, with the price as the event's value to sum.
        /// GetInitiatedCheckoutType derives the content type from the shop item.
        /// </summary>
        public void SendInitiatedCheckout(ShopItemType shopType, string id, string currency, float valueToSum)
        {
            Dictionary<string, object> parametrs = new Dictionary<string, object>();
            parametrs.Add("fb_content_type", GetInitiatedCheckoutType(shopType));
            parametrs.Add("fb_content_id", id);
            parametrs.Add("fb_currency", currency);

            SendEvent("fb_mobile_initiated_checkout", valueToSum, parametrs);
        }

        /// <summary>
        /// Uses FB.LogPurchase instead of LogAppEvent, so the price and currency are passed as the
        /// purchase amount and the currency is also kept in the parameters. The content type
        /// mapping is the same as for checkout.
        /// </summary>
        public void SendPurchased(ShopItemType shopType, string id, string currency, float valueToSum)
        {
            Dictionary<string, object> parametrs = new Dictionary<string, object>();
            parametrs.Add("fb_content_type", GetInitiatedCheckoutType(shopType));
            parametrs.Add("fb_content_id", id);
            parametrs.Add("fb_currency", currency);

            SendEventForLogPurchase(valueToSum, currency, parametrs);
        }

        /// <summary>
        /// Every plain app event goes through this method. A null valueToSum or a null parameter
        /// dictionary is passed on to FB.LogAppEvent unchanged.
        /// </summary>
        private void SendEvent(string name, float? valueToSum = null, Dictionary<string, object> parametrs = null
        )
        {
            FB.LogAppEvent(name, valueToSum, parametrs);
        }

        private void SendEventForLogPurchase(float valueToSum, string currency, Dictionary<string, object> parametrs)
        {
            FB.LogPurchase(valueToSum, currency, parametrs);
        }

        /// <summary>
        /// Coin packages 1 to 4 and MetaworldSkipLevel count as Bank. Every other shop item type
        /// falls through to Offer.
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
