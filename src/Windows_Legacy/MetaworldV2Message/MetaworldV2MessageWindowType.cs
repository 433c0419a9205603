/*
 * Lists message window types; NotEnoughCrystals is the only member, with value 0.
 */
namespace Windows_Legacy.MetaworldV2Message
{
    public enum MetaworldV2MessageWindowType
    {
        NotEnoughCrystals,
    }
}
