/*
 * Provides two abstract bases for generator settings windows, one plain and one with a chance
 * panel. Both share step, max-on-field and count int fields and a stop-if-task-complete checkbox,
 * read back through properties. Initialize stores GenerationSettingsWindowParams, which carry the
 * cell coords and a result callback. InitializeFields then fills the controls from a generator
 * model, or with zeros when there is none. Save validates the fields, fires the user-changed
 * signal with false, invokes the callback with true and closes. The close button invokes the
 * callback with false.
 */
using LevelEditor.Messages;
using LevelEditor.Signals;
using LevelEditor.UIElements;
using System;
using Scenes.Match3.Fields;
using UnityEngine;
using Zenject;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic;

namespace LevelEditor.Windows
{
    public abstract class BaseGenerationSettingsWindow : Window
    {
        [Inject]
        protected UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject]
        protected TabJumper _tabJumper;

        [SerializeField]
        protected IntField _generationStepField;
        [SerializeField]
        protected IntField _maxOnFieldField;
        [SerializeField]
        protected IntField _countField;
        [SerializeField]
        protected CheckBox _stopGenerateOfTaskCompleteCheckBox;

        public int GenerationStep => _generationStepField.GetValue();
        public int MaxOnField => _maxOnFieldField.GetValue();
        public int Count => _countField.GetValue();

        public Coords Coords => _params.Coords;
        public bool StopGenerateIfTaskComplete => _stopGenerateOfTaskCompleteCheckBox.IsActive;

        public bool IsDataSaved { get; protected set; }

        protected GenerationSettingsWindowParams _params;

        public override void Initialize(WindowParams @params = null)
        {
            // The cast gives null for any other params type; Coords, the close button and save all
            // read _params afterwards.
            _params = @params as GenerationSettingsWindowParams;
            base.Initialize(@params);
        }

        public override void OnCloseButtonClick()
        {
            // The callback reports "not saved" before the base class closes the window.
            _params.Callback.Invoke(false);
            base.OnCloseButtonClick();
        }

        protected virtual void InitializeFields(ClassicGeneratorModel generationModel)
        {
            // Each field is limited to 0..99. With no generator at these coords every field starts
            // at 0, and the save checks for step and max count then fail until the user sets them.
            _generationStepField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.Step : 0);
            _maxOnFieldField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.MaxCountOnField : 0);
            _countField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.Count : 0);
            _stopGenerateOfTaskCompleteCheckBox.SetActive(generationModel != null ? generationModel.StopGenerateIfTaskComplete : false);
        }

        protected void OnSaveButtonClick()
        {
            // A zero step or a zero max count blocks the save and keeps the window open. A zero
            // count is accepted.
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

            IsDataSaved = true;
            // The close goes through base.OnCloseButtonClick, which skips this class's override,
            // so the callback gets only true and never a second false.
            _userChangedFieldTrigger.Fire(false);
            _params.Callback.Invoke(true);
            base.OnCloseButtonClick();
        }
    }

    /// <summary>
    /// Works like the base above but adds a chance panel check on save. Here IsDataSaved can be set
    /// only by this class.
    /// </summary>
    public abstract class BaseGenerationSettingsWindowWithChancePanel : WindowWithChancesPanel
    {
        [Inject]
        protected UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject]
        protected TabJumper _tabJumper;

        [SerializeField]
        protected IntField _generationStepField;
        [SerializeField]
        protected IntField _maxOnFieldField;
        [SerializeField]
        protected IntField _countField;
        [SerializeField]
        protected CheckBox _stopGenerateOfTaskCompleteCheckBox;

        public int GenerationStep => _generationStepField.GetValue();
        public int MaxOnField => _maxOnFieldField.GetValue();
        public int Count => _countField.GetValue();

        public Coords Coords => _params.Coords;
        public bool StopGenerateIfTaskComplete => _stopGenerateOfTaskCompleteCheckBox.IsActive;

        public bool IsDataSaved { get; private set; }

        protected GenerationSettingsWindowParams _params;

        public override void Initialize(WindowParams @params = null)
        {
            _params = @params as GenerationSettingsWindowParams;
            base.Initialize(@params);
        }

        public override void OnCloseButtonClick()
        {
            _params.Callback.Invoke(false);
            base.OnCloseButtonClick();
        }

        protected virtual void InitializeFields(ClassicGeneratorModel generationModel)
        {
            _generationStepField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.Step : 0);
            _maxOnFieldField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.MaxCountOnField : 0);

            // The count field may be left unassigned in this variant; it is then not filled.
            if (_countField != null)
            {
                _countField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.Count : 0);
            }

            _stopGenerateOfTaskCompleteCheckBox.SetActive(generationModel != null ? generationModel.StopGenerateIfTaskComplete : false);
        }

        protected void OnSaveButtonClick()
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

            // The third check requires the chance panel's sum test to pass. The error text says
            // the chances must add up to 100.
            if (!_chancesPanel.IsSumCorrect())
            {
                MessagesManager.ShowError("Сумма вероятностей не равна 100", 2);
                return;
            }

            IsDataSaved = true;
            _userChangedFieldTrigger.Fire(false);
            _params.Callback.Invoke(true);
            // As in the plain variant, calling the base close directly keeps the override from
            // also invoking the callback with false.
            base.OnCloseButtonClick();
        }
    }

    /// <summary>
    /// Carries the generator cell's coords and a callback that receives true on save and false on
    /// close.
    /// </summary>
    public class GenerationSettingsWindowParams : WindowParams
    {
        public Coords Coords;
        public Action<bool> Callback;

        public GenerationSettingsWindowParams(Coords coords, Action<bool> callback)
        {
            Coords = coords;
            Callback = callback;
        }
    }
}
