/*
 * Implements a totem cell that starts at MAX_LEVEL and loses one level on each direct or neighbor
 * hit. Each loss shows the Spine animator and plays the block animation configured for the new
 * level. Only the group's parent cell shows the static image.
 */
namespace Game_Legacy
{
	using System.Collections.Generic;
	using System.Linq;
	using Match3.Models.Seasons.Levels.Rows.Cells.Items;
	using Scenes.Match3.Fields;
	using Sounds;
	using Spine.Unity;
	using UnityEngine;
	using Utils.Extensions;

	public class Totem : BaseItem, ITargetable, IItemProperty
	{
		public const int MAX_LEVEL = 3;

		[SerializeField]
		tk2dSprite _imageSprite;
		[SerializeField]
		SkeletonAnimation _animator;
		[SerializeField]
		List<BlockAnimationData> _blockImagesData = new List<BlockAnimationData>();

		ITargetComponent _targetComponent;
		/// <summary>
		/// Starts at 3, and DealDamage stops lowering it once it reaches 0.
		/// </summary>
		int _level = MAX_LEVEL;

		public int Level
		{
			get
			{
				return _level;
			}
		}

		public override void Damage()
		{
			DealDamage();
		}

		public override void DamageAsNear()
		{
			DealDamage();
		}

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			// The image is shown only on the cell whose coords equal the model's
			// GroupParentCoords.
			_imageSprite.gameObject.SetActive(coords == itemModel["GroupParentCoords"].ToCoords());
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();

			_properties = new Dictionary<int, IItemProperty>
			{
				{(int)ItemPropertyId.Target, gameObject.GetInterface<ITargetable>()},
			};
		}

		void DealDamage()
		{
			// The signal fires on every hit, even after the level has reached 0.
			_itemDamagedSignal.Fire(this, false);

			if (_level == 0)
			{
				return;
			}

			_level--;
			_animator.gameObject.SetActive(true);
			// Example: level 3 drops to 2 and plays the AnimationName of the entry whose Level is
			// 2.
			_animator.state.SetAnimation(0, GetBlockAnimationName(_level), false);
		}

		string GetBlockAnimationName(int level)
		{
			return _blockImagesData.FirstOrDefault(c => c.Level == level).AnimationName;
		}

		[System.Serializable]
		class BlockAnimationData
		{
			public int Level;
			public string AnimationName;
		}
	}
}
