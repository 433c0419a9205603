/*
 * A clouds screen state view that turns clicks on its OK button into the injected exit signal.
 * Initialize hooks the button's click event and Dispose unhooks it. The signal carries no data, so
 * listeners cannot tell which state sent it.
 */
using Map.Clouds.Screen.Signals;
using Zenject;
using UnityEngine;
using Utils;

namespace Map.Clouds.Screen.States
{
    public class CloudsScreenState : MonoBeh
    {
        #region Fields

        [Inject] private readonly StateExitButtonHasBeenClicked _stateExitButtonHasBeenClicked;

        [SerializeField] private tk2dUIItem _okButtonUiItem;

        /// <summary>
        /// Set per prefab in the Unity inspector; the states factory never assigns it.
        /// </summary>
        public CloudsScreenStateId CloudsScreenStateId;

        #endregion


        #region Methods

        protected override void Initialize()
        {
            base.Initialize();

            _okButtonUiItem.OnClick += OnOkButtonHasBeenClicked;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _okButtonUiItem.OnClick -= OnOkButtonHasBeenClicked;
        }

        private void OnOkButtonHasBeenClicked()
        {
            _stateExitButtonHasBeenClicked.Fire();
        }

        #endregion
    }
}
