/*
 * Edits the parrot generator at the cell given by the window parameters, using the base class's
 * fields and params. Opening registers the tab group and fills the fields from the first parrot
 * generator at those coordinates; closing unregisters the group.
 */
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots;
using ParrotsGeneratorModel = Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots.ParrotsGeneratorModel;

namespace LevelEditor.Windows.ParrotGenerationSettings
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public class ParrotGenerationSettingsWindow : BaseGenerationSettingsWindowWithChancePanel
	{
		private const string TAB_JUMPER_GROUP_ID = "ParrotGenerationSettingsWindow";
		
		public ParrotGenerationSettingsWindow()
		{
			
		}

		public override void Initialize(WindowParams @params = null)
		{
			base.Initialize(@params);
			
			_tabJumper.RegisterGroup(new UIElements.TabJumper.FieldsGroup(TAB_JUMPER_GROUP_ID, new List<UIElements.IntField>{_generationStepField, _maxOnFieldField, _countField}));
			
			InitializeFields(LevelManager.Level.Generators.ParrotGenerators.FirstOrDefault(g => g.Coords == _params.Coords));
		}

		public override void OnClose()
		{
			base.OnClose();
			
			_tabJumper.UnregisterGroup(TAB_JUMPER_GROUP_ID);
		}
		
		protected override void InitializeChancesPanel()
		{
			// With no generator at the cell, or one with no chances, five colors default to 20
			// each and White to 0, summing to 100; stored fractions are scaled to percents, e.g.
			// 0.2 becomes 20.
			var data = LevelManager.Level.Generators.ParrotGenerators.FirstOrDefault(g => g.Coords == _params.Coords);
			if (data != null && data.Chances.Count > 0)
			{
				_chancesPanel.SetValues(data.Chances.ToDictionary(f => f.SubType, f => (f.Chance * 100f).RoundToInt()));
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
	}
}
