/*
 * A cat item whose Spine skin comes from its CatType. Jump stores the new coordinates first and
 * then arcs the cat to them. JumpFromBox arcs to the coordinates already stored. Both run as
 * coroutines and invoke the callback when done, if one was given. A direct hit plays a one-second
 * destroy animation before it reports final damage and completes the task. A nearby hit reports
 * only non-final damage.
 */
using DG.Tweening;
using Game_Legacy.Damage;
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
	public class Cat : BaseItem, ITargetable, IItemProperty
	{
		[SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;

		private DrareRen.Match3.CatType _catType;
		private ITargetComponent _targetComponent;

		public DrareRen.Match3.CatType CatType
		{
			get { return _catType; }
		}

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			Initialize(itemModel);
		}

		public override void InitializeWithPosition(Coords coords, ItemModel itemModel, Transform parent, Vector3 position)
		{
			base.InitializeWithPosition(coords, itemModel, parent, position);

			Initialize(itemModel);
		}

		public override void Damage()
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.CatDestroy);
			CoDamage().Execute(this);
		}
		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		public void Jump(Coords coords, Action callback)
		{
			// Stored before the coroutine starts, because CoJump reads its target from Coords.
			Coords = coords;

			CoJump(callback).Execute(this);
		}
		public void JumpFromBox(Action callback)
		{
			CoJumpFromBox(callback).Execute(this);
		}

		private IEnumerator CoDamage()
		{
			// The animator is pulled 50 units forward for the animation and pushed back by the
			// same amount afterwards, so the net z offset stays zero.
			_animator.transform.AddLocalZ(-50f);
			_animator.state.SetAnimation(0, "Destroy", false);
			yield return new WaitForSeconds(1f);

			_animator.transform.AddLocalZ(50f);
			_itemDamagedSignal.Fire(this, true, 0f);
			TryToCompleteTask();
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

		private IEnumerator CoJump(Action callback)
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.CatJump);
			_animator.state.SetAnimation(0, "Jump", false);

			var targetPosition = _positionHelper.GetLocalPosition(Coords, ItemId);

			// Example: from (0, 0) to (1, -1), the control point is (0.5, 0.2333), just above the
			// higher end, which gives an arc over the cells.
			float midPointX = (_transform.localPosition.x + targetPosition.x) / 2;
			float midPointY = Mathf.Max(_transform.localPosition.y, targetPosition.y) + 0.23333333f;

			var midPoint = new Vector3(midPointX, midPointY, targetPosition.z);

			_animator.transform.AddLocalZ(-50f);
			// Starts after 0.35 s and takes 0.65 s, so it ends at 1.0 s, before the 1.2 s wait is
			// over.
			_transform.DOLocalPath(
				new[] { midPoint, targetPosition },
				0.65f,
				PathType.CatmullRom,
				PathMode.TopDown2D,
				10).SetDelay(0.35f);

			yield return new WaitForSeconds(1.2f);

			_animator.transform.AddLocalZ(50f);

			if (callback != null)
			{
				callback();
			}
		}
		private IEnumerator CoJumpFromBox(Action callback)
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.CatAppear);
			_animator.state.SetAnimation(0, "Spawn", false);

			var targetPosition = _positionHelper.GetLocalPosition(Coords, ItemId);

			float midPointX = (_transform.localPosition.x + targetPosition.x) / 2;
			float midPointY = Mathf.Max(_transform.localPosition.y, targetPosition.y) + 0.23333333f;

			var midPoint = new Vector3(midPointX, midPointY, targetPosition.z);

			_animator.transform.AddLocalZ(-50f);
			// Runs from 0.05 s to 0.6 s, inside the one-second wait.
			_transform.DOLocalPath(
				new[] { midPoint, targetPosition },
				0.55f,
				PathType.CatmullRom,
				PathMode.TopDown2D,
				10).SetDelay(0.05f);

			yield return new WaitForSeconds(1f);

			_animator.transform.AddLocalZ(50f);

			if (callback != null)
			{
				callback();
			}
		}

		private void Initialize(ItemModel itemModel)
		{
			_catType = itemModel["CatType"].ToEnum<DrareRen.Match3.CatType>();

			// Creates the Spine state if this skeleton has none yet, before the skin and the
			// animation are set.
			if (_animator.state == null)
			{
				_animator.Initialize(true);
			}

			// The skin name is the enum member's name, so each CatType needs a skin of the same
			// name.
			_animator.skeleton.SetSkin(CatType.ToString());
			_animator.state.SetAnimation(0, "Idle", false);
		}
	}
}
