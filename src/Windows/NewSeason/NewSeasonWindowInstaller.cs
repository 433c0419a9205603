/*
 * Binds the NewSeason window and declares the NewSeasonWindowHasBeenClosed signal in the main
 * container rather than in the sub-container.
 */
using Windows.NewSeason.Signals;
using Zenject;

namespace Windows.NewSeason
{
    public class NewSeasonWindowInstaller : WindowInstaller<NewSeasonWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.NewSeason;

        protected override void BindContainer(DiContainer container)
        {
            base.BindContainer(container);
            container.DeclareSignal<NewSeasonWindowHasBeenClosed>();
        }
    }
}
