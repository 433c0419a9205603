/*
 * One segment of a dragon built from linked items. The Prev and Next links in its data tell
 * whether it is the head and which neighbour it faces. Initialize selects the head or tail clip
 * and holds it paused, flips the sprite for the head, and rotates the segment by its neighbour's
 * position. When created at runtime, the segment also scales in with a tween. Both damage methods
 * hand off to the shared DragonController, which must be assigned before either runs. Destroy
 * resumes the paused clip and publishes a release with a 0.6 argument.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Field.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Dragon : BaseItem
    {
        [SerializeField]
        private tk2dSpriteAnimator _animator;

        private ITargetComponent _targetComponent;
        private DragonController _dragonController;
        private DragonData _data;

        #region properties

        public DragonData Data
        {
            get { return _data; }
        }

        public bool IsHead
        {
            get
            {
                return _data.Prev == null;
            }
        }

        public DragonController DragonController
        {
            get
            {
                return _dragonController;
            }

            set
            {
                _dragonController = value;
            }
        }

        #endregion


        #region public methods

        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));

            _dragonController.DamageDragon();
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));

            _dragonController.DamageDragon();
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            // An as cast gives null for anything that is not DragonData, and the IsHead check
            // below would then throw on _data.
            _data = data as DragonData;

            _transform.localRotation = Quaternion.identity;

            string animationName = IsHead ? "DragonHead" : "DragonTail";

            // Play followed by Pause keeps the chosen clip paused until Destroy calls Resume.
            _animator.Stop();
            _animator.Play(animationName);
            _animator.Pause();

            if (IsHead)
            {
                _animator.GetComponent<tk2dSprite>().FlipY = true;

                // A head with no Next link keeps the identity rotation set above.
                if (_data.Next != null)
                    TurnAway(_data.Next.Coords);
            }
            else
            {
                _animator.GetComponent<tk2dSprite>().FlipY = false;
                // IsHead was false, so Prev is not null here; a tail segment orients itself by its
                // preceding segment.
                TurnAway(_data.Prev.Coords);
            }

            if (initializationType == ItemInitializationType.AtRuntime)
            {
                // Starts at zero X and Y scale, then grows to 1 over 0.45 seconds with an
                // overshooting OutBack ease.
                _animator.transform.localScale = new Vector3(0, 0, 1);
                _animator.transform.DOScale(1, 0.45f).SetEase(Ease.OutBack);
            }
        }

        public void Destroy()
        {
            _animator.Resume();

            EventPublisher.Publish(new ReleaseItem(this, 0.6f));
        }

        public void Move(ItemCoords targetCoords)
        {
            var localPosition = _positionHelper.GetLocalPosition(targetCoords, ItemType);

            // Tweens to the target cell's local position over 0.4 seconds; this method does not
            // change Coords.
            _transform.DOLocalMove(localPosition, .4f).SetEase(Ease.OutSine);
        }

        /// <summary>
        /// J is tested before I, so a target with larger J gives rotation 0 whatever its I. For
        /// example, from (I=2,J=2), a target at (2,3) gives 0 and one at (3,2) gives 90 degrees.
        /// Equal coordinates leave the rotation unchanged.
        /// </summary>
        public void TurnAway(ItemCoords targetCoords)
        {
            if (targetCoords.J > Coords.J)
                _transform.localRotation = Quaternion.identity;
            else if (targetCoords.I > Coords.I)
                _transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90f));
            else if (targetCoords.J < Coords.J)
                _transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180f));
            else if (targetCoords.I < Coords.I)
                _transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90f));
        }

        #endregion


        #region protected methods

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>
            {
                { (int)ItemComponentType.Target, gameObject.GetInterface<ITargetable>() as IItemProperty },
            };
        }

        #endregion
    }
}
