/*
 * Implements one cell of a multi-cell treasure, storing the group's parent coords and treasure
 * type from the model. Each cell picks its sprite from its offset to the parent. Both kinds of
 * damage only fire the damaged signal with false.
 */
namespace Game_Legacy
{
	using Match3.Models.Seasons.Levels.Rows.Cells.Items;
	using Scenes.Match3.Fields;
	using Scenes.Match3.Items.Substrates.Treasures;
	using UnityEngine;
	using Utils.Extensions;

	public class Treasure : BaseItem
	{
		[SerializeField]
		tk2dSprite _imageSprite;

		public Coords TreasureCoords
		{
			get;
			private set;
		}

		public TreasureId TreasureId
		{
			get;
			private set;
		}

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			TreasureCoords = itemModel["GroupParentCoords"].ToCoords();
			TreasureId = itemModel["TreasureType"].ToEnum<TreasureId>();
			// Example: a cell one column right of the parent in the same row gets "<type>_1_0" in
			// lowercase.
			_imageSprite.SetSprite(string.Format("{0}_{1}_{2}", TreasureId, Coords.Column - TreasureCoords.Column, Coords.Row - TreasureCoords.Row).ToLower());
		}

		public override void Damage()
		{
			_itemDamagedSignal.Fire(this, false);
		}

		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false);
		}
	}
}
