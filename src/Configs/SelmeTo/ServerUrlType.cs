/*
 * Chooses production or development server URLs; Production is the zero default.
 */
namespace Configs.SelmeTo
{
    public enum ServerUrlType
    {
        Production,
        Development
    }
}
