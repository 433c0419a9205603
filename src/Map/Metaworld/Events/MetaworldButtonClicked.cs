/*
 * Empty message that OpenMetaworld handles; it carries no data.
 */
namespace Map.Metaworld.Events
{
    public class MetaworldButtonClicked
    {
    }
}
