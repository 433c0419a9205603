using GooglePlayGames.Signals;

// Signs the player in to Google Play Games (no file of the project held it), written from its caller, GpgWindow:
// Login() asks the platform to authenticate and fires GpgLoginProcessHasBeenFinished with the result (the window
// then shows the login or the achievements button).
namespace GooglePlayGames
{
    public class GpgLoginer
    {
        private readonly GpgLoginProcessHasBeenFinished _gpgLoginProcessHasBeenFinished;

        public GpgLoginer(GpgLoginProcessHasBeenFinished gpgLoginProcessHasBeenFinished)
        {
            _gpgLoginProcessHasBeenFinished = gpgLoginProcessHasBeenFinished;
        }

        public void Login()
        {
            PlayGamesPlatform.Instance.Authenticate(isSuccess => _gpgLoginProcessHasBeenFinished.Fire(isSuccess));
        }
    }
}
