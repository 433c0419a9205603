/*
 * Parses one banner entry from JSON, including its nested display and format objects, and orders
 * banners by weight.
 */
using System;

namespace CrossPromo
{
  public class CrossPromoBannerInfo : IComparable
  {
    public int ID;
    public CrossPromoBannerDisplayInfo DisplayInfo;
    public CrossPromoBannerFormat Format;
    public int Weight;
    public int Application;
    public string ApplicationPlatform;
    public string ProjectSlug;
    public int ProjectId;
    public string Url;
    public bool StatsSendShow;
    public string CustomSchemeUrl;

    public CrossPromoBannerInfo(JsonObject.JSON json, string pictureCdn)
    {
      // Both nested objects must exist before ReadFromJson runs, because it fills them in place.
      DisplayInfo = new CrossPromoBannerDisplayInfo();
      Format = new CrossPromoBannerFormat();

      ReadFromJson(json, pictureCdn);
    }

    private void ReadFromJson(JsonObject.JSON json, string pictureCdn)
    {
      ID = json.ToInt("ID");
      DisplayInfo.ReadFromJson(json.ToJSON("DisplayInfo"), pictureCdn);
      Format.ReadFromJson(json.ToJSON("Format"));
      Weight = json.ToInt("Weight");
      Application = json.ToInt("Application");
      ApplicationPlatform = json.ToString("ApplicationPlatform");
      ProjectSlug = json.ToString("ProjectSlug");
      ProjectId = json.ToInt("ProjectId");
      Url = json.ToString("Url");
      StatsSendShow = json.ToBoolean("StatsSendShow");
      CustomSchemeUrl = json.ToString("CustomSchemeUrl");
    }

    /// <summary>
    /// The negation sorts higher weights first: weights 5 and 2 compare as -(1) = -1, so 5 comes
    /// before 2. Any other object, null included, compares as equal.
    /// </summary>
    public int CompareTo(object obj)
    {
      var other = obj as CrossPromoBannerInfo;

      if (other != null)
        return -Weight.CompareTo(other.Weight);

      return 0;
    }
  }
}
