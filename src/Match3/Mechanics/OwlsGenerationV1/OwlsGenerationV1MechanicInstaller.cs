/*
 * An empty installer: all wiring comes from the generic MechanicInstaller base, given this class
 * and OwlsGenerationV1Mechanic.
 */
namespace Match3.Mechanics.OwlsGenerationV1
{
    public class OwlsGenerationV1MechanicInstaller : MechanicInstaller<OwlsGenerationV1MechanicInstaller, OwlsGenerationV1Mechanic>
    {
    }
}
