/*
 * An empty installer: all wiring comes from the generic MechanicInstaller base, given this class
 * and ParrotsMechanic.
 */
namespace Match3.Mechanics.Parrots
{
    public class ParrotsMechanicInstaller : MechanicInstaller<ParrotsMechanicInstaller, ParrotsMechanic>
    {
    }
}
