/*
 * Registers the login dialog under WindowId.Auth. In its sub-container it binds a single stage
 * factory plus the two stage-button signals that the window and its stages exchange.
 */
using Windows.Auth.Signals;
using Zenject;

namespace Windows.Auth
{
    public class AuthWindowInstaller : WindowInstaller<AuthWindowInstaller>
    {
        protected override WindowId WindowId => Windows.WindowId.Auth;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            subContainer
                .Bind<AuthWindowStagesFactory>()
                .ToSelf()
                .AsSingle();
            subContainer
                .DeclareSignal<SuccessStageOkButtonHasBeenClicked>();
            subContainer
                .DeclareSignal<FailStageRepeatButtonHasBeenClicked>();
        }
    }
}
