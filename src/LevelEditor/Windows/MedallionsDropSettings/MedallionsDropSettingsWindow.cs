/*
 * Edits the level's medallion drop settings. Opening loads the stored values into the inherited
 * fields and the tab jumper group, and closes at once with an error if the level's drops contain
 * no medallion. Saving validates the inputs in order before it marks the data saved and closes;
 * closing removes the tab group.
 */
using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Drops;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Windows.MedallionsDropSettings
{
	public class MedallionsDropSettingsWindow : DropSettingsWindow
	{
		private const string TAB_JUMPER_GROUP_ID = "MedallionsDropSettingsWindow";

		public MedallionsDropSettingsWindow()
		{
			
		}

		public override void Initialize(WindowParams @params = null)
		{
			base.Initialize(@params);

			InitializeFields(LevelManager.Level.Drops.MedallionsDrop);

			_tabJumper.RegisterGroup(new UIElements.TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<UIElements.IntField>{_generationStepField, _maxOnFieldField, _countField}));

			var isDropMedallionExists = _drops.ContainsItem(ItemId.Medallion);
			if (!isDropMedallionExists)
			{
				Messages.MessagesManager.ShowError("Не выставлены столбцы для допадения");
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
			// Each failing check shows an error and returns early, so IsDataSaved stays false and
			// the window remains open; the per-move count matters only for the Moves step type.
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

			if (StepType == StepType.Moves && CountCanBeGeneratedInOneMove == 0)
			{
				Messages.MessagesManager.ShowError("Не выставлено кол-во, которое может быть сгенерировано в один ход");
				return;
			}

			IsDataSaved = true;
			
			_userChangedFieldTrigger.Fire(false);
			OnCloseButtonClick();
		}

		protected override void InitializeChancesPanel()
		{
			if (LevelManager.Level.Drops.MedallionsDrop.Chances.Count > 0)
			{
				// Stored fractions become whole percents, e.g. 0.5 becomes 50; with none stored,
				// the Circle, Triangle and Square defaults of 33, 33 and 34 sum to 100.
				_chancesPanel.SetValues(LevelManager.Level.Drops.MedallionsDrop.Chances.ToDictionary(f => f.SubType, f => (f.Chance * 100f).RoundToInt()));
			}
			else
			{
				_chancesPanel.SetValues(new Dictionary<string, int>
				{
					{Scenes.Match3.Items.Main.Medallions.MedallionId.Circle.ToString(), 33},
					{Scenes.Match3.Items.Main.Medallions.MedallionId.Triangle.ToString(), 33},
					{Scenes.Match3.Items.Main.Medallions.MedallionId.Square.ToString(), 34}
				});
			}
		}
	}
}
