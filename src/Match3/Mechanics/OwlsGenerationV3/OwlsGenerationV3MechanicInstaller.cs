/*
 * An empty installer: all wiring comes from the generic MechanicInstaller base, given this class
 * and OwlsGenerationV3Mechanic.
 */
namespace Match3.Mechanics.OwlsGenerationV3
{
    public class OwlsGenerationV3MechanicInstaller : MechanicInstaller<OwlsGenerationV3MechanicInstaller, OwlsGenerationV3Mechanic>
    {
    }
}
