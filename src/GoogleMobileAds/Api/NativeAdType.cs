/*
 * One native ad type, CustomTemplate.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType { CustomTemplate }
}
