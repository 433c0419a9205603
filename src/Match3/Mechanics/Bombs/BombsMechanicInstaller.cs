/*
 * Registers BombsMechanic through the generic MechanicInstaller base, adding nothing of its own.
 */
namespace Match3.Mechanics.Bombs
{
    public class BombsMechanicInstaller : MechanicInstaller<BombsMechanicInstaller, BombsMechanic>
    {
    }
}
