/*
 * Message with no data, published when a shown clouds arrow is clicked.
 */
namespace Map.Clouds.Events
{
    public class CloudsArrowClicked
    {
        public CloudsArrowClicked()
        {
        }
    }
}
