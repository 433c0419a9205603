/*
 * A Zenject signal that carries the field Coords of a hole after its setup.
 */
using Scenes.Match3.Fields;
using Zenject;

namespace Match3.Items.Main.Holes.Signals
{
    public class HoleHasBeenCreated : Signal<HoleHasBeenCreated, Coords>
    {
    }
}
