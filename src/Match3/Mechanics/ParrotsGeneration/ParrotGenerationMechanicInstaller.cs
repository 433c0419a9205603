/*
 * An empty installer: all wiring comes from the generic MechanicInstaller base, given this class
 * and ParrotsGenerationMechanic.
 */
namespace Match3.Mechanics.ParrotsGeneration
{
    public class ParrotGenerationMechanicInstaller : MechanicInstaller<ParrotGenerationMechanicInstaller, ParrotsGenerationMechanic>
    {
    }
}
