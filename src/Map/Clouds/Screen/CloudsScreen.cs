using System;
using Map.Clouds.Screen.Signals;
using Map.Clouds.Screen.States;
using Zenject;

// The rewrite's clouds screen (no file of the project held it), written from its installer, which binds it with the
// states factory and the two signals that only it uses: Show(stateId) puts up the state of that id (a season not
// completed yet, the last season), the state's exit button takes it down again, and CloudsScreenHasBeenDeactivated
// tells that the screen is gone. (The short name reached the primary's Map.Clouds.CloudsScreen view before.)
namespace Map.Clouds.Screen
{
    public class CloudsScreen : IInitializable, IDisposable
    {
        private readonly CloudsScreenStatesFactory _cloudsScreenStatesFactory;
        private readonly CloudsScreenHasBeenDeactivated _cloudsScreenHasBeenDeactivated;
        private StateExitButtonHasBeenClicked _stateExitButtonHasBeenClicked;

        private CloudsScreenState _state;

        public CloudsScreen(CloudsScreenStatesFactory cloudsScreenStatesFactory,
            CloudsScreenHasBeenDeactivated cloudsScreenHasBeenDeactivated,
            StateExitButtonHasBeenClicked stateExitButtonHasBeenClicked)
        {
            _cloudsScreenStatesFactory = cloudsScreenStatesFactory;
            _cloudsScreenHasBeenDeactivated = cloudsScreenHasBeenDeactivated;
            _stateExitButtonHasBeenClicked = stateExitButtonHasBeenClicked;
        }

        public void Initialize()
        {
            _stateExitButtonHasBeenClicked += OnStateExitButtonHasBeenClicked;
        }

        public void Dispose()
        {
            _stateExitButtonHasBeenClicked -= OnStateExitButtonHasBeenClicked;
        }

        public void Show(CloudsScreenStateId cloudsScreenStateId)
        {
            if (_state != null)
            {
                _state.Destroy();
            }

            _state = _cloudsScreenStatesFactory.Create(new CloudsScreenStatesFactoryParams(cloudsScreenStateId));
        }

        private void OnStateExitButtonHasBeenClicked()
        {
            if (_state == null)
            {
                return;
            }

            _state.Destroy();
            _state = null;
            _cloudsScreenHasBeenDeactivated.Fire();
        }
    }
}
