/*
 * Paywall section that offers only the play option, whose button starts the paywall level through
 * the play component. The fields are protected so the ace-in-the-hole subclass can reuse the same
 * button and component.
 */
using JetBrains.Annotations;
using Utils;
using Windows.Match3Paywall.Sections.Components;
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;
using UnityEngine;

namespace Windows.Match3Paywall.Sections
{
    [UsedImplicitly]
    public class OnlyWinSection : Section
    {
        [SerializeField] protected tk2dUIItem _playButtonUiItem;
        [SerializeField] protected PlayComponent _playComponent;

        protected override void Initialize()
        {
            base.Initialize();
            _playButtonUiItem.OnClick += OnPlayButtonClick;
        }
        
        protected override void Dispose()
        {
            base.Dispose();
            _playButtonUiItem.OnClick -= OnPlayButtonClick;
        }

        /// <summary>
        /// Passes the level info to the play component; this must happen before a click, or Play
        /// has no level info to start.
        /// </summary>
        public override void Initialize(PaywallLevelInfo paywallLevelInfo)
        {
            base.Initialize(paywallLevelInfo);
            _playComponent.Initialize(paywallLevelInfo);
        }

        private void OnPlayButtonClick()
        {
            _playComponent.Play();
        }
    }
}
