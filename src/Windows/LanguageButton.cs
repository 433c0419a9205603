/*
 * Button for one language: its check mark shows while that language is current, and a click
 * requests a switch and closes the language window.
 */
using UnityEngine;
using Zenject;
using Language;

namespace Windows
{
	public class LanguageButton : MonoBehaviour
	{
		[Inject] private readonly IWindowsController _windowsController;

		[SerializeField] private LangType _language;
		[SerializeField] private GameObject _check;

		public void Switch(bool value)
		{
			_check.SetActive(value);
		}

		void Start()
		{
			Switch(LanguageController.GetCurrentLanguage () == _language);
			// The event is static, so the handler is removed in OnDestroy to keep it from firing
			// on a destroyed button.
			LanguageController.OnLanguageChanged += OnLanguageChanged;
		}

		void OnDestroy()
		{
			LanguageController.OnLanguageChanged -= OnLanguageChanged;
		}

		private void OnLanguageChanged()
		{
			Switch(LanguageController.GetCurrentLanguage () == _language);
		}
		
		private void OnClick()
		{
            EventPublisher.Publish(new Events.SwitchLanguageRequested(_language));
			_windowsController.CloseWindow(WindowType.Language, true);
		}
	}
}
