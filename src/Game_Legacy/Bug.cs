/*
 * A bug item that plays a spawn animation, flies to the given coordinates over one second, and
 * glows on arrival unless it was hit or marked collectable. Damage of either kind only counts the
 * hit and reports non-final damage. Collect completes the task and then publishes a release event
 * for this item.
 */
using DG.Tweening;
using Game_Legacy.Damage;
using Game_Legacy.GameField.Events;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
	public class Bug : BaseItem, IFlareable, ITargetable, IItemProperty
	{
		private IFlareComponent _flareComponent;
		private ITargetComponent _targetComponent;

		[SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;

		/// <summary>
		/// Reset to zero in Initialize and raised by each hit. Any nonzero value stops the glow
		/// after a flight.
		/// </summary>
		public int ReceivedDamageCount { get; set; }
		public bool IsCollectable { get; set; }

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			ReceivedDamageCount = 0;
			IsCollectable = false;

			ShowAppearance();
		}

		public override void Damage()
		{
			ReceivedDamageCount++;
			_itemDamagedSignal.Fire(this, false, 0f);
		}
		public override void DamageAsNear()
		{
			ReceivedDamageCount++;
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		public void Collect()
		{
			// Task progress is counted before the release event is published.
			TryToCompleteTask();
			EventPublisher.Publish(new ReleaseItem(this));
		}

		public void Fly(Coords coords, Action callback)
		{
			CoFly(coords, callback).Execute(this);
		}

		public void Flare()
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.BugGlow);
			_flareComponent.Flare();
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			_flareComponent = GetComponent<SpineFlareComponent>();
			_flareComponent.Initialize();
			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();

			_properties = new Dictionary<int, IItemProperty>
			{
				{ (int)ItemPropertyId.Target, gameObject.GetInterface<ITargetable>() }
			};
		}

		private void ShowAppearance()
		{
			_animator.state.SetAnimation(0, "Spawn", false);
		}

		private IEnumerator CoFly(Coords coords, Action callback)
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.BugMove);

			var targetPosition = _positionHelper.GetLocalPosition(coords, ItemId.Bug);
			// The one-second tween matches the one-second wait below, so the glow check and the
			// callback run once the bug has arrived.
			_transform.DOLocalMove(targetPosition, 1f).SetEase(Ease.InOutCubic);
			_animator.state.SetAnimation(0, "Jump", false);

			yield return new WaitForSeconds(1f);

			// Example: a bug hit once during the flight has ReceivedDamageCount 1 and lands
			// without glowing.
			if (ReceivedDamageCount == 0 && !IsCollectable)
			{
				Flare();
			}

			// Invoked without a null check, so callers must pass a callback.
			callback();
		}
	}
}
