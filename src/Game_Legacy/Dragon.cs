/*
 * A dragon item is one segment of a chain linked through DragonModel's Prev and Next; the head is
 * the segment with no Prev. Initialize parses that model from the item's "Data" parameter, freezes
 * the head or tail animation on its first frame, rotates the segment by where its neighbour lies,
 * and scales it in when created at runtime. Both damage paths fire the damaged signal and hand off
 * to the shared DragonController, which must already be assigned. Destroy resumes the animation
 * and publishes a release event for the segment.
 */
using System.Collections.Generic;
using DG.Tweening;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;
using Util;
using Utils.Extensions;

namespace Game_Legacy
{
    public class Dragon : BaseItem
    {
        public DragonModel DragonModel;
        [SerializeField] private tk2dSpriteAnimator _animator;
        private ITargetComponent _targetComponent;
        private DragonController _dragonController;

        public bool IsHead => DragonModel.Prev == null;

        public DragonController DragonController
        {
            get { return _dragonController; }
            set { _dragonController = value; }
        }

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this);
            _dragonController.DamageDragon();
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this);
            _dragonController.DamageDragon();
        }

        public override void Initialize(Coords coords, ItemModel itemModel, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            // The "Data" parameter holds the JSON that describes this segment's links and
            // coordinates.
            DragonModel = new DragonModel(new JsonObject.JSON(itemModel["Data"]));

            // Resets the rotation first, so that TurnAway's result is absolute; a neighbour at the
            // same coords leaves it unrotated.
            _transform.localRotation = Quaternion.identity;

            string animationName = IsHead ? "DragonHead" : "DragonTail";

            // Stop, Play and Pause leave the clip frozen on its first frame until Destroy calls
            // Resume.
            _animator.Stop();
            _animator.Play(animationName);
            _animator.Pause();

            if (IsHead)
            {
                _animator.GetComponent<tk2dSprite>().FlipY = true;
                // A head with no Next keeps the identity rotation.
                if (DragonModel.Next != null)
                {
                    TurnAway(DragonModel.Next.Coords);
                }
            }
            else
            {
                _animator.GetComponent<tk2dSprite>().FlipY = false;
                // Tail segments orient by their Prev neighbour; heads orient by Next.
                TurnAway(DragonModel.Prev.Coords);
            }

            // Only runtime-created segments animate from zero scale to full over 0.45 seconds.
            if (initializationType == ItemInitializationType.AtRuntime)
            {
                _animator.transform.localScale = new Vector3(0, 0, 1);
                _animator.transform.DOScale(new Vector3(1, 1, 1), 0.45f).SetEase(Ease.OutBack);
            }
        }

        public void Destroy()
        {
            // Only the head tries to complete the task, so a whole dragon counts at most once
            // through this call.
            if (IsHead)
                TryToCompleteTask();

            _animator.Resume();
            // The release event carries this segment and 0.6 as its second argument.
            EventPublisher.Publish(new GameField.Events.ReleaseItem(this, 0.6f));
        }

        public void Move(Coords targetCoords)
        {
            // Only tweens the transform over 0.4 seconds; it does not change Coords.
            Vector3 targetPosition = _positionHelper.GetLocalPosition(targetCoords, ItemId);
            _transform.DOLocalMove(targetPosition, 0.4f, false).SetEase(Ease.OutSine);
        }

        /// <summary>
        /// Row is checked before column. Example: a target with a greater Row gives 0°, a greater
        /// Column 90°, a smaller Row 180°, and a smaller Column -90°.
        /// </summary>
        public void TurnAway(Coords targetCoords)
        {
            if (targetCoords.Row > Coords.Row)
                _transform.localRotation = Quaternion.identity;
            else if (targetCoords.Column > Coords.Column)
                _transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90f));
            else if (targetCoords.Row < Coords.Row)
                _transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180f));
            else if (targetCoords.Column < Coords.Column)
                _transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90f));
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            // Replaces the properties dictionary with one entry, mapping key 4 to this object's
            // ITargetable component.
            _properties = new Dictionary<int, IItemProperty>
            {
                {4, gameObject.GetInterface<ITargetable>()},
            };
        }
    }
}
