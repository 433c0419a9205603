/*
 * Items are set up in a fixed order: the model and coords are stored, the item is placed, and only
 * then does the subclass's Setup(CreatingMoment) run, so overrides can read both. Destroy fires
 * the task and score signals before the release signal hands the item back, and Teardown resets
 * damage source and scale so a pooled item starts clean.
 */
using System;
using DG.Tweening;
using Match3.Damage;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Scores.Signals;
using Match3.Tasks.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;
using Scenes.Match3.Tasks;
using UnityEngine;
using Utils;
using Zenject;

namespace Match3.Items
{
    using DamageSource = global::Match3.Damage.DamageSource;

    /// <summary>
    /// The base of every piece on the field (main items, blockers, substrates, children, edges):
    /// its model and cell, its place on the field, and the task, score and release signals a
    /// destroyed item fires. Subclasses set themselves up from the model in Setup(CreatingMoment)
    /// and answer damage.
    /// </summary>
    public abstract class Item : MonoBeh, IItem
    {
        private const float MOVE_TO_CENTER_DURATION = 0.2f;
        private const float APPEARING_DURATION = 0.2f;

        /// <summary>
        /// Zenject fills these injected fields after construction; the null initialisers only
        /// satisfy the readonly fields.
        /// </summary>
        [Inject] protected readonly CheckTaskForItem _checkTaskForItem = null;
        [Inject] protected readonly CheckScoreForItem _checkScoreForItem = null;
        [Inject] protected readonly ItemLevelHasBeenDecreased _itemLevelHasBeenDecreased = null;
        [Inject] private readonly ReleaseItem _releaseItem = null;
        [Inject] private readonly ReleaseItemAfterDelay _releaseItemAfterDelay = null;

        /// <summary>
        /// Set only by Setup or SetupWithPosition, so GetItemModel returns null for an item not yet
        /// set up.
        /// </summary>
        protected ItemModel _itemModel;
        /// <summary>
        /// SetDamageSource changes it and Teardown puts it back to Classic, so a reused item does
        /// not keep the last source.
        /// </summary>
        protected DamageSource _damageSource = DamageSource.Classic;

        public abstract ItemId ItemId { get; }

        public abstract TaskId TaskId { get; }

        public abstract bool CanBeTargetForBonus { get; }

        public virtual Coords Coords { get; set; }

        public Vector3 Position
        {
            get { return transform.position; }
        }

        public void Setup(ItemModel itemModel, CreatingMoment creatingMoment, Coords coords)
        {
            // Coords are stored before SetToDefaultPosition, which computes the place from them
            // and the ItemId.
            _itemModel = itemModel;
            Coords = coords;
            SetToDefaultPosition();

            Setup(creatingMoment);
        }

        /// <summary>
        /// Uses a given world position instead of the cell's default place, and always sets up as
        /// CreatingMoment.Playing.
        /// </summary>
        public void SetupWithPosition(ItemModel itemModel, Coords coords, Vector3 position)
        {
            _itemModel = itemModel;
            Coords = coords;
            transform.position = position;

            Setup(CreatingMoment.Playing);
        }

        public virtual void Teardown()
        {
            // Full scale is restored whatever Appear, Dissapear or ToScale left, e.g. zero after a
            // Dissapear.
            _damageSource = DamageSource.Classic;
            transform.localScale = Vector3.one;
        }

        public virtual void MoveItemToCenterOfMatch(Coords targetCoords, TweenCallback callback)
        {
            // The target is where the target cell would put this kind of item; the callback runs
            // when the tween completes.
            transform.DOMove(ItemsPositions.GetPosition(targetCoords, ItemId), MOVE_TO_CENTER_DURATION)
                .OnComplete(callback);
        }

        public void SetDamageSource(DamageSource damageSource)
        {
            _damageSource = damageSource;
        }

        public abstract void DirectDamage(Action<IItem, bool, float> callback);

        public abstract void NearDamage(Action<IItem, bool, float> callback);

        /// <summary>
        /// The item counts toward tasks and score and goes back to the pool.
        /// </summary>
        public virtual void Destroy()
        {
            // An override of Destroy that skips base must fire these itself, or the item misses
            // tasks, score or the pool.
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            Release();
        }

        public void UnderTransform(Transform anotherTransform)
        {
            transform.SetParent(anotherTransform);
        }

        public void ToScale(Vector3 scale)
        {
            transform.localScale = scale;
        }

        public void Appear(float delay)
        {
            // Scale starts at zero, so during the delay the item stays invisible and then grows to
            // full size.
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, APPEARING_DURATION).SetDelay(delay);
        }

        public void Dissapear(float delay)
        {
            // Leaves the item at zero scale until Appear or Teardown brings it back.
            transform.DOScale(Vector3.zero, APPEARING_DURATION).SetDelay(delay);
        }

        public void Show(bool value)
        {
            gameObject.SetActive(value);
        }

        public void SetToDefaultPosition()
        {
            transform.localPosition = GetDefaultPosition();
        }

        public ItemModel GetItemModel()
        {
            return _itemModel;
        }

        protected virtual void Setup(CreatingMoment creatingMoment)
        {
        }

        protected Vector3 GetDefaultPosition()
        {
            return ItemsPositions.GetPosition(Coords, ItemId);
        }

        /// <summary>
        /// The item goes back to the items pool now.
        /// </summary>
        protected void Release()
        {
            _releaseItem.Fire(this);
        }

        protected void ReleaseItemAfterDelay(float delay)
        {
            // Like Release, but the signal also carries a delay in seconds.
            _releaseItemAfterDelay.Fire(this, delay);
        }
    }
}
