/*
 * A clover whose level falls by one on every hit, direct or nearby. Stone overlays show how far it
 * is from MAX_LEVEL. Each drop that leaves levels reveals the next stone and plays a flare. The
 * last drop hides the stones and the sprite, plays the destroy animation and reports final damage.
 * Both paths count task progress and fire the level-decreased signal.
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
	public class Clover : BaseItem, ITargetable, ISubstrateBlocker, IItemProperty
	{
		private const int MAX_LEVEL = 5;

		[Inject]
		private readonly ItemLevelDecreasedSignal _itemLevelDecreasedSignal;

		private ITargetComponent _targetComponent;

		[SerializeField]
		private tk2dSpriteAnimator _animator;

		[SerializeField]
		private tk2dSprite _sprite;

		[SerializeField]
		private tk2dSpriteAnimator _flareAnimator;

		[SerializeField]
		private List<tk2dSpriteAnimator> _stones = new List<tk2dSpriteAnimator>();

		private int _level;

		public override void Damage()
		{
			CoDamage().Execute(this);
		}
		public override void DamageAsNear()
		{
			CoDamage().Execute(this);
		}

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			_level = itemModel["Level"].ToInt();

			for (int i = 0; i < _stones.Count; i++)
			{
				// Stone i is shown when MAX_LEVEL - level > i. For example, level 3 shows stones 0
				// and 1, and level 5 shows none.
				_stones[i].gameObject.SetActive(MAX_LEVEL - _level > i);
			}

			// The flare animator hides its own object through this callback each time a clip
			// completes.
			_flareAnimator.AnimationCompleted = OnAnimationFinished;
			_sprite.gameObject.SetActive(true);
			_animator.gameObject.SetActive(false);
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();

			_properties = new Dictionary<int, IItemProperty>
			{
				{ (int)ItemPropertyId.Target, gameObject.GetInterface<ITargetable>() },
				{ (int)ItemPropertyId.Substrate, gameObject.GetInterface<ISubstrateBlocker>() }
			};
		}

		private IEnumerator CoDamage()
		{
			_level--;

			if (_level > 0)
			{
				// Picks the stone for the new level under the same rule as Initialize. For
				// example, dropping to 4 gives 5 - 4 - 1 = index 0.
				var stoneAnimator = _stones[MAX_LEVEL - _level - 1];
				stoneAnimator.gameObject.SetActive(true);
				stoneAnimator.Play("CloverStone");
				Sounds.SoundsPlayer.Play(Sounds.SoundId.CloverDamage);

				// The wait lets the stone animation run before the flare, the task progress and
				// the damage report.
				yield return new WaitForSeconds(0.4f);

				PlayFlareAnimation();
				TryToCompleteTask();
				_itemDamagedSignal.Fire(this, false, 0f);
			}
			else
			{
				_stones.ForEach((c) => c.gameObject.SetActive(false));
				_sprite.gameObject.SetActive(false);
				_animator.gameObject.SetActive(true);
				_animator.Play("CloverDestroy");
				Sounds.SoundsPlayer.Play(Sounds.SoundId.CloverDestroy);

				yield return new WaitForSeconds(0.3f);

				TryToCompleteTask();
				// Reported 0.3 s into the destroy clip, with a further 0.2 s delay passed along.
				_itemDamagedSignal.Fire(this, true, 0.2f);
			}

			_itemLevelDecreasedSignal.Fire();
		}

		private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			animator.gameObject.SetActive(false);
		}

		private void PlayFlareAnimation()
		{
			_flareAnimator.gameObject.SetActive(true);
			_flareAnimator.Play("CloverFlare");
		}
	}
}
