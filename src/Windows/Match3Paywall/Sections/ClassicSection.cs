/*
 * Paywall section with two buttons: play starts the paywall level through the play component, and
 * buy unlocks the paywall for coins through the buy component. The shown price is a fixed 700, the
 * same amount BuyComponent checks and deducts.
 */
using JetBrains.Annotations;
using Utils;
using Windows.Match3Paywall.Sections.Components;
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;
using TMPro;
using UnityEngine;

namespace Windows.Match3Paywall.Sections
{
    [UsedImplicitly]
    public class ClassicSection : Section
    {
        [SerializeField] private tk2dUIItem _playButtonUiItem;
        [SerializeField] private tk2dUIItem _buyButtonUiItem;
        [SerializeField] private TextMeshPro _priceTextMesh;
        [SerializeField] private BuyComponent _buyComponent;
        [SerializeField] private PlayComponent _playComponent;
        
        protected override void Initialize()
        {
            base.Initialize();
            _playButtonUiItem.OnClick += OnPlayButtonClick;
            _buyButtonUiItem.OnClick += OnBuyButtonClick;
            // Changing this label alone does not change the price, because BuyComponent uses its
            // own 700.
            _priceTextMesh.text = 700.ToString();
        }
        
        protected override void Dispose()
        {
            base.Dispose();
            _playButtonUiItem.OnClick -= OnPlayButtonClick;
            _buyButtonUiItem.OnClick -= OnBuyButtonClick;
        }

        /// <summary>
        /// Does not call the base overload, which is empty; only the play component receives the
        /// level info.
        /// </summary>
        public override void Initialize(PaywallLevelInfo paywallLevelInfo)
        {
            _playComponent.Initialize(paywallLevelInfo);
        }

        private void OnPlayButtonClick()
        {
            _playComponent.Play();
        }

        private void OnBuyButtonClick()
        {
            _buyComponent.Buy();
        }
    }
}
