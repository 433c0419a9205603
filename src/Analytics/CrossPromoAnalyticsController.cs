/*
 * Builds one JSON analytics record per cross-promo banner event and hands it to the shared
 * EventTracker singleton. Initialize must run before SendClickEvent or SendShowEvent, because
 * GetEventJson reads both info objects, which are null until then, and reading them would throw.
 * Each record merges fixed client and banner fields with user-profile fields fetched from the
 * integration controller at send time, so profile changes between events show up in later records.
 */
using System.Collections.Generic;
using JsonObject;
using Social.Integration;

namespace Analytics
{
    public class CrossPromoAnalyticsController
    {
        private readonly IIntegrationController _integrationController;
        /// <summary>
        /// Set only by Initialize; both overloads replace the pair, so the latest call wins.
        /// </summary>
        private CrossPromo.CrossPromoClientInfo _clientInfo;
        private CrossPromo.CrossPromoBannerInfo _bannerInfo;

        public CrossPromoAnalyticsController(IIntegrationController integrationController)
        {
            _integrationController = integrationController;
        }

        public void Initialize(JSON clientInfoJson, JSON bannerInfoJson)
        {
            _clientInfo = new CrossPromo.CrossPromoClientInfo(clientInfoJson);
            // Client info is built first because the banner info needs its CDNBaseUrl.
            _bannerInfo = new CrossPromo.CrossPromoBannerInfo(bannerInfoJson, _clientInfo.CDNBaseUrl);
        }
        
        public void Initialize(CrossPromo.CrossPromoClientInfo clientInfo, CrossPromo.CrossPromoBannerInfo bannerInfo)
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
            EventTracker.Instance.Send(jsonString);
            Log.Info("[Cross promo analytics] Event " + _clientInfo.ProjectSlug + " sended", LogContext.Default);
        }

        /// <summary>
        /// Every key is distinct, so Add never meets a duplicate; apart from the profile,
        /// event_name is the only part that varies between calls.
        /// </summary>
        private string GetEventJson(string event_name)
        {
            Dictionary<string, object> packageDatum = new Dictionary<string, object>();
            packageDatum.Add("app", "crosspromo");
            packageDatum.Add("client_ads_version", "U.1.0");
            packageDatum.Add("event", event_name);
            packageDatum.Add("client_space_id", _clientInfo.Id);
            packageDatum.Add("client_project", _clientInfo.ProjectId);
            packageDatum.Add("client_project_id", _clientInfo.ProjectSlug);
            packageDatum.Add("client_platform", _clientInfo.PlatformCode);
            packageDatum.Add("space_type", _clientInfo.SpaceTypeCode);
            packageDatum.Add("campaign_id", _clientInfo.CampaignId);
            packageDatum.Add("campaign", _clientInfo.CampaignSlug);
            packageDatum.Add("ad_project", _bannerInfo.ProjectSlug);
            packageDatum.Add("ad_project_id", _bannerInfo.ProjectId);
            packageDatum.Add("ad_platform", _bannerInfo.ApplicationPlatform);
            packageDatum.Add("banner_id", _bannerInfo.ID);
            packageDatum.Add("format_code", _bannerInfo.Format);
            
            var profile = _integrationController.GetUserProfile();
            // With no profile, the user_* keys are left out entirely rather than sent empty.
            if (profile != null)
            {
                packageDatum.Add("user_country_app", profile.Country);
                packageDatum.Add("user_city_app", profile.City);

                packageDatum.Add("user_age_app", profile.Age);
                // Sex 0, 1 and 2 map to "z", "f" and "m"; any other value omits user_gender_app.
                switch (profile.Sex)
                {
                    case 0:
                        packageDatum.Add("user_gender_app", "z");
                        break;
                    case 1:
                        packageDatum.Add("user_gender_app", "f");
                        break;
                    case 2:
                        packageDatum.Add("user_gender_app", "m");
                        break;
                }
            }
            
            // The dictionary becomes the JSON object's fields and is returned as the serialized
            // string that SendEvent passes on.
            JSON j = new JSON();
            j.fields = packageDatum;
            
            return j.serialized;
        }
    }
}
