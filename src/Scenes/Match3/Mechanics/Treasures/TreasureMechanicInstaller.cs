/*
 * Binds the treasure mechanic through the shared mechanic installer base.
 */
using Zenject;

namespace Scenes.Match3.Mechanics.Treasures
{
    public class TreasureMechanicInstaller : global::Match3.Mechanics.MechanicInstaller<TreasureMechanicInstaller, TreasureMechanic>
    {
    }
}
