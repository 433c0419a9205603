/*
 * Edits the level's mark drop settings, adding three checkboxes on top of the shared drop fields.
 * The two dependent checkboxes are shown only while force generation is ticked. Toggling force
 * generation by hand also sets both dependents to its value. Saving checks the generation step,
 * the max count and, for the Moves step type, the per-move count; no chance panel is involved.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;
using UnityEngine;

namespace LevelEditor.Windows.MarksDropSettings
{
	public class MarksDropSettingsWindow : DropSettingsWindow
	{
		private const string TAB_JUMPER_GROUP_ID = "MarksDropSettingsWindow";

		[SerializeField]
		private UIElements.CheckBox _forceGenerationStepCheckBox;
		
		[SerializeField]
		private UIElements.CheckBox _allColumnsAreActiveCheckBox;

		[SerializeField]
		private UIElements.CheckBox _unlimMaxCountOnFieldCheckBox;

		public MarksDropSettingsWindow()
		{
			
		}
		
		public bool ForceGenerationStep => _forceGenerationStepCheckBox.IsActive;
		
		public bool AllColumnsAreActive => _allColumnsAreActiveCheckBox.IsActive;
		
		public bool UnlimMaxCountOnField => _unlimMaxCountOnFieldCheckBox.IsActive;
		
		public override void Initialize(WindowParams @params = null)
		{
			base.Initialize(@params);
			
			// The handler is attached after the stored value is applied. Both dependents are
			// restored before UpdateForceGenerationFields(false) runs, so loaded values are kept
			// and only their visibility is updated.
			_forceGenerationStepCheckBox
				.SetActive(LevelManager.Level.Drops.MarksDrop.ForceGenerationStep)
				.OnValueChanged(OnForceGenerationStepCheckBoxValueChanged);

			_allColumnsAreActiveCheckBox.SetActive(LevelManager.Level.Drops.MarksDrop.AllColumnsAreActive);
			
			_unlimMaxCountOnFieldCheckBox.SetActive(LevelManager.Level.Drops.MarksDrop.UnlimMaxCountOnField);
			
			InitializeFields(LevelManager.Level.Drops.MarksDrop);

			_tabJumper.RegisterGroup(new UIElements.TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<UIElements.IntField>{_generationStepField, _maxOnFieldField, _countField}));
			
			UpdateForceGenerationFields(false);

			var isMarkDropExists = _drops.ContainsItem(ItemId.Mark);
			if (!isMarkDropExists)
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
		
		private void OnForceGenerationStepCheckBoxValueChanged(bool value)
		{
			UpdateForceGenerationFields(fromUser: true);
		}

		/// <summary>
		/// With fromUser true, both dependents are reset to the force value, e.g. unticking force
		/// unticks and hides both. With false, their stored state is kept and they are only shown
		/// or hidden.
		/// </summary>
		private void UpdateForceGenerationFields(bool fromUser)
		{
			if (fromUser)
			{
				_allColumnsAreActiveCheckBox.SetActive(ForceGenerationStep);
				_unlimMaxCountOnFieldCheckBox.SetActive(ForceGenerationStep);
			}

			_allColumnsAreActiveCheckBox.gameObject.SetActive(ForceGenerationStep);
			_unlimMaxCountOnFieldCheckBox.gameObject.SetActive(ForceGenerationStep);
		}

		private void OnSaveButtonClick()
		{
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

			if (StepType == Match3.Models.Seasons.Levels.Drops.StepType.Moves && CountCanBeGeneratedInOneMove == 0)
			{
				Messages.MessagesManager.ShowError("Не выставлено кол-во, которое может быть сгенерировано в один ход");
				return;
			}

			IsDataSaved = true;
			
			_userChangedFieldTrigger.Fire(false);
			OnCloseButtonClick();
		}
		
		/// <summary>
		/// Left empty, so no chance values are loaded and saving checks no chance sum.
		/// </summary>
		protected override void InitializeChancesPanel()
		{
		}
	}
}
