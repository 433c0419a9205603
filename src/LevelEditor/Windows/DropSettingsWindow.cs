/*
 * Provides the abstract base for drop settings windows with a chance panel. Tiles and moves
 * checkboxes form an opposite pair that sets StepType. Int fields hold the step, max on field,
 * count and per-move count, and an optional checkbox holds stop-on-task-complete. InitializeFields
 * fills these from a DropModel, hooks the checkbox handlers and updates visibility. Every checkbox
 * change runs UpdateContent again. Subclasses read the values through the properties when saving.
 */
using LevelEditor.Signals;
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels.Drops;

using UnityEngine;
using Zenject;

namespace LevelEditor.Windows
{
    public abstract class DropSettingsWindow : WindowWithChancesPanel
    {
        [Inject]
        protected UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject]
        protected LevelEditor.FieldArea.Drops _drops;
        [Inject]
        protected TabJumper _tabJumper;

        [SerializeField]
        protected CheckBox _tilesCheckBox;
        [SerializeField]
        protected CheckBox _movesCheckBox;
        [SerializeField]
        protected IntField _generationStepField;
        [SerializeField]
        protected IntField _maxOnFieldField;
        [SerializeField]
        protected IntField _countField;
        [SerializeField]
        protected IntField _countCanBeGeneratedInOneMoveField;
        [SerializeField]
        protected CheckBox _stopGenerationIfTaskCompleteCheckBox;

        public int GenerationStep => _generationStepField.GetValue();
        public int MaxOnField => _maxOnFieldField.GetValue();
        public int Count => _countField.GetValue();
        /// <summary>
        /// Only the tiles checkbox is read: with tiles off, the step type is Moves.
        /// </summary>
        public StepType StepType => _tilesCheckBox.IsActive ? StepType.Tiles : StepType.Moves;
        public int CountCanBeGeneratedInOneMove => _countCanBeGeneratedInOneMoveField.GetValue();
        public bool StopGenerationIfTaskComplete => _stopGenerationIfTaskCompleteCheckBox.IsActive;

        public bool IsDataSaved { get; protected set; }

        protected virtual void InitializeFields(DropModel drop)
        {
            _tilesCheckBox.SetActive(drop.StepType == StepType.Tiles).OnValueChanged(OnTilesCheckBoxChangedValue);
            _movesCheckBox.SetActive(drop.StepType == StepType.Moves).OnValueChanged(OnMovesCheckBoxChangedValue);
            // The stop checkbox and the count field may be unassigned; when null, they are skipped
            // here and in UpdateContent.
            if (_stopGenerationIfTaskCompleteCheckBox != null)
            {
                _stopGenerationIfTaskCompleteCheckBox.SetActive(drop.StopGenerationIfTaskComplete).OnValueChanged(OnStopGenerationIfTaskCompleteCheckBoxChangedValue);
            }
            _generationStepField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(drop.Step);
            _maxOnFieldField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(drop.MaxCountOnField);
            if (_countField != null)
            {
                _countField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(drop.CountToBeGenerated);
            }
            _countCanBeGeneratedInOneMoveField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(drop.CountCanBeGeneratedInOneMove);
            UpdateContent();
        }

        protected void OnTilesCheckBoxChangedValue(bool value)
        {
            // Keeps the pair opposite: turning tiles on turns moves off, and turning tiles off
            // turns moves on.
            _movesCheckBox.SetActiveWithoutCallback(!value);
            UpdateContent();
        }
        protected void OnMovesCheckBoxChangedValue(bool value)
        {
            _tilesCheckBox.SetActiveWithoutCallback(!value);
            UpdateContent();
        }
        protected void OnStopGenerationIfTaskCompleteCheckBoxChangedValue(bool value)
        {
            UpdateContent();
        }

        protected virtual void UpdateContent()
        {
            // The per-move count field is shown only for move-based steps.
            _countCanBeGeneratedInOneMoveField.gameObject.SetActive(_movesCheckBox.IsActive);
            if (_countField != null && _stopGenerationIfTaskCompleteCheckBox != null)
            {
                // Count shows for tiles, or for moves with stop-on-task-complete off. With moves
                // on and stop on, it is hidden. If either part is missing, neither visibility is
                // changed.
                _countField.gameObject.SetActive(_tilesCheckBox.IsActive || (_movesCheckBox.IsActive && !_stopGenerationIfTaskCompleteCheckBox.IsActive));
                _stopGenerationIfTaskCompleteCheckBox.gameObject.SetActive(_movesCheckBox.IsActive);
            }
        }
    }
}
