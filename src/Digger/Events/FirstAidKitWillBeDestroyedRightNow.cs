/*
 * Event raised as a first aid kit finishes, carrying its view for the moves animation.
 */
namespace Digger.Events
{
    public class FirstAidKitWillBeDestroyedRightNow
    {
        public BoosterView View;

        public FirstAidKitWillBeDestroyedRightNow(BoosterView view)
        {
            View = view;
        }
    }
}
