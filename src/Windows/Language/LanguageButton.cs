/*
 * A language choice button that shows a check mark while its language is the current one. Clicking
 * it publishes a change request and closes the language window; the check mark then follows the
 * language-changed event, not the click.
 */
using Language;
using Language.Events;
using UnityEngine;
using Zenject;

namespace Windows.Language
{
    public class LanguageButton : MonoBehaviour
    {
        [Inject] private readonly IWindowsController _windowsController;

        [SerializeField]
        private LangType _language;

        [SerializeField]
        private GameObject _check;

        public void Switch(bool value)
        {
            _check.SetActive(value);
        }

        /// <summary>
        /// Sets the check from the current language before subscribing, so it is correct even if no
        /// change event ever fires.
        /// </summary>
        private void Start()
        {
            Switch(LanguageController.GetCurrentLanguage() == _language);
            LanguageController.OnLanguageChanged += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            LanguageController.OnLanguageChanged -= OnLanguageChanged;
        }

        private void OnLanguageChanged()
        {
            Switch(LanguageController.GetCurrentLanguage() == _language);
        }

        private void OnClick()
        {
            EventPublisher.Publish(new ChangeLanguageEvent(_language));
            _windowsController.CloseWindow(WindowType.Language, true, false);
        }
    }
}
