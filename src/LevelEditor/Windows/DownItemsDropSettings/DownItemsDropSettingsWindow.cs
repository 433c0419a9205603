/*
 * Edits the level's down-item drop settings. Opening loads the stored values into the inherited
 * fields and the tab jumper group, and closes straight away with an error when the level's drops
 * contain no down item. Saving validates the inputs before it marks the data saved and closes;
 * closing removes the tab group again.
 */
using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Drops;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Windows.DownItemsDropSettings
{
	public class DownItemsDropSettingsWindow : DropSettingsWindow
	{
		private const string TAB_JUMPER_GROUP_ID = "DownItemsDropSettingsWindow";

		public DownItemsDropSettingsWindow()
		{
			
		}

		public override void Initialize(WindowParams @params = null)
		{
			base.Initialize(@params);

			InitializeFields(LevelManager.Level.Drops.DownItemsDrop);

			// Registered under this window's own ID so OnClose removes exactly this group.
			_tabJumper.RegisterGroup(new UIElements.TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<UIElements.IntField>{_generationStepField, _maxOnFieldField, _countField}));

			var isDropDownExists = _drops.ContainsItem(ItemId.DownItem);
			if (!isDropDownExists)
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
			// The first failing check shows an error and returns, so IsDataSaved stays false and
			// the window stays open; the per-move count is required only for the Moves step type.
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
			if (LevelManager.Level.Drops.DownItemsDrop.Chances.Count > 0)
			{
				// Stored chances are fractions scaled to whole percents, e.g. 0.333 becomes 33;
				// with none stored, the three defaults sum to 100.
				_chancesPanel.SetValues(LevelManager.Level.Drops.DownItemsDrop.Chances.ToDictionary(f => f.SubType, f => (f.Chance * 100f).RoundToInt()));
			}
			else
			{
				_chancesPanel.SetValues(new Dictionary<string, int>
				{
					{Scenes.Match3.Items.Main.DownItems.DownItemId.Binoculars.ToString(), 33},
					{Scenes.Match3.Items.Main.DownItems.DownItemId.Compass.ToString(), 33},
					{Scenes.Match3.Items.Main.DownItems.DownItemId.Flask.ToString(), 34}
				});
			}
		}
	}
}
