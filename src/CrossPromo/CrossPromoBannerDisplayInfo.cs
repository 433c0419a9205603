/*
 * Reads a banner's image path from JSON and builds its remote URL as "http:" plus the CDN base
 * plus that path.
 */
namespace CrossPromo
{
  public class CrossPromoBannerDisplayInfo
  {
    public string path;
    public string remotePath;

    private const string PROTOCOL = "http:";

    public void ReadFromJson(JsonObject.JSON json, string picutreCdn)
    {
      path = json.ToString("path");
      remotePath = PROTOCOL + picutreCdn + path;
    }
  }
}
