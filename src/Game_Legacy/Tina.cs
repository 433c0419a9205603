/*
 * Implements a multi-level item with one Spine animation per level: each Damage lowers the level
 * by one and plays the break animation of the level just lost. After the break finishes, the idle
 * animation of the new level is shown if any level remains. Neighbor damage only fires the damaged
 * signal.
 */
namespace Game_Legacy
{
	using System.Collections;
	using System.Collections.Generic;
	using Match3.Models.Seasons.Levels.Rows.Cells.Items;
	using Scenes.Match3.Fields;
	using Scenes_Legacy;
	using Sounds;
	using Spine.Unity;
	using UnityEngine;
	using Utils.Extensions;
	using Utils.Extensions.Coroutines;

	public class Tina : BaseItem
	{
		[SerializeField]
		SkeletonAnimation _animator;

		int _level;

		DefaultTargetComponent _targetComponent;

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			// The level comes from the model; for example, level 2 starts "State2_Idle".
			_level = itemModel["Level"].ToInt();
			_animator.state.SetAnimation(0, $"State{_level}_Idle", false);
		}

		public override void Damage()
		{
			DecreaseLevel();
		}

		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false);
		}

		public int Level()
		{
			return _level;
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

		void DecreaseLevel()
		{
			// Example: level 2 drops to 1, plays "State2_Break", fires false, and "State1_Idle"
			// follows after 1.2 s. Level 1 drops to 0, plays "State1_Break" and fires true with
			// 0.667 s.
			_level--;
			_animator.state.SetAnimation(0, $"State{_level + 1}_Break", false);
			WaitForAnimationFinishedAndEnableSprite().Execute(this);
			PlayDamageSound();
			TryToCompleteTask();

			if (_level > 0)
			{
				_itemDamagedSignal.Fire(this, false);
			}
			else
			{
				_itemDamagedSignal.Fire(this, true, GetAnimationDuration());
			}
		}

		void PlayDamageSound()
		{
			SoundsPlayer.Play(SoundId.Tina);
		}

		IEnumerator WaitForAnimationFinishedAndEnableSprite()
		{
			// The duration is read with the level already lowered, so the last break waits 0.667 s
			// and the others 1.2 s.
			yield return new WaitForSeconds(GetAnimationDuration());

			if (_level > 0)
			{
				_animator.state.SetAnimation(0, $"State{_level}_Idle", false);
			}
		}

		float GetAnimationDuration()
		{
			return _level == 0
				? 0.667f
				: 1.2f;
		}
	}
}
