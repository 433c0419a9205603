/*
 * Copies the editor's current state into the shared level model LevelManager.Level whenever a
 * UserChangedField event is handled. Handle overwrites the size, moves, difficulty, tasks and
 * stars from the panels, then rebuilds the row and cell grid from the field's cells. It then
 * updates tile drop chances by color and copies the bag flags and each drop's active columns from
 * Bags and Drops. Last, for each settings window that is open and has saved data, it writes that
 * window's values into the matching drop or generator model. The private helpers copy the fields
 * that several windows share, so each window type reuses one filler.
 */
using System.Collections.Generic;
using System.Linq;
using LevelEditor.Events;
using LevelEditor.FieldArea;
using LevelEditor.Windows;
using LevelEditor.Windows.BombsDropSettings;
using LevelEditor.Windows.DownItemsDropSettings;
using LevelEditor.Windows.MarksDropSettings;
using LevelEditor.Windows.MedallionsDropSettings;
using LevelEditor.Windows.OwlGenerationSettings;
using LevelEditor.Windows.ParrotGenerationSettings;
using LevelEditor.Windows.SpiritsDropSettings;
using Match3.Models.Seasons.Levels;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Drops.Chancable;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Cats;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots;
using Match3.Models.Seasons.Levels.Stars;
using Match3.Models.Seasons.Levels.Tasks;
using Match3.Models.Seasons.Levels.TilesDropChances;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Utils.Extensions;

