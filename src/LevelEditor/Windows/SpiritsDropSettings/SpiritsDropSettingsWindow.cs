/*
 * Edits the level's spirit drop. Initialize runs the base window's setup, gives the moves field
 * its range and stored value, and registers four int fields as one tab group that OnClose removes
 * again. It closes at once with an error when the level's drops hold no spirit. Saving checks the
 * fields in a fixed order and stops at the first failure with a two-second error; only when every
 * check passes is the data marked saved and the window closed.
 */
using System.Collections.Generic;
using System.Linq;
using LevelEditor.Messages;
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels.Drops;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Windows.SpiritsDropSettings
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// Settings window for the spirit drop: the shared drop settings, the colour chances and the
    /// moves a dropped spirit gets; it closes itself with an error when the level's drops contain no
    /// spirit.
    /// </summary>
    public class SpiritsDropSettingsWindow : DropSettingsWindow
    {
        /// <summary>
        /// Registration and removal use this same id, so both must keep it.
        /// </summary>
        private const string TAB_JUMPER_GROUP_ID = "SpiritsDropSettingsWindow";

        [SerializeField]
        private IntField _movesField;

        public int Moves => _movesField.GetValue();

        public override void Initialize(WindowParams @params = null)
        {
            base.Initialize(@params);

            var spiritsDrop = LevelManager.Level.Drops.SpiritsDrop;
            InitializeFields(spiritsDrop);

            // Like a spirit drawn on the field, a dropped spirit needs at least one move.
            _movesField.SetMinValue(1).SetMaxValue(99).SetValueWithoutCallback(spiritsDrop.Moves);

            _tabJumper.RegisterGroup(new TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<IntField>
            {
                _generationStepField,
                _maxOnFieldField,
                _countField,
                _movesField
            }));

            // WindowsManager lists a window before its Initialize, so this closing from inside
            // Initialize finds it and takes it off the stack.
            if (!_drops.ContainsItem(ItemId.Spirit))
            {
                MessagesManager.ShowError("Не выставлены столбцы для допадения", 2);
                OnCloseButtonClick();
            }
        }

        public override void OnClose()
        {
            base.OnClose();

            // Without this, the group registered in Initialize would stay with the tab jumper
            // after the window is gone.
            _tabJumper.UnregisterGroup(TAB_JUMPER_GROUP_ID);
        }

        private void OnSaveButtonClick()
        {
            if (GenerationStep == 0)
            {
                MessagesManager.ShowError("Не выставлен шаг генерации", 2);
                return;
            }
            if (MaxOnField == 0)
            {
                MessagesManager.ShowError("Не выставлено макс. кол-во на поле", 2);
                return;
            }
            if (!_chancesPanel.IsSumCorrect())
            {
                MessagesManager.ShowError("Сумма вероятностей не равна 100", 2);
                return;
            }
            // The per-move count matters only when generation is stepped by moves, so other step
            // types may leave it at 0.
            if (StepType == StepType.Moves && CountCanBeGeneratedInOneMove == 0)
            {
                MessagesManager.ShowError("Не выставлено кол-во, которое может быть сгенерировано в один ход", 2);
                return;
            }

            // Set before closing, so the close already sees the data as saved.
            IsDataSaved = true;
            _userChangedFieldTrigger.Fire(false);
            OnCloseButtonClick();
        }

        protected override void InitializeChancesPanel()
        {
            if (LevelManager.Level.Drops.SpiritsDrop.Chances.Count > 0)
            {
                // Stored chances are fractions while the panel holds whole percents: 0.2 gives 20,
                // and five such entries give the 100 that the save check expects.
                _chancesPanel.SetValues(LevelManager.Level.Drops.SpiritsDrop.Chances.ToDictionary(f => f.SubType, f => (f.Chance * 100f).RoundToInt()));
            }
            else
            {
                // Spirits come in the tile colours: five colours at 20 each, White at 0.
                _chancesPanel.SetValues(new Dictionary<string, int>
                {
                    { ItemColor.White.ToString(), 0 },
                    { ItemColor.Orange.ToString(), 20 },
                    { ItemColor.Red.ToString(), 20 },
                    { ItemColor.Purple.ToString(), 20 },
                    { ItemColor.Green.ToString(), 20 },
                    { ItemColor.Blue.ToString(), 20 },
                });
            }
        }
    }
}
