/*
 * An empty installer: all wiring comes from the generic MechanicInstaller base, given this class
 * and OwlsMechanic.
 */
namespace Match3.Mechanics.Owls
{
    public class OwlsMechanicInstaller : MechanicInstaller<OwlsMechanicInstaller, OwlsMechanic>
    {
    }
}
