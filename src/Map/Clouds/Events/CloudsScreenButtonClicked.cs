/*
 * Empty message published by the clouds screen's complete-season, coming-soon and return buttons.
 */
namespace Map.Clouds.Events
{
    public class CloudsScreenButtonClicked
    {
        public CloudsScreenButtonClicked()
        {
        }
    }
}
