/*
 * Carries the platform whose help panel HelpsFactory should create.
 */
using Configs;
using Utils.Factories;

namespace Windows.Settings.Helps
{
  public class HelpsFactoryParams : IFactoryParams
  {
    public readonly Platform Platform;

    public HelpsFactoryParams(Platform platform)
    {
      Platform = platform;
    }
  }
}
