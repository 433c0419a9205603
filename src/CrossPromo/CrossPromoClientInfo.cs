/*
 * Copies the server's client description, such as project, platform, campaign and CDN base URL,
 * from JSON fields of the same names into public fields when it is constructed.
 */
namespace CrossPromo
{
  public class CrossPromoClientInfo
  {
    public int Id;
    public string ProjectSlug;
    public int ProjectId;
    public string PlatformCode;
    public string SpaceTypeCode;
    public string CampaignSlug;
    public int CampaignId;
    public string CDNBaseUrl;

    public CrossPromoClientInfo(JsonObject.JSON json)
    {
      ReadFromJson(json);
    }

    private void ReadFromJson(JsonObject.JSON json)
    {
      Id = json.ToInt("Id");
      ProjectSlug = json.ToString("ProjectSlug");
      ProjectId = json.ToInt("ProjectId");
      PlatformCode = json.ToString("PlatformCode");
      SpaceTypeCode = json.ToString("SpaceTypeCode");
      CampaignSlug = json.ToString("CampaignSlug");
      CampaignId = json.ToInt("CampaignId");
      // The controller reads this same key from the raw client JSON to build banner image URLs.
      CDNBaseUrl = json.ToString("CDNBaseUrl");
    }
  }
}
