// The rewrite's localized label (no file of the project held it), written from its callers: a label whose
// localized string has placeholders ({0}, ...) that SetParams fills.
using TMPro;
using UnityEngine;

namespace Localizations
{
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField] private LocalizationStringId _stringId;
        [SerializeField] private TextMeshPro _textMesh;

        public void SetParams(params object[] parameters)
        {
            _textMesh.text = string.Format(Localization.GetString(_stringId), parameters);
        }
    }
}
