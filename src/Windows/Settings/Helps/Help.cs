/*
 * Base for the settings help panel. Subclasses supply an id and the text that shows it, while the
 * base keeps that text in step with the language and handles the error button. The error report
 * builds a mail body from the id, the build version, the device model and a localized prompt, and
 * sends it through IMailMessagesSender to the support address from config.
 */
using Localizations;
using Localizations.Signals;
using Mail;
using Models.Roots.Players.Options;
using Configs;
using TMPro;
using Utils;
using UnityEngine;
using Zenject;
namespace Windows.Settings.Helps
{
    using MailMessage = global::Mail.MailMessage;
    public abstract class Help : MonoBeh
    {
        [Inject] private readonly IMailMessagesSender _mailMessagesSender;

        [Inject] private LanguageHasBeenChanged _languageHasBeenChanged;

        [SerializeField] private tk2dUIItem _errorButtonUiItem;
        [SerializeField] protected TextMeshPro _idTextMesh;

        protected override void Initialize()
        {
            _errorButtonUiItem.OnClick += OnErrorButtonClick;
            _languageHasBeenChanged += OnLanguageHasBeenChanged;
            // Sets the text once at start; after that, only language changes refresh it.
            UpdateIdText();
        }

        protected override void Dispose()
        {
            _errorButtonUiItem.OnClick -= OnErrorButtonClick;
            _languageHasBeenChanged -= OnLanguageHasBeenChanged;
        }

        private void OnLanguageHasBeenChanged(LanguageId languageId)
        {
            UpdateIdText();
        }

        private void UpdateIdText()
        {
            _idTextMesh.text = GetIdText();
        }

        private void OnErrorButtonClick()
        {
            var id = GetId();
            var version = Config.Build.GetSerializedVersion();
            var description = $"Id: {id}\nVersion: {version}\nDevice: {SystemInfo.deviceModel}\n\n{Localization.GetString(LocalizationStringId.DescribeYourProblem)}";
            var email = Config.Support.GetCurrentSupportMail();
            _mailMessagesSender.SendMailMessage(new MailMessage("Treasure Hunters", description), email);
        }

        /// <summary>
        /// Used by the error report as well as by subclass text, so it must return a value already
        /// during Initialize.
        /// </summary>
        protected abstract string GetId();
        protected abstract string GetIdText();
    }
}
