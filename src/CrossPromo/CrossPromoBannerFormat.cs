/*
 * Reads a banner format's code and pixel size from JSON and maps the code to one of two size
 * values.
 */
using UnityEngine;

namespace CrossPromo
{
  public class CrossPromoBannerFormat
  {
    public enum Size
    {
      Big510,
      Small250
    }

    public string Code;
    public int Width;
    public int Height;

    private const string BIG_BANNER = "mobile-offerwall-510";
    private const string SMALL_BANNER = "mobile-offerwall-250";

    public void ReadFromJson(JsonObject.JSON json)
    {
      Code = json.ToString("Code");
      Width = json.ToInt("Width");
      Height = json.ToInt("Height");
    }

    public Size GetBannerType()
    {
      switch (Code)
      {
        case BIG_BANNER:
          return Size.Big510;
        case SMALL_BANNER:
          return Size.Small250;
        default:
          Debug.LogError("cannot parse format code");
          // Any unknown code, null included, is logged as an error and treated as Big510.
          return Size.Big510;
      }
    }
  }
}
