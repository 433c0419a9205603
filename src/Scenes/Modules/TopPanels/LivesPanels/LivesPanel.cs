/*
 * A top panel that shows the player's lives as one of three section prefabs: unlimited, a count,
 * or full. Whenever the lives timer or the lives count changes, the current section is destroyed
 * and a new one is built through the sections factory. Tapping the panel opens the lives window,
 * but only while the count section is showing.
 */
using Modules.Lives.Signals;
using Modules.Lives.Timers;
using Models.Roots.Players.Resources.Lives;
using Models.Roots.Players.Resources.Lives.Signals;
using Scenes.Modules.TopPanels.LivesPanels.Sections;
using Scenes.Modules.TopPanels.LivesPanels.Sections.Factory;
using Scenes.Shared;
using Utils;
using Utils.Extensions;
using Windows;
using Windows.Lives;
using Zenject;

namespace Scenes.Modules.TopPanels.LivesPanels
{
	public class LivesPanel : TopPanel
	{
		[Inject] private readonly SectionsFactory _sectionsFactory;
		[Inject] private readonly LivesModel _livesModel;
		[Inject] private LivesTimerHasBeenChanged _livesTimerHasBeenChanged;
		[Inject] private LivesCountHasBeenChanged _livesCountHasBeenChanged;

		[UnityEngine.SerializeField] private UnityEngine.Transform _sectionsParentTransform;
		[UnityEngine.SerializeField] private tk2dUIItem _uiItem;

		/// <summary>
		/// The section now in view. UpdateSection replaces it each time and never reuses it.
		/// </summary>
		protected Section _section;

		protected override void Initialize()
		{
			base.Initialize();

			_livesTimerHasBeenChanged += OnLivesTimerHasBeenChanged;
			_livesCountHasBeenChanged += OnLivesCountHasBeenChanged;
			_uiItem.OnClick += OnClick;
			// Builds the first section right away, so the panel is not empty before any signal
			// arrives.
			UpdateSection();
		}

		protected override void Dispose()
		{
			base.Dispose();

			_livesTimerHasBeenChanged -= OnLivesTimerHasBeenChanged;
			_livesCountHasBeenChanged -= OnLivesCountHasBeenChanged;
			_uiItem.OnClick -= OnClick;
		}

		protected virtual void UpdateSection()
		{
			// Drops the previous section before creating its replacement. On the first call there
			// is no previous section.
			if ( _section != null ) _section.Destroy();

			SectionId sectionId = CalculateSectionId();
			_section = _sectionsFactory.Create(new SectionsFactoryParams(sectionId));
			// The new section is parented under the sections transform at local zero with unit
			// scale.
			_section.transform.UnderTransform(_sectionsParentTransform).ToLocalZero().ToOneScale();
		}

		private void OnLivesTimerHasBeenChanged(LivesTimerId livesTimerId)
		{
			UpdateSection();
		}

		private void OnLivesCountHasBeenChanged(int fromValue, int toValue)
		{
			UpdateSection();
		}

		private SectionId CalculateSectionId()
		{
			// Unlimited lives take priority over any count.
			if ( _livesModel.AreLivesUnlimited() ) return SectionId.Unlimited;
			// Five lives is treated as full; at 0 to 4 the count section shows. For example, 4
			// gives Classic and 5 gives Full.
			return _livesModel.LivesCount < 5 ? SectionId.Classic : SectionId.Full;
		}

		private void OnClick()
		{
			// Taps are ignored while the unlimited or full section is showing.
			if ( _section.SectionId != SectionId.Classic ) return;

		    WindowsManager.OpenWindow(WindowId.Lives, new LivesWindowParams(LivesWindowOrigin.LivesPanel));
		}
	}
}
