/*
 * Lists info window types; Mixer is the only member, with value 0.
 */
namespace Windows_Legacy.Info
{
    public enum InfoWindowType
    {
        Mixer,
    }
}
