/*
 * Binds the spirits mechanic through the shared mechanic installer base.
 */
using Zenject;

namespace Match3.Mechanics.Spirits
{
    public class SpiritsMechanicInstaller : MechanicInstaller<SpiritsMechanicInstaller, SpiritsMechanic>
    {
    }
}
