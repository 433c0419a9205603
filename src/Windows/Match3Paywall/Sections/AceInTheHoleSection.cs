/*
 * Paywall section that keeps the only-win play button from its base and adds a second clickable
 * item, which spends an ace-in-the-hole map through its component. The click handler is added on
 * Initialize and removed on Dispose.
 */
using JetBrains.Annotations;
using Utils;
using Windows.Match3Paywall.Sections.Components;

namespace Windows.Match3Paywall.Sections
{
    [UsedImplicitly]
    public class AceInTheHoleSection : OnlyWinSection
    {
        [UnityEngine.SerializeField] private UseAceInTheHoleMapComponent _useAceInTheHoleComponent;
        [UnityEngine.SerializeField] private tk2dUIItem _uiItem;

        protected override void Initialize()
        {
            base.Initialize();
            _uiItem.OnClick += OnClick;
        }
        
        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnClick;
        }

        private void OnClick()
        {
            _useAceInTheHoleComponent.UseMap();
        }
    }
}
