using Zenject;

// The Android back button's signal that ExitButton takes optionally (no file of the project held it; the module
// that fires it, ProjectInstaller's AndroidNativeButtonsInstaller, is not in the tree).
namespace AndroidNativeButtons.Signals
{
    public class NativeBackButtonHasBeenClicked : Signal<NativeBackButtonHasBeenClicked>
    {
    }
}
