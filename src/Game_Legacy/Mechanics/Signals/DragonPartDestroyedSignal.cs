/*
 * Declares a Zenject signal type with no members of its own.
 */
using Zenject;

namespace Game_Legacy.Mechanics.Signals {
    public class DragonPartDestroyedSignal : Signal<DragonPartDestroyedSignal> { }
}
