/*
 * Opens the cat generator settings for one cell. It follows the same flow as the bug window: store
 * params, register the three int fields for Tab, then fill them from the cat generator at these
 * coords. Its chance panel covers cat types. The panel is filled from the generator's stored
 * chances as percents, or an even split when the generator is missing or has no chances. Closing
 * removes the Tab group.
 */
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Cats;
using System.Collections.Generic;
using System.Linq;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Windows.BombsDropSettings
{
    using CatType = global::DrareRen.Match3.CatType;

    public class CatGenerationSettingsWindow : BaseGenerationSettingsWindowWithChancePanel
    {
        private const string TAB_JUMPER_GROUP_ID = "CatGenerationSettingsWindow";

        public override void Initialize(WindowParams @params = null)
        {
            base.Initialize(@params);

            _tabJumper.RegisterGroup(new TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<IntField>()
            {
                _generationStepField,
                _maxOnFieldField,
                _countField
            }));

            InitializeFields(LevelManager.Level.Generators.CatsGenerators.FirstOrDefault(g => g.Coords == _params.Coords));
        }

        public override void OnClose()
        {
            base.OnClose();

            _tabJumper.UnregisterGroup(TAB_JUMPER_GROUP_ID);
        }

        protected override void InitializeChancesPanel()
        {
            // No generator at these coords, or one with an empty chance list, falls through to the
            // default split.
            var cellGenerator = LevelManager.Level.Generators.CatsGenerators.FirstOrDefault(g => g.Coords == _params.Coords);
            if (cellGenerator != null && cellGenerator.Chances.Count > 0)
            {
                // Fractions become whole percents: 0.35 becomes 35. Duplicate SubTypes would make
                // ToDictionary throw.
                _chancesPanel.SetValues(cellGenerator.Chances.ToDictionary(f => f.SubType, f => (f.Chance * 100f).RoundToInt()));
            }
            else
            {
                // Silver and Gold get 50 each, totalling 100.
                _chancesPanel.SetValues(new Dictionary<string, int>()
                {
                    { CatType.Silver.ToString(), 50 },
                    { CatType.Gold.ToString(), 50 }
                });
            }
        }
    }
}
