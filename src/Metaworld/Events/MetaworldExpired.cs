/*
 * An empty marker event; handlers react to its type alone.
 */
namespace Metaworld.Events
{
    public class MetaworldExpired
    {
    }
}
