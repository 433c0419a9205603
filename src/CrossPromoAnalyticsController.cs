/*
 * Sends show and click events for a cross-promo banner through the shared EventTracker. One of the
 * Initialize overloads must set client and banner info first. Each send then builds a flat map of
 * client, banner and optional user-profile fields and serializes it to JSON.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossPromoAnalyticsController
{
    private readonly IIntegrationController _integrationController;

    private CrossPromoClientInfo _clientInfo;

    private CrossPromoBannerInfo _bannerInfo;

    public CrossPromoAnalyticsController(IIntegrationController integrationController)
    {
        _integrationController = integrationController;
    }

    public void Initialize(JsonObject.JSON clientInfoJson, JsonObject.JSON bannerInfoJson)
    {
        _clientInfo = new CrossPromoClientInfo(clientInfoJson);
        // The client info is parsed first because the banner info needs the client's CDN base URL.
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
        EventTracker.Instance.Send(jsonString);
        // The log line names the client project slug, not the event type.
        Debug.Log("[Cross promo analytics] Event " + _clientInfo.ProjectSlug + " sended");
    }

    /// <summary>
    /// The app and client version values are fixed strings; only event_name changes between show
    /// and click.
    /// </summary>
    private string GetEventJson(string event_name)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("app", "crosspromo");
        dictionary.Add("client_ads_version", "U.1.0");
        dictionary.Add("event", event_name);
        dictionary.Add("client_space_id", _clientInfo.Id);
        dictionary.Add("client_project", _clientInfo.ProjectId);
        dictionary.Add("client_project_id", _clientInfo.ProjectSlug);
        dictionary.Add("client_platform", _clientInfo.PlatformCode);
        dictionary.Add("space_type", _clientInfo.SpaceTypeCode);
        dictionary.Add("campaign_id", _clientInfo.CampaignId);
        dictionary.Add("campaign", _clientInfo.CampaignSlug);
        dictionary.Add("ad_project", _bannerInfo.ProjectSlug);
        dictionary.Add("ad_project_id", _bannerInfo.ProjectId);
        dictionary.Add("ad_platform", _bannerInfo.ApplicationPlatform);
        dictionary.Add("banner_id", _bannerInfo.ID);
        dictionary.Add("format_code", _bannerInfo.Format);
        // Country, city, age and gender are added only when the integration controller returns a
        // profile.
        SocialProfile userProfile = _integrationController.GetUserProfile();
        if (userProfile != null)
        {
            dictionary.Add("user_country_app", userProfile.Country);
            dictionary.Add("user_city_app", userProfile.City);
            dictionary.Add("user_age_app", userProfile.Age);
            // Sex 0 maps to "z", 1 to "f" and 2 to "m". Any other value leaves user_gender_app
            // out.
            switch (userProfile.Sex)
            {
                case 0:
                    dictionary.Add("user_gender_app", "z");
                    break;
                case 1:
                    dictionary.Add("user_gender_app", "f");
                    break;
                case 2:
                    dictionary.Add("user_gender_app", "m");
                    break;
            }
        }
        JsonObject.JSON jSON = new JsonObject.JSON();
        jSON.fields = dictionary;
        return jSON.serialized;
    }
}
