/*
 * Exit button that ignores clicks while the window blackout or loading screen is active. Otherwise
 * each click creates a new handler from the factory and runs it. The native back-button signal
 * goes through the same path when that signal is bound.
 */
using AndroidNativeButtons.Signals;
using JetBrains.Annotations;
using Scenes.Loading;
using Utils.Buttons;
using Windows;
using Zenject;

namespace Scenes.Modules.MainControls.Exit
{
    [UsedImplicitly]
    public class ExitButton : Button
    {
        [Inject] private readonly LoadingScreen _loadingScreen;
        [Inject] private readonly WindowBlackout _windowBlackout;
        [Inject] private readonly ExitButtonClicksHandlersFactory _exitButtonClicksHandlersFactory;

        /// <summary>
        /// Stays null when the container has no binding for this signal, which is why the subscribe
        /// and unsubscribe calls check for null.
        /// </summary>
        [InjectOptional] private NativeBackButtonHasBeenClicked _nativeBackButtonHasBeenClicked;

        protected override void OnButtonClick()
        {
            if (_windowBlackout.IsActive || _loadingScreen.IsActive)
                return;
            // A fresh handler is created for every click rather than reused.
            _exitButtonClicksHandlersFactory.Create().Handle();
        }

        protected override void Initialize()
        {
            base.Initialize();
            if (_nativeBackButtonHasBeenClicked != null)
                _nativeBackButtonHasBeenClicked += OnNativeBackButtonHasBeenClicked;
        }

        protected override void Dispose()
        {
            base.Dispose();
            if (_nativeBackButtonHasBeenClicked != null)
                _nativeBackButtonHasBeenClicked -= OnNativeBackButtonHasBeenClicked;
        }

        private void OnNativeBackButtonHasBeenClicked()
        {
            OnButtonClick();
        }
    }
}
