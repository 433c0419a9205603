using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace LevelEditor.Messages
{
    /// <summary>
    /// The editor's one on-screen message: SetData gives its kind and text, Animate shows it for the
    /// given number of seconds and then hides it. A new message replaces the one still shown.
    /// </summary>
    public class Message : MonoBehaviour
    {
        // The editor's colours: red for errors (as an input field in error), dark for information.
        private static readonly Dictionary<MessageType, Color32> _colors = new Dictionary<MessageType, Color32>
        {
            {MessageType.Error, new Color32(223, 52, 52, 255)},
            {MessageType.Success, new Color32(46, 160, 67, 255)},
            {MessageType.Info, new Color32(53, 64, 82, 255)}
        };

        [SerializeField]
        private TextMeshController _text;

        private Sequence _hiding;

        public MessageType MessageType { get; private set; }

        public void SetData(MessageType messageType, string text)
        {
            MessageType = messageType;
            _text.SetText(text);
            _text.TextMesh.color = _colors[messageType];
        }

        public void Animate(float duration)
        {
            if (_hiding != null)
            {
                _hiding.Kill();
            }

            gameObject.SetActive(true);
            _hiding = DOTween.Sequence()
                .AppendInterval(duration)
                .AppendCallback(() => gameObject.SetActive(false));
        }
    }
}
