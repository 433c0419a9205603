/*
 * Installs the Language window and declares the LanguageButtonHasBeenClicked signal in the
 * window's subcontainer, so objects resolved from that container can fire it or subscribe to it.
 */
using Windows.Language.Signals;
using Zenject;

namespace Windows.Language
{
    public class LanguageWindowInstaller : WindowInstaller<LanguageWindowInstaller> 
    {
        protected override WindowId WindowId
        {
            get { return Windows.WindowId.Language; }
        }

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);

            subContainer.DeclareSignal<LanguageButtonHasBeenClicked>();
        }
    }
}
