/*
 * A box item that shows an idle Spine animation and plays a cat-spawn animation on request. Both
 * hit kinds report only non-final damage, so damage never finishes it here.
 */
using Game_Legacy.Damage;
using Scenes.Match3.Fields;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using UnityEngine;

namespace Game_Legacy
{
	public class CatBox : BaseItem
	{
		[SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;

		public override void Damage()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}
		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			_animator.state.SetAnimation(0, "Idle", false);
		}

		/// <summary>
		/// Only switches the animation; the cat itself is not created here.
		/// </summary>
		public void AnimateCatGeneration()
		{
			_animator.state.SetAnimation(0, "SpawnCat", false);
		}
	}
}
