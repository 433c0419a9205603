/*
 * Opens the bug generator settings for one cell. After the base stores the params, it registers
 * the three int fields as a Tab group. It then fills them from the bug generator at the params'
 * coords, or with zeros if there is none. Closing removes the group.
 */
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs;
using System.Collections.Generic;
using System.Linq;

namespace LevelEditor.Windows.BombsDropSettings
{
    public class BugGenerationSettingsWindow : BaseGenerationSettingsWindow
    {
        private const string TAB_JUMPER_GROUP_ID = "BugGenerationSettingsWindow";

        public override void Initialize(WindowParams @params = null)
        {
            base.Initialize(@params);

            _tabJumper.RegisterGroup(new TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<IntField>()
            {
                _generationStepField,
                _maxOnFieldField,
                _countField
            }));

            // This must follow base.Initialize, because _params.Coords is set there.
            InitializeFields(LevelManager.Level.Generators.BugsGenerators.FirstOrDefault(g => g.Coords == _params.Coords));
        }

        public override void OnClose()
        {
            base.OnClose();

            _tabJumper.UnregisterGroup(TAB_JUMPER_GROUP_ID);
        }
    }
}
