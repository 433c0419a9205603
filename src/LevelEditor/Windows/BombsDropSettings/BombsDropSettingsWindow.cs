/*
 * Edits the level's bomb drop. Initialize fills the shared drop controls from
 * LevelManager.Level.Drops.BombsDrop and adds a timer field. It registers the four int fields with
 * the tab jumper. Then it closes at once with an error if the injected drops area has no bomb
 * item. The chance panel shows the stored color chances as percents, or a default split when none
 * are stored. Saving checks step, max count, the chance sum and, for move-based steps, the
 * per-move count. Only then does it mark the data saved and close.
 */
using LevelEditor.Messages;
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Drops.Chancable.Bombs;
using Scenes.Match3.Items;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Windows.BombsDropSettings
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class BombsDropSettingsWindow : DropSettingsWindow
    {
        public int Timer => _timerField.GetValue();

        /// <summary>
        /// The id is unique to this window type, so opening again replaces the group and closing
        /// removes it.
        /// </summary>
        private const string TAB_JUMPER_GROUP_ID = "BombsDropSettingsWindow";

        [SerializeField]
        private IntField _timerField;

        public override void Initialize(WindowParams @params = null)
        {
            base.Initialize(@params);

            var bombsDrop = LevelManager.Level.Drops.BombsDrop;
            InitializeFields(bombsDrop);

            // The timer's minimum is 1, unlike the 0 the other fields allow.
            _timerField.SetMinValue(1).SetMaxValue(99).SetValueWithoutCallback(bombsDrop.Timer);

            // The list order is the Tab order: step, max, count, timer, then back to step.
            _tabJumper.RegisterGroup(new TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<IntField>()
            {
                _generationStepField,
                _maxOnFieldField,
                _countField,
                _timerField
            }));

            var bombColumnsExist = _drops.ContainsItem(ItemId.Bomb);
            if (!bombColumnsExist)
            {
                MessagesManager.ShowError("Не выставлены столбцы для допадения", 2);
                // The check runs after setup, so the window shows the error and closes through the
                // normal close path right after opening.
                OnCloseButtonClick();
            }
        }

        public override void OnClose()
        {
            base.OnClose();

            _tabJumper.UnregisterGroup(TAB_JUMPER_GROUP_ID);
        }

        private void OnSaveButtonClick()
        {
            if(GenerationStep == 0 )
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
            // The per-move count is checked only when the moves step type is chosen. With tiles it
            // may stay 0.
            if (StepType == StepType.Moves && CountCanBeGeneratedInOneMove == 0)
            {
                MessagesManager.ShowError("Не выставлено кол-во, которое может быть сгенерировано в один ход", 2);
                return;
            }

            IsDataSaved = true;
            _userChangedFieldTrigger.Fire(false);
            // No callback is involved here; the result is exposed through IsDataSaved, and the
            // window closes through the standard close path.
            OnCloseButtonClick();
        }

        protected override void InitializeChancesPanel()
        {
            if (LevelManager.Level.Drops.BombsDrop.Chances.Count > 0)
            {
                // Stored chances are fractions scaled to whole percents: 0.2 becomes 20.
                // ToDictionary throws if two entries share a SubType.
                _chancesPanel.SetValues(LevelManager.Level.Drops.BombsDrop.Chances.ToDictionary(f => f.SubType, f => (f.Chance * 100f).RoundToInt()));
            }
            else
            {
                // The default gives White 0 and the other five colors 20 each, totalling 100.
                _chancesPanel.SetValues(new Dictionary<string, int>()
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
