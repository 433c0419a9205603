/*
 * Offers static helpers that show an error, success or info text on one shared Message component.
 * The constructor stores the injected Message in a static field, so these helpers work only after
 * the container has created an instance. Initialize is empty.
 */
using Zenject;

namespace LevelEditor.Messages
{
    public class MessagesManager : IInitializable
    {
        private static Message _message;

        public MessagesManager(Message message)
        {
            _message = message;
        }

        /// <summary>
        /// Each helper sets the message type and text, then animates for the given duration, 2 by
        /// default.
        /// </summary>
        public static void ShowError(string text, float animationDuration = 2f)
        {
            _message.SetData(MessageType.Error, text);
            _message.Animate(animationDuration);
        }

        public static void ShowSuccess(string text, float animationDuration = 2f)
        {
            _message.SetData(MessageType.Success, text);
            _message.Animate(animationDuration);
        }

        public static void ShowInfo(string text, float animationDuration = 2f)
        {
            _message.SetData(MessageType.Info, text);
            _message.Animate(animationDuration);
        }

        public void Initialize()
        {
        }
    }
}
