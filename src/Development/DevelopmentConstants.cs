/*
 * Two integer x values, -5 and 0, named for the inactive and active states.
 */
namespace Development
{
    public static class DevelopmentConstants
    {
        public const int INACTIVE_STATE_X = -5;
        public const int ACTIVE_STATE_X = 0;
    }
}
