/*
 * Edits the owl generator at one cell, given by the coordinates in the window parameters. Opening
 * takes the first owl generator at those coordinates and fills the step, max count, start step,
 * stop checkbox and per-color moves and count fields from it, or zeros when none exists. The
 * caller's callback gets true after a successful save and false when the window is closed any
 * other way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;
using Zenject;
using OwlsGeneratorsV3Model = Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3.OwlsGeneratorsV3Model;

namespace LevelEditor.Windows.OwlGenerationSettings
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public class OwlGenerationSettingsWindow : WindowWithChancesPanel
	{
		private const string TAB_JUMPER_GROUP_ID = "OwlNewSpliteGenerationSettingsWindow";

		[Serializable]
		private class Data
		{
			public ItemColor Color;
			public UIElements.IntField Field;
		}
		
		[Inject]
		protected Signals.UserChangedFieldSignal _userChangedFieldTrigger;
			
		[Inject]
		protected UIElements.TabJumper _tabJumper;

		[SerializeField]
		protected UIElements.IntField _generationStepField;
		
		[SerializeField]
		protected UIElements.IntField _maxOnFieldField;		
		
		[SerializeField]
		protected UIElements.IntField _startStepField;
		
		[SerializeField]
		protected UIElements.CheckBox _stopGenerateOfTaskCompleteCheckBox;

		[SerializeField]
		private List<Data> _countList;

		[SerializeField]
		private List<Data> _movesList;
		
		protected GenerationSettingsWindowParams _params;

		public OwlGenerationSettingsWindow()
		{
			
		}

		public int GenerationStep => _generationStepField.GetValue();

		public int MaxOnField => _maxOnFieldField.GetValue();

		public int StartStep => _startStepField.GetValue();

		public Coords Coords => _params.Coords;

		public bool StopGenerateIfTaskComplete => _stopGenerateOfTaskCompleteCheckBox.IsActive;

		public bool IsDataSaved { get; private set; }

		/// <summary>
		/// Rebuilt from the fields on every access, so each read reflects the current inputs.
		/// </summary>
		public Dictionary<ItemColor, int> CountList => _countList.ToDictionary(k => k.Color, v => v.Field.GetValue());

		public Dictionary<ItemColor, int> MovesList => _movesList.ToDictionary(k => k.Color, v => v.Field.GetValue());
		
		public override void Initialize(WindowParams @params = null)
		{
			// Any other parameter type leaves _params null, and then Coords, the callbacks and the
			// generator lookups throw.
			_params = @params as GenerationSettingsWindowParams;

			base.Initialize(@params);
			
			_tabJumper.RegisterGroup(new UIElements.TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<UIElements.IntField>{_generationStepField, _maxOnFieldField, _startStepField}));
			
			InitializeFields(LevelManager.Level.Generators.OwlGeneratorsV3.FirstOrDefault(g => g.Coords == _params.Coords));
		}

		public override void OnCloseButtonClick()
		{
			// Tells the caller nothing was saved before closing. Save calls
			// base.OnCloseButtonClick directly, so this false is never sent after a true.
			_params.Callback(false);
			
			base.OnCloseButtonClick();
		}

		public override void OnClose()
		{
			base.OnClose();
			
			_tabJumper.UnregisterGroup(TAB_JUMPER_GROUP_ID);
		}

		protected override void InitializeChancesPanel()
		{
			var data = LevelManager.Level.Generators.OwlGeneratorsV3.FirstOrDefault(g => g.Coords == _params.Coords);
			if (data != null && data.Data.Count > 0)
			{
				// Chances are keyed by color name and scaled to percents, e.g. 0.2 becomes 20. The
				// defaults give White 0 and the five other colors 20 each, summing to 100.
				_chancesPanel.SetValues(data.Data.ToDictionary(f => f.Color.ToString(), f => (f.Chance * 100f).RoundToInt()));
			}
			else
			{
				_chancesPanel.SetValues(new Dictionary<string, int>
				{
					{ItemColor.White.ToString(), 0},
					{ItemColor.Orange.ToString(), 20},
					{ItemColor.Red.ToString(), 20},
					{ItemColor.Purple.ToString(), 20},
					{ItemColor.Green.ToString(), 20},
					{ItemColor.Blue.ToString(), 20},
				});
			}
		}
		
		protected void InitializeFields(OwlsGeneratorsV3Model generationModel)
		{
			_generationStepField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.Step : 0);
			_maxOnFieldField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.MaxOnField : 0);
			_startStepField.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(generationModel != null ? generationModel.StartStep : 0);
			_stopGenerateOfTaskCompleteCheckBox.SetActive(generationModel != null ? generationModel.StopGenerateIfTaskComplete : false);
			
			// Every per-color field is reset to 0 first, so colors absent from the model's data
			// show 0.
			_movesList.ForEach(field => field.Field.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(0));
			_countList.ForEach(field => field.Field.SetMinValue(0).SetMaxValue(99).SetValueWithoutCallback(0));

			if (generationModel != null)
			{
				foreach (var generationData in generationModel.Data)
				{
					// Each model entry needs a matching color row in both lists; each lookup takes
					// the first row with that color.
					_movesList.First(f => f.Color == generationData.Color).Field.SetValueWithoutCallback(generationData.Moves);
					_countList.Find(f => f.Color == generationData.Color).Field.SetValueWithoutCallback(generationData.Amount);
				}
			}
		}
		
		protected void OnSaveButtonClick()
		{
			// Checks run in order and stop at the first failure with an error, so IsDataSaved
			// stays false and the callback is not called.
			if (GenerationStep == 0)
			{
				Messages.MessagesManager.ShowError("Не выставлен шаг генерации");
				return;
			}

			if (MaxOnField == 0)
			{
				Messages.MessagesManager.ShowError("Не выставлено макс. кол-во на поле");
				return;
			}
			
			if (!_chancesPanel.IsSumCorrect())
			{
				Messages.MessagesManager.ShowError("Сумма вероятностей не равна 100");
				return;
			}

			IsDataSaved = true;
			
			_userChangedFieldTrigger.Fire(false);
			_params.Callback(true);
			
			base.OnCloseButtonClick();
		}
	}
}