namespace LevelEditor.EventHanders
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// Holds no state of its own besides the injected collaborators, so every call rebuilds the
    /// model purely from what the panels, field and windows report at that moment.
    /// </summary>
    public class FillLevel : IEventHandler<UserChangedField>
    {
        /// <summary>
        /// Data sources read during Handle; none of them is null-checked here, so all must be
        /// supplied by the constructor.
        /// </summary>
        private readonly FieldSettingsPanel _fieldSettings;
        private readonly StarsPanel _starsPanel;
        private readonly TasksPanel _tasksPanel;
        private readonly TilesDropChancesPanel _tilesDropChancesPanel;
        private readonly IField _field;
        private readonly Bags _bags;
        private readonly Drops _drops;
        private readonly WindowsManager _windowsManager;

        public FillLevel(FieldSettingsPanel fieldSettingsPanel,
            StarsPanel starsPanel,
            TasksPanel tasksPanel,
            TilesDropChancesPanel tilesDropChancesPanel,
            IField field,
            Bags bags,
            Drops drops,
            WindowsManager windowsManager)
        {
            _fieldSettings = fieldSettingsPanel;
            _starsPanel = starsPanel;
            _tasksPanel = tasksPanel;
            _tilesDropChancesPanel = tilesDropChancesPanel;
            _field = field;
            _bags = bags;
            _drops = drops;
            _windowsManager = windowsManager;
        }

        /// <summary>
        /// Mutates LevelManager.Level in place and returns nothing; values not touched below, such
        /// as the settings of closed windows, keep whatever the model already held.
        /// </summary>
        public void Handle(UserChangedField eventMessage)
        {
            // This is a shared static model, so readers such as Bags.OnFieldUpdated, which reads
            // Level.Bags and ColumnsCount, see these writes immediately.
            var model = LevelManager.Level;

            model.RowsCount = _fieldSettings.RowsCount;
            model.ColumnsCount = _fieldSettings.ColumnsCount;
            model.Moves = _fieldSettings.Moves;
            model.IsHard = _fieldSettings.IsDifficult;
            model.Tasks = new TasksModel {LevelTasks = _tasksPanel.Tasks};
            model.Stars = new StarsModel(_starsPanel.FirstStarScore, _starsPanel.SecondStarScore,
                _starsPanel.ThirdStarScore);
            // Rows are recreated from scratch on every call, so earlier cell data is discarded;
            // the grid size comes from the settings panel, and the loop relies on the field
            // holding at least that many columns and rows.
            model.Rows = new List<Match3.Models.Seasons.Levels.Rows.RowModel>();
            for (var row = 0; row < _fieldSettings.RowsCount; row++)
            {
                model.Rows.Add(new Match3.Models.Seasons.Levels.Rows.RowModel());
                for (var column = 0; column < _fieldSettings.ColumnsCount; column++)
                {
                    // Coords are built column first, e.g. row 2, column 5 gives Coords(5, 2),
                    // which matches the column-first indexing of _field.Cells on the next line.
                    model.Rows[row].Cells.Add(new Match3.Models.Seasons.Levels.Rows.Cells.CellModel(new Coords(column,
                        row)));
                    var cell = _field.Cells[column, row];
                    foreach (var item in cell.Items)
                    {
                        model.Rows[row].Cells[column].Items.Add(item.ItemModel);
                    }

                    // Edges go into the same Items list as ordinary items, after them, so the
                    // level model stores a cell's edges and items together.
                    foreach (var item in cell.Edges)
                    {
                        model.Rows[row].Cells[column].Items.Add(item.ItemModel);
                    }
                }
            }

            // Each panel entry overwrites the Value of the existing model chance with the same
            // color; First throws if the model lacks that color, and colors the panel does not
            // report keep their old value.
            var tilesDropChances = _tilesDropChancesPanel.Chances;
            foreach (var tilesDropChance in tilesDropChances)
            {
                model.TilesDropChances.Chances
                     .First(c => c.Color == tilesDropChance.Key)
                    .Value = tilesDropChance.Value;
            }

            // BagsValues builds a fresh array on each read, so the model gets its own snapshot of
            // the bag flags.
            model.Bags = _bags.BagsValues;
            model.Drops.BombsDrop.ActiveColumns = _drops.GetActiveColumns(ItemId.Bomb);
            model.Drops.MedallionsDrop.ActiveColumns = _drops.GetActiveColumns(ItemId.Medallion);
            model.Drops.RunesDrop.ActiveColumns = _drops.GetActiveColumns(ItemId.Rune);
            model.Drops.SpiritsDrop.ActiveColumns = _drops.GetActiveColumns(ItemId.Spirit);
            model.Drops.DownItemsDrop.ActiveColumns = _drops.GetActiveColumns(ItemId.DownItem);
            model.Drops.MarksDrop.ActiveColumns = _drops.GetActiveColumns(ItemId.Mark);
            // A drop counts as active only when at least one of its columns is active, e.g. all
            // false, or an empty array, gives false.
            model.Drops.BombsDrop.IsActive = model.Drops.BombsDrop.ActiveColumns.Any(c => c);
            model.Drops.MedallionsDrop.IsActive = model.Drops.MedallionsDrop.ActiveColumns.Any(c => c);
            model.Drops.RunesDrop.IsActive = model.Drops.RunesDrop.ActiveColumns.Any(c => c);
            model.Drops.SpiritsDrop.IsActive = model.Drops.SpiritsDrop.ActiveColumns.Any(c => c);
            model.Drops.DownItemsDrop.IsActive = model.Drops.DownItemsDrop.ActiveColumns.Any(c => c);
            model.Drops.MarksDrop.IsActive = model.Drops.MarksDrop.ActiveColumns.Any(c => c);

            // Each window's settings are copied only when GetOpenedWindow yields a window whose
            // IsDataSaved is set; otherwise the drop keeps the settings it already had.
            var downItemsDropSettingsWindow =
                _windowsManager.GetOpenedWindow<DownItemsDropSettingsWindow>(WindowType.DownItemsDropSettings);
            if (downItemsDropSettingsWindow != null && downItemsDropSettingsWindow.IsDataSaved)
                FillChancesDropSettingsWindowFields(model.Drops.DownItemsDrop, downItemsDropSettingsWindow);

            var medallionsDropSettingsWindow =
                _windowsManager.GetOpenedWindow<MedallionsDropSettingsWindow>(WindowType.MedallionsDropSettings);
            if (medallionsDropSettingsWindow != null && medallionsDropSettingsWindow.IsDataSaved)
                FillChancesDropSettingsWindowFields(model.Drops.MedallionsDrop, medallionsDropSettingsWindow);

            var spiritsDropSettingsWindow =
                _windowsManager.GetOpenedWindow<SpiritsDropSettingsWindow>(WindowType.SpiritsDropSettings);
            if (spiritsDropSettingsWindow != null && spiritsDropSettingsWindow.IsDataSaved)
            {
                FillChancesDropSettingsWindowFields(model.Drops.SpiritsDrop, spiritsDropSettingsWindow);
                // Spirit drops carry an extra Moves value beyond the shared chance and drop
                // fields.
                model.Drops.SpiritsDrop.Moves = spiritsDropSettingsWindow.Moves;
            }

            var bombsDropSettingsWindow =
                _windowsManager.GetOpenedWindow<BombsDropSettingsWindow>(WindowType.BombsDropSettings);
            if (bombsDropSettingsWindow != null && bombsDropSettingsWindow.IsDataSaved)
            {
                FillChancesDropSettingsWindowFields(model.Drops.BombsDrop, bombsDropSettingsWindow);
                // Bomb drops carry an extra Timer value beyond the shared fields.
                model.Drops.BombsDrop.Timer = bombsDropSettingsWindow.Timer;
            }

            var marksDropSettingsWindow =
                _windowsManager.GetOpenedWindow<MarksDropSettingsWindow>(WindowType.MarksDropSettings);
            // Marks use their own filler, which forces some values instead of reading them from
            // the window.
            if (marksDropSettingsWindow != null && marksDropSettingsWindow.IsDataSaved)
                FillMarkDropSettingsWindowFields(model.Drops.MarksDrop, marksDropSettingsWindow);

            var parrotGenerationSettingsWindow =
                _windowsManager.GetOpenedWindow<ParrotGenerationSettingsWindow>(WindowType.ParrotGenerationSettings);
            if (parrotGenerationSettingsWindow != null && parrotGenerationSettingsWindow.IsDataSaved)
            {
                // A generator is found by its Coords matching the window's Coords; if none
                // matches, a new model is appended and then filled, and the filler also sets its
                // Coords.
                var generationModel = model.Generators.ParrotGenerators
                                           .FirstOrDefault(g => g.Coords == parrotGenerationSettingsWindow.Coords);
                if (generationModel == null)
                {
                    model.Generators.ParrotGenerators.Add(new ParrotsGeneratorModel());
                    // Count - 1 selects the model just appended.
                    generationModel = model.Generators.ParrotGenerators[model.Generators.ParrotGenerators.Count - 1];
                }

                FillChancesGenerationSettingsFields(generationModel, parrotGenerationSettingsWindow);
            }

            var catGenerationSettingsWindow =
                _windowsManager.GetOpenedWindow<CatGenerationSettingsWindow>(WindowType.CatGenerationSettings);
            if (catGenerationSettingsWindow != null && catGenerationSettingsWindow.IsDataSaved)
            {
                var generationModel = model.Generators.CatsGenerators
                                           .FirstOrDefault(g => g.Coords == catGenerationSettingsWindow.Coords);
                if (generationModel == null)
                {
                    model.Generators.CatsGenerators.Add(new CatsCellGeneratorModel());
                    generationModel = model.Generators.CatsGenerators[model.Generators.CatsGenerators.Count - 1];
                }

                FillChancesGenerationSettingsFields(generationModel, catGenerationSettingsWindow);
            }

            var bugGenerationSettingsWindow =
                _windowsManager.GetOpenedWindow<BugGenerationSettingsWindow>(WindowType.BugGenerationSettings);
            if (bugGenerationSettingsWindow != null && bugGenerationSettingsWindow.IsDataSaved)
            {
                var generationModel =
                    model.Generators.BugsGenerators.FirstOrDefault(g => g.Coords == bugGenerationSettingsWindow.Coords);
                if (generationModel == null)
                {
                    model.Generators.BugsGenerators.Add(new BugGeneratorModel());
                    generationModel = model.Generators.BugsGenerators[model.Generators.BugsGenerators.Count - 1];
                }

                // Bug generators have no chance list, so they use the filler without chances.
                FillGenerationSettingsFields(generationModel, bugGenerationSettingsWindow);
            }
            
            var owlGenerationSettingsWindow =
                _windowsManager.GetOpenedWindow<OwlGenerationSettingsWindow>(WindowType.OwlGenerationSettings);
            if (owlGenerationSettingsWindow != null && owlGenerationSettingsWindow.IsDataSaved)
            {
                var owlGeneratorModel = model.Generators.OwlGeneratorsV3
                                             .FirstOrDefault(g => g.Coords == owlGenerationSettingsWindow.Coords);
                if (owlGeneratorModel == null)
                {
                    model.Generators.OwlGeneratorsV3.Add(new OwlsGeneratorsV3Model());
                    owlGeneratorModel = model.Generators.OwlGeneratorsV3[model.Generators.OwlGeneratorsV3.Count - 1];
                }

                // Owl generators are filled inline because their model differs from the other
                // generators: it keeps a StartStep and per-color data instead of Count and
                // Chances.
                owlGeneratorModel.Coords = owlGenerationSettingsWindow.Coords;
                owlGeneratorModel.Step = owlGenerationSettingsWindow.GenerationStep;
                owlGeneratorModel.MaxOnField = owlGenerationSettingsWindow.MaxOnField;
                owlGeneratorModel.StartStep = owlGenerationSettingsWindow.StartStep;
                owlGeneratorModel.StopGenerateIfTaskComplete = owlGenerationSettingsWindow.StopGenerateIfTaskComplete;
                // Data is rebuilt on every save, so colors removed in the window disappear from
                // the model.
                owlGeneratorModel.Data = new List<OwlsGeneratorsV3Model.GenerationData>();
                // Each chance's SubType is converted to an ItemColor and used as the key into
                // CountList and MovesList, so both need an entry for every color listed in
                // Chances.
                foreach (var chanceData in owlGenerationSettingsWindow.Chances)
                {
                    owlGeneratorModel.Data.Add(
                        new OwlsGeneratorsV3Model.GenerationData(
                            chanceData.SubType.ToEnum<ItemColor>(),
                            owlGenerationSettingsWindow.CountList[chanceData.SubType.ToEnum<ItemColor>()],
                            owlGenerationSettingsWindow.MovesList[chanceData.SubType.ToEnum<ItemColor>()],
                            chanceData.Chance));
                }
            }
        }

        /// <summary>
        /// Shared by the parrot and cat generators. A Count of 0 marks the generator as infinite,
        /// e.g. Count 0 sets IsInfinityCount to true, while Count 5 leaves it false with a limit of
        /// 5.
        /// </summary>
        private void FillChancesGenerationSettingsFields(ChanceGeneratorModel generationModel,
            BaseGenerationSettingsWindowWithChancePanel window)
        {
            generationModel.Coords = window.Coords;
            generationModel.Step = window.GenerationStep;
            generationModel.MaxCountOnField = window.MaxOnField;
            generationModel.Count = window.Count;
            generationModel.Chances = window.Chances;
            generationModel.IsInfinityCount = generationModel.Count == 0;
            generationModel.StopGenerateIfTaskComplete = window.StopGenerateIfTaskComplete;
        }

        /// <summary>
        /// Same as the chance filler without Chances; used for bug generators, with the same rule
        /// that a Count of 0 means infinite.
        /// </summary>
        private void FillGenerationSettingsFields(ClassicGeneratorModel generationModel,
            BaseGenerationSettingsWindow window)
        {
            generationModel.Coords = window.Coords;
            generationModel.Step = window.GenerationStep;
            generationModel.MaxCountOnField = window.MaxOnField;
            generationModel.Count = window.Count;
            generationModel.IsInfinityCount = generationModel.Count == 0;
            generationModel.StopGenerateIfTaskComplete = window.StopGenerateIfTaskComplete;
        }

        /// <summary>
        /// Copies the shared drop fields first, then the chances that only chancable drops have.
        /// </summary>
        private void FillChancesDropSettingsWindowFields(ChancableDropModel drop, DropSettingsWindow window)
        {
            FillBaseDropSettingsWindowFields(drop, window);
            drop.Chances = window.Chances;
        }


        /// <summary>
        /// Fields that every drop settings window provides; the spirit, bomb, medallion and down
        /// item drops all use them.
        /// </summary>
        private void FillBaseDropSettingsWindowFields(DropModel drop, DropSettingsWindow window)
        {
            drop.StepType = window.StepType;
            drop.Step = window.GenerationStep;
            drop.MaxCountOnField = window.MaxOnField;
            drop.CountToBeGenerated = window.Count;
            drop.StopGenerationIfTaskComplete = window.StopGenerationIfTaskComplete;
            drop.CountCanBeGeneratedInOneMove = window.CountCanBeGeneratedInOneMove;
        }

        /// <summary>
        /// CountToBeGenerated is always 0 and StopGenerationIfTaskComplete is always true here,
        /// whatever the window shows; the last three fields exist only for the marks window.
        /// </summary>
        private void FillMarkDropSettingsWindowFields(DropModel model, MarksDropSettingsWindow window)
        {
            model.StepType = window.StepType;
            model.Step = window.GenerationStep;
            model.MaxCountOnField = window.MaxOnField;
            model.CountToBeGenerated = 0;
            model.StopGenerationIfTaskComplete = true;
            model.CountCanBeGeneratedInOneMove = window.CountCanBeGeneratedInOneMove;
            model.ForceGenerationStep = window.ForceGenerationStep;
            model.AllColumnsAreActive = window.AllColumnsAreActive;
            model.UnlimMaxCountOnField = window.UnlimMaxCountOnField;
        }
    }
}
