/*
 * A chest whose level drops by one on every hit, direct or nearby. It swaps between a static
 * sprite for the current level and a Spine hit animation. It returns to the sprite after the
 * animation time while levels remain. Each drop plays a sound for the new level, reports damage
 * (final, with a delay, at level zero) and fires a level-decreased signal.
 */
using Game_Legacy.Damage;
using Game_Legacy.Damage.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Game_Legacy
{
	public class Chest : BaseItem, ITargetable, IItemProperty
	{
		[Inject]
		private readonly ItemLevelDecreasedSignal _itemLevelDecreasedSignal;

		[SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;
		[SerializeField]
		private tk2dSprite _sprite;

		private ITargetComponent _targetComponent;

		private Coroutine _waitingCoroutine;

		/// <summary>
		/// Length of the hit animation in seconds, also used as the delay passed with final damage.
		/// </summary>
		private const float _animationTime = 0.667f;

		private int _level;

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			_level = itemModel["Level"].ToInt();

			SwitchState(false);
		}

		public override void Damage()
		{
			DecreaseLevel();
		}
		public override void DamageAsNear()
		{
			DecreaseLevel();
		}

		private void DecreaseLevel()
		{
			SwitchState(true);
			// The clip uses the level before it is lowered, for example State3_Hit for a chest at
			// level 3.
			_animator.state.SetAnimation(0, "State" + _level + "_Hit", false);

			// A pending wait from an earlier hit is stopped, so it cannot switch back to the
			// sprite in the middle of this animation.
			if (_waitingCoroutine != null)
			{
				_waitingCoroutine.StopExecuting(this);
			}

			_waitingCoroutine = WaitForAnimationFinishedAndEnableSprite().Execute(this);

			_level--;

			switch (_level)
			{
				case 2:
					Sounds.SoundsPlayer.Play(Sounds.SoundId.ChestKeyBreak);
					break;
				case 1:
					Sounds.SoundsPlayer.Play(Sounds.SoundId.ChestOpen);
					break;
				case 0:
					Sounds.SoundsPlayer.Play(Sounds.SoundId.ChestBreak);
					break;
			}

			if (_level > 0)
			{
				_itemDamagedSignal.Fire(this, false, 0f);
			}
			else
			{
				_itemDamagedSignal.Fire(this, true, _animationTime);
			}

			_itemLevelDecreasedSignal.Fire();
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();

			_properties = new Dictionary<int, IItemProperty>
			{
				{ (int)ItemPropertyId.Target, gameObject.GetInterface<ITargetable>() }
			};
		}

		private IEnumerator WaitForAnimationFinishedAndEnableSprite()
		{
			yield return new WaitForSeconds(_animationTime);

			// At level zero the animation stays shown, since the chest has taken its final hit.
			if (_level > 0)
			{
				SwitchState(false);
			}
		}

		private void SwitchState(bool isAnimation)
		{
			_animator.gameObject.SetActive(isAnimation);
			_sprite.gameObject.SetActive(!isAnimation);

			if (!isAnimation)
			{
				// The sprite name follows the current level, for example chest_2.
				_sprite.SetSprite("chest_" + _level);
			}
		}
	}
}
