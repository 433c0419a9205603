/*
 * Window shown when a match-three level is lost. Setup picks a section prefab from the defeat
 * reason, instantiates it and hands it the window params. It then sets the title text and the
 * header skin, and plays the defeat sound. Closing the window waits for the close to complete.
 * After that it either opens the paywall window for a paywall level in season zero, or loads the
 * map scene.
 */
namespace Windows.Match3Defeat
{
    using Localizations;
    using Map;
    using Match3.Models.Seasons.Levels;
    using Match3.Tasks;
    using Match3.Worlds;
    using Match3.Worlds.LevelInfo.ClassicWorld;
    using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
    using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;
    using Scenes;
    using Scenes.Match3.Tasks;
    using Scenes.Modules.TasksPanels;
    using Sections;
    using Sections.Classic;
    using Sections.OverShuffle;
    using Sounds;
    using TMPro;
    using UnityEngine;
    using Utils.Extensions;
    using Utils.Factories;
    using Utils.Layers;
    using Zenject;
    
    public class Match3DefeatWindow : ParameterizedWindow<Match3DefeatWindowParams>
    {
        [Inject] private readonly SectionsFactory _sectionsFactory;
        [SerializeField] private TextMeshPro _windowTitleTextMesh;
        [SerializeField] private Transform _sectionsParentTransform;
        [SerializeField] private SkinnedHeader _skinnedHeader;
        
        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            // OverShuffle defeats get their own section; every other reason, including Exit and
            // EndMoves, falls back to the Classic section.
            var sectionId = _params.LevelDefeatReason == LevelDefeatReason.OverShuffle ? SectionId.OverShuffle : SectionId.Classic;
            var section = _sectionsFactory.Create(new SectionsFactoryParams(sectionId));
            // The section is parented under the sections container, reset to local origin and unit
            // scale, and moved to the last sibling before Initialize receives the params.
            section.transform.UnderTransform(_sectionsParentTransform).ToLocalZero().ToOneScale().SetAsLastSibling();
            section.Initialize(_params);

            // Classic levels show a formatted title with the through-level number plus one, so
            // ThroughLevelNumber 4 shows 5; the cast assumes every Classic-type LevelInfo is a
            // ClassicLevelInfo, and other level types use the paywall title.
            var titleText = _params.LevelInfo.LevelType == ClassicWorldLevelType.Classic ? 
                string.Format(Localization.GetString(LocalizationStringId.LooseWindowTitle), ((ClassicLevelInfo) _params.LevelInfo).ThroughLevelNumber + 1) : 
                Localization.GetString(LocalizationStringId.LooseWindowTitleForPaywall);
            _windowTitleTextMesh.text = titleText;
            
            _skinnedHeader.SetSkin(_params.LevelModel.IsHard);
            
            SoundsPlayer.Play(SoundId.LevelDefeat);
        }
        
        protected override void OnCloseButtonClick()
        {
            // The follow-up runs in Then, so navigation happens only after the close completes.
            CloseThisWindow().Then(() =>
            {
                // Only paywall levels with SeasonNumber 0 reopen the paywall window; every other
                // case loads the map, passing Match3 as the source scene, Classic start mode and
                // the level info.
                if (_params.LevelInfo.LevelType == ClassicWorldLevelType.Paywall && _params.LevelInfo.SeasonNumber == 0)
                {
                    WindowsManager.OpenWindow(WindowId.Match3Paywall, 
                        new Match3Paywall.Match3PaywallWindowParams(
                            Match3Paywall.Match3PaywallWindowContext.Match3Defeat,
                            (PaywallLevelInfo)_params.LevelInfo));
                }
                else
                {
                    ScenesManager.LoadScene(SceneId.Map, new MapParams(SceneId.Match3, MapStartMode.Classic, _params.LevelInfo));
                }
            });
        }
    }
}
