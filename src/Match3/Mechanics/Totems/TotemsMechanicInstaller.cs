/*
 * Binds the totems mechanic through the shared mechanic installer base.
 */
namespace Match3.Mechanics.Totems
{
    public class TotemsMechanicInstaller : MechanicInstaller<TotemsMechanicInstaller, TotemsMechanic>
    {
    }
}
