/*
 * Registers with the injected SpheresController on setup, keyed by the model's Index, and changes
 * state only through Open and TurnOn. Open unblocks targeting and plays Break1. A hit on an Opened
 * sphere calls TurnOn, which plays Break2 and marks the sphere Activated. TurnOn then lets the
 * controller open the next sphere or group, tries to complete a task and blocks targeting again.
 */
using Game_Legacy.GameField.Events;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Sounds;
using Spine;
using Spine.Unity;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Game_Legacy
{
    /// <summary>
    /// Sphere that goes Closed, then Opened, then Activated; SpheresController opens groups in
    /// order of Index.
    /// </summary>
    public class Sphere : BaseItem
    {
        #region Injectable variables

        [Inject]
        private readonly SpheresController _controller;

        #endregion

        #region Inspector variables

        [SerializeField]
        private SkeletonAnimation _animator = null;

        #endregion

        #region Private variables

        ITargetComponent _targetComponent = null;
        private int _index = 0;
        /// <summary>
        /// SpheresController reads this to decide which sphere opens next and when a group is done.
        /// </summary>
        private SphereState _state = SphereState.Closed;

        #endregion

        #region Public properties

        public int Index { get { return _index; } }
        public SphereState State { get { return _state; } }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Only an Opened sphere reacts to a hit; Closed and Activated spheres just report an
        /// undamaged hit.
        /// </summary>
        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);

            // The signal is fired before TurnOn, so the plain hit is reported even when this hit
            // activates the sphere.
            if(_state == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);

            if (_state == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public override void Initialize(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            // Spheres sharing an Index form one group in the controller.
            _index = itemModel["Index"].ToInt();

            _controller.AddSphere(this);
        }

        #endregion

        #region Public methods

        public void Open()
        {
            // Unblocked so the sphere can be targeted while Opened; TurnOn blocks it again.
            _targetComponent.IsBlocked = false;

            _animator.state.SetAnimation(0, "Break1", false);
            _state = SphereState.Opened;

            SoundsPlayer.Play(SoundId.SphereOpen);
        }

        public void TurnOn()
        {
            _animator.state.SetAnimation(0, "Break2", false);
            // Set before the controller call, since SphereTurnOn scans the group and would stop at
            // this sphere if it were still Opened.
            _state = SphereState.Activated;

            _controller.SphereTurnOn(this);
            TryToCompleteTask();

            SoundsPlayer.Play(SoundId.SphereGlow);

            _targetComponent.IsBlocked = true;
        }

        #endregion

        #region Private methods

        #region InitializeComponennts
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>()
            {
                { ItemPropertyIds.Targetable, gameObject.GetInterface<ITargetable>() }
            };
        }
        #endregion
        #endregion
    }
}
