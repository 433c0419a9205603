/*
 * Empty component type that the factory looks up on section prefabs.
 */
using Utils;

namespace Windows.ClassicOffers.Fairytale.Sections
{
    public class Section : MonoBeh
    {
    }
}
