// The game's own code, written from its caller: SoundPlayer dims the music through the static
// MusicPlayer.Mute(duration) while a sound clip plays.
namespace Music
{
    /// <summary>
    /// Static entry to the music for code that has no injected controller; the MusicController
    /// registers itself when it initializes.
    /// </summary>
    public static class MusicPlayer
    {
        private static MusicController _controller;

        public static void SetController(MusicController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Does nothing before the controller is initialized.
        /// </summary>
        public static void Mute(float duration)
        {
            if (_controller != null)
            {
                _controller.Mute(duration);
            }
        }
    }
}
