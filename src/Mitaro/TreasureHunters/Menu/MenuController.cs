/*
 * Drives the main menu scene. On initialization it registers the menu's event handlers and
 * announces that the menu scene is initialized. It then runs the button intro animation if that
 * has not been shown, reveals the update button when an update is available, and finally publishes
 * MenuInitialized. Dispose removes the same handlers and sets IsMenuLogoAnimated, so later
 * Initialize calls skip the intro while that flag stays set.
 */
using System.Collections;
using DG.Tweening;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Scenes.Events;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Menu
{
	using EventHandlers;
	using Events;
	using ApplicationUpdate;
	using CrossPromo;

	public class MenuController : IMenuController
	{
		#region Fields
		
		private readonly MenuView _view;
		private readonly ISocialController _socialController;
		private readonly CrossPromoController _crossPromoController;
		private readonly IApplicationUpdateController _applicationUpdateController;
		
		#endregion
		
		public MenuController(MenuView view, 
			ISocialController socialController, 
			CrossPromoController crossPromoController,
			IApplicationUpdateController applicationUpdateController)
		{
			_view = view;
			_socialController = socialController;
			_crossPromoController = crossPromoController;
			_applicationUpdateController = applicationUpdateController;
		}
		
		#region IMenuController

		/// <summary>
		/// The handlers are registered before either event is published, so handlers that listen
		/// for those events already receive them.
		/// </summary>
		public void Initialize()
		{
			EventSubscriptions.Add<HandlePlayButtonClick>();
			EventSubscriptions.Add<MenuLoaded>();
			EventSubscriptions.Add<ShowApplicationUpdateButton>();
			EventSubscriptions.Add<ShowApplicationUpdateWindow>();
			EventSubscriptions.Add<CreateInactiveWindowsWhenMenuInitialized>();

			EventPublisher.Publish(new SceneInitialized(SceneId.Menu));
			
			if (!UserDataHolder.IsMenuLogoAnimated)
			{
				AnimateButtons();
			}
			
			if (_applicationUpdateController.IsUpdateAvailable)
			{
				ShowApplicationUpdateButton();
			}
			
			EventPublisher.Publish(new MenuInitialized());
		}

		public void Dispose()
		{
			EventSubscriptions.Remove<HandlePlayButtonClick>();
			EventSubscriptions.Remove<MenuLoaded>();
			EventSubscriptions.Remove<ShowApplicationUpdateButton>();
			EventSubscriptions.Remove<ShowApplicationUpdateWindow>();
			EventSubscriptions.Remove<CreateInactiveWindowsWhenMenuInitialized>();

			UserDataHolder.IsMenuLogoAnimated = true;
		}
		
		public void ShowApplicationUpdateButton()
		{
			_view.ApplicationUpdateButton.SetActive(true);
		}

		#endregion

		#region Private methods
		
		private void AnimateButtons()
		{
			// The coroutine runs on the view's MonoBehaviour because this controller is a plain
			// class and cannot start coroutines itself.
			_view.StartCoroutine(AnimateButtonsCoroutine());
		}

		/// <summary>
		/// Scales every button to zero, waits PauseBeforeButtonsAnimation seconds, then tweens each
		/// button back to full scale over 0.7 s with an overshooting ease. Each button starts 0.2 s
		/// after the previous one. For example, with three buttons and a 1 s pause, the last button
		/// starts at 1.4 s and finishes at 2.1 s.
		/// </summary>
		private IEnumerator AnimateButtonsCoroutine()
		{
			// hide the buttons
			_view.ButtonsTransforms.ForEach(c => c.localScale = Vector3.zero);
			
			// wait before the buttons appear
			yield return new WaitForSeconds(_view.PauseBeforeButtonsAnimation);

			// animate buttons
			foreach (var button in _view.ButtonsTransforms)
			{
				button
					.DOScale(1, 0.7f)
					.SetEase(Ease.OutBack);

				yield return new WaitForSeconds(0.2f);
			}
		}
		
		#endregion
	}
}
