/*
 * Paywall section with one clickable item that unlocks the paywall for free through its component;
 * the click handler is added on Initialize and removed on Dispose.
 */
using JetBrains.Annotations;
using Utils;
using Windows.Match3Paywall.Sections.Components;

namespace Windows.Match3Paywall.Sections
{
    [UsedImplicitly]
    public class GetFreeSection : Section
    {
        [UnityEngine.SerializeField] private UseFreeMapComponent _useFreeMapComponent;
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
            _useFreeMapComponent.UseMap();
        }
    }
}
