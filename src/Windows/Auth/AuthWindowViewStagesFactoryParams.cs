/*
 * Carries the requested dialog state to the stage factory, which builds the prefab path from the
 * state's name.
 */
using Utils.Factories;

namespace Windows.Auth
{
    public class AuthWindowViewStagesFactoryParams : IFactoryParams
    {
        public readonly AuthWindowState AuthWindowState;
        public AuthWindowViewStagesFactoryParams(AuthWindowState authWindowState)
        {
            AuthWindowState = authWindowState;
        }
    }
}
