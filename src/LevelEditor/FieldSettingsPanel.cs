/*
 * Binds the level editor's size, moves and difficulty inputs to the current level and the field.
 * When the level-changed signal fires, the inputs are refilled from LevelManager.Level without
 * running their handlers. Later user edits fire the user-changed signal, and row or column edits
 * also resize the injected field and then fire the field-updated signal. The play action checks a
 * stone-eater rule before publishing a game start request. The reset action replaces the level
 * only after a confirmation window reports true.
 */
using System;
using GameStart.Events;
using Scenes.Match3.Items;
using LevelEditor.FieldArea;
using LevelEditor.Messages;
using LevelEditor.Signals;
using LevelEditor.UIElements;
using LevelEditor.Windows;
using LevelEditor.Windows.Confirm;
using Match3.Models.Seasons.Levels;
using UnityEngine;
using Zenject;

namespace LevelEditor
{
    public class FieldSettingsPanel : MonoBehaviour
    {
        [Inject] private LevelChangedSignal _levelChangedSignal;
        [Inject] private readonly UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject] private readonly FieldUpdatedSignal _fieldUpdatedTrigger;
        [Inject] private readonly IField _field;
        [Inject] private readonly WindowsManager _windowsManager;
        [SerializeField] private IntField _rowField;
        [SerializeField] private IntField _columnField;
        [SerializeField] private IntField _movesField;
        [SerializeField] private Difficulty _difficulty;

        /// <summary>
        /// Read from the inputs on each access, so they give the current UI value rather than the
        /// value stored in the level.
        /// </summary>
        public int RowsCount => _rowField.GetValue();
        public int ColumnsCount => _columnField.GetValue();
        public int Moves => _movesField.GetValue();
        public bool IsDifficult => _difficulty.DifficultyType == DifficultyType.Hard;

        private void Awake()
        {
            // Rows and columns are clamped to 1..9 and moves to 1..999. Both size inputs share one
            // handler because either change needs the same field resize.
            _rowField.SetMinValue(1)
                .SetMaxValue(9)
                .OnValueChanged(OnSizeValueChanged);

            _columnField.SetMinValue(1)
                .SetMaxValue(9)
                .OnValueChanged(OnSizeValueChanged);

            _movesField.SetMinValue(1)
                .SetMaxValue(999)
                .OnValueChanged(OnMovesValueChanged);

            // Subscribed in Awake and removed in OnDestroy, so a destroyed panel gets no further
            // level updates.
            _levelChangedSignal += UpdateValuesFromLevel;
        }

        private void OnDestroy()
        {
            _levelChangedSignal -= UpdateValuesFromLevel;
        }

        private void UpdateValuesFromLevel()
        {
            // The without-callback setters keep a level load from running OnSizeValueChanged and
            // reporting itself as a user edit.
            _rowField.SetValueWithoutCallback(LevelManager.Level.RowsCount);
            _columnField.SetValueWithoutCallback(LevelManager.Level.ColumnsCount);
            _movesField.SetValueWithoutCallback(LevelManager.Level.Moves);
            _difficulty.Initialize(LevelManager.Level.IsHard ? DifficultyType.Hard : DifficultyType.Normal, OnDifficultyTypeUpdated);
        }

        private void OnSizeValueChanged(int value)
        {
            // The resize is wrapped between a false and a true firing of the user-changed signal.
            // The field-updated signal goes out only after the resize has finished.
            _userChangedFieldTrigger.Fire(false);
            _field.UpdateFieldSize();
            _userChangedFieldTrigger.Fire(true);
            _fieldUpdatedTrigger.Fire();
        }

        private void OnMovesValueChanged(int value)
        {
            _userChangedFieldTrigger.Fire(true);
        }

        private void OnPlayButtonClick()
        {
            bool haveStoneEater = _field.GetAllItemsOfType(ItemId.StoneEater).Count > 0;

            // Play is blocked when the field holds at least one stone eater but the level has no
            // tasks; an error is shown for 2 seconds instead.
            if (haveStoneEater && LevelManager.Level.Tasks.LevelTasks.Count == 0)
            {
                MessagesManager.ShowError("Необходимо добавить задание для камнееда", 2.0f);
                return;
            }

            // Orientation is switched to portrait before the game start request is published.
            UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;

            EventPublisher.Publish(new GameStartRequired(new Game_Legacy.GameParams(
                0,
                0,
                Legacy.LevelType.LevelEditor,
                Game_Legacy.LevelStartCallType.FromMap)));
        }

        private void OnResetButtonClick()
        {
            // Any answer other than a confirmation leaves the current level untouched.
            Action<bool> confirmationHandler = isConfirmed =>
            {
                if (isConfirmed)
                {
                    LevelManager.Level = new LevelModel();
                }
            };

            _windowsManager.OpenWindow(WindowType.Confirm, new ConfirmWindowParams("Вы точно хотите очистить поле?", confirmationHandler));
        }

        private void OnDifficultyTypeUpdated()
        {
            _userChangedFieldTrigger.Fire(false);
        }
    }
}
