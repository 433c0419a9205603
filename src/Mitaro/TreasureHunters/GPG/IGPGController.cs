/*
 * Game-services login contract: automatic login at start or unpause, explicit login with
 * parameters, and an installation check.
 */
namespace GPG
{
    public interface IGPGController
    {
        void LoginAtStartOrUnpause();

        void Login(BaseLoginParams @params);

        bool IsGPGInstalled();
    }
}
