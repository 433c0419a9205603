/*
 * A chain item whose level, read from the model, picks its idle animation. Each direct hit runs a
 * coroutine that breaks one level. At level 2 it plays a break, drops to level 1 and reports
 * non-final damage after 0.6 s. At level 1 it reports final damage with a 0.6 s delay. Nearby hits
 * only report non-final damage.
 */
using Game_Legacy.Damage;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
	public class Chain : BaseItem, ITargetable, IItemProperty
	{
		[SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;

		private ITargetComponent _targetComponent;

		private int _level;

		public override void Damage()
		{
			CoDamage().Execute(this);
		}
		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			_level = itemModel["Level"].ToInt();
			// Example: Level 2 gives the clip name Idle02. The name assumes a single-digit level.
			_animator.state.SetAnimation(0, "Idle0" + _level, false);
		}

		private IEnumerator CoDamage()
		{
			switch (_level)
			{
				case 2:
					_animator.state.SetAnimation(0, "Break02", false);
					Sounds.SoundsPlayer.Play(Sounds.SoundId.ChainDestroy2);
					// Lowered before the wait, so a second hit during the wait already takes the
					// level 1 branch.
					_level--;
					yield return new WaitForSeconds(0.6f);
					_animator.state.SetAnimation(0, "Idle01", false);
					_itemDamagedSignal.Fire(this, false, 0f);
					yield break;
				case 1:
					_animator.state.SetAnimation(0, "Break01", false);
					Sounds.SoundsPlayer.Play(Sounds.SoundId.ChainDestroy1);
					_itemDamagedSignal.Fire(this, true, 0.6f);
					_level--;
					yield break;
				default:
					yield break;
			}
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
	}
}
