/*
 * Registers BugsMechanic through the generic MechanicInstaller base, adding nothing of its own.
 */
namespace Match3.Mechanics.Bugs
{
    public class BugsMechanicInstaller : MechanicInstaller<BugsMechanicInstaller, BugsMechanic>
    {
    }
}
