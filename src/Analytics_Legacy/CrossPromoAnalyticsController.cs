/*
 * Sends cross-promotion show and click events through the shared event tracker. Initialize must
 * run first, using either raw JSON or prebuilt info objects. Each event is a flat JSON object:
 * fixed app and version markers, the event name, client, campaign and banner fields, and profile
 * fields when the social adapter has a profile.
 */
using CrossPromo;
using JsonObject;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using System.Collections.Generic;
using UnityEngine;

namespace Analytics_Legacy
{
    public class CrossPromoAnalyticsController
    {
        private readonly ISocialAdapterSelector _socialAdapterSelector;

        private CrossPromoClientInfo _clientInfo;
        private CrossPromoBannerInfo _bannerInfo;

        public CrossPromoAnalyticsController(ISocialAdapterSelector socialAdapterSelector)
        {
            _socialAdapterSelector = socialAdapterSelector;
        }

        /// <summary>
        /// The client info is built first because the banner info needs its CDN base URL.
        /// </summary>
        public void Initialize(JSON clientInfoJson, JSON bannerInfoJson)
        {
            _clientInfo = new CrossPromoClientInfo(clientInfoJson);
            _bannerInfo = new CrossPromoBannerInfo(bannerInfoJson, _clientInfo.CDNBaseUrl);
        }

        public void Initialize(CrossPromoClientInfo clientInfo, CrossPromoBannerInfo bannerInfo)
        {
            _clientInfo = clientInfo;
            _bannerInfo = bannerInfo;
        }

        public void SendClickEvent()
        {
            SendEvent(GetEventJson("click"));
        }

        public void SendShowEvent()
        {
            SendEvent(GetEventJson("show"));
        }

        private void SendEvent(string jsonString)
        {
            // Goes through the same tracker singleton that the custom analytics worker configures.
            EventTracker.Instance.Send(jsonString);
            
            Log.Info("[Cross promo analytics] Event " + _clientInfo.ProjectSlug + " sended");
        }

        /// <summary>
        /// Builds a fresh dictionary per call, so a profile that appears later is picked up on the
        /// next event.
        /// </summary>
        private string GetEventJson(string event_name)
        {
            var clientParams = new Dictionary<string, object>();

            // These three keys are fixed for every event, apart from the event name.
            clientParams.Add("app", "crosspromo");
            clientParams.Add("client_ads_version", "U.1.0");
            clientParams.Add("event", event_name);

            clientParams.Add("client_space_id", _clientInfo.Id);
            clientParams.Add("client_project", _clientInfo.ProjectId);
            clientParams.Add("client_project_id", _clientInfo.ProjectSlug);
            clientParams.Add("client_platform", _clientInfo.PlatformCode);
            clientParams.Add("space_type", _clientInfo.SpaceTypeCode);

            clientParams.Add("campaign_id", _clientInfo.CampaignId);
            clientParams.Add("campaign", _clientInfo.CampaignSlug);

            // banner params
            clientParams.Add("ad_project", _bannerInfo.ProjectSlug);
            clientParams.Add("ad_project_id", _bannerInfo.ProjectId);
            clientParams.Add("ad_platform", _bannerInfo.ApplicationPlatform);
            clientParams.Add("banner_id", _bannerInfo.ID);
            clientParams.Add("format_code", _bannerInfo.Format);

            // can be empty
            SocialProfile socialProfile = _socialAdapterSelector.GetUserProfile();
            // With no profile, no user keys are added at all.
            if (socialProfile != null)
            {
                clientParams.Add("user_country_app", socialProfile.Country);
                clientParams.Add("user_city_app", socialProfile.City);
                clientParams.Add("user_age_app", socialProfile.Age);

                // Maps the sex value to a one-letter code, for example the female value gives "f".
                // Any value not listed adds no gender key.
                switch (socialProfile.Sex)
                {
                    case (int)SocialProfile.Genders.GENDER_TRANSGENDER_MALE:
                        clientParams.Add("user_gender_app", "z");
                        break;
                    case (int)SocialProfile.Genders.GENDER_FEMALE:
                        clientParams.Add("user_gender_app", "f");
                        break;
                    case (int)SocialProfile.Genders.GENDER_MALE:
                        clientParams.Add("user_gender_app", "m");
                        break;
                }
            }
            
            // Serialized through the JsonObject library, as AnalyticsEvent does.
            var json = new JSON();
            json.fields = clientParams;
            return json.serialized;
        }
    }
}
