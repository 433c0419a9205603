/*
 * Two build kinds; Production is the zero default.
 */
namespace Configs.Build
{
    public enum BuildType
    {
        Production,
        Development
    }
}
