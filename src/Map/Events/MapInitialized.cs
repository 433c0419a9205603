/*
 * Empty message handled by CreateInactiveWindowsWhenMapInitialized to pre-create map windows.
 */
namespace Map.Events
{
    public class MapInitialized
    {
        public MapInitialized()
        {
        }
    }
}
