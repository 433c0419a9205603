/*
 * Ad section loaded for the Match3MovesWindow requester; its reward handler takes no action.
 */
namespace Windows.Ad.Sections.Moves
{
    public class MovesSection : Section
    {
        protected override void OnAdHasBeenRewarded()
        {
        }
    }
}
