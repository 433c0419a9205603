/*
 * Empty message published after a successful Play Games sign-in.
 */
namespace GPG.Events
{
    public class GPGLoggedEvent
    {
        public GPGLoggedEvent()
        {
        }
    }
}
