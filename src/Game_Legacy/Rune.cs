/*
 * Destructible rune tile that can move, be selected, targeted and hinted, passing each of those
 * calls to its Default components. After setup it plays Idle, and a looping coroutine plays Glow
 * at random intervals until the rune is destroyed. A direct hit flags the rune destroyed and plays
 * its Destroy animation and sound. It then tries to complete a task and, after the animation's
 * length, reports the rune destroyed. Neighbouring hits only report.
 */
using Game_Legacy.Moving;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Sounds;
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
    public class Rune : BaseItem, IHintable, ISelectable, IMovable, ITargetable, IItemProperty
    {
        #region Inspector variables

        [SerializeField]
        private SkeletonAnimation _animator = null;

        #endregion

        #region Private variables

        #region Components
        private IMoveComponent _moveComponent = null;
        private ISelectComponent _selectComponent = null;
        private ITargetComponent _targetComponent = null;
        private IHintComponent _hintComponent = null;
        #endregion

        #region Coroutines
        /// <summary>
        /// Kept so OnDisable can stop the idle loop.
        /// </summary>
        private Coroutine _idleCoroutine = null;
        #endregion

        /// <summary>
        /// Read by the idle loop so that a Glow never replaces the Destroy animation.
        /// </summary>
        private bool _isDestroyed = false;
        #endregion

        #region Overriden methods


        public override void Damage()
        {
            // Set before the coroutine starts, so the idle loop sees it on its next wake and
            // exits.
            _isDestroyed = true;

            CoDamage().Execute(this);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void Initialize(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);
            // Both setup paths share the private Initialize, which resets the destroyed flag and
            // starts the idle loop.
            Initialize();
        }

        public override void InitializeWithPosition(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, Vector3 position)
        {
            base.InitializeWithPosition(coords, itemModel, parent, position);
            Initialize();
        }

        #endregion

        #region IMovable implementation

        public bool IsMoving { get { return _moveComponent.IsMoving; } }

        public void Move(MoveSequence moveSequence)
        {
            _moveComponent.Move(moveSequence);
        }

        #endregion

        #region ISelectable implementation

        public void Select(bool value)
        {
            _selectComponent.Select(value);
        }

        #endregion

        #region IHintable implementation

        public void StartHint()
        {
            _hintComponent.StartHint();
        }

        public void StopHint()
        {
            _hintComponent.StopHint();
        }

        #endregion

        #region CoDamage

        private IEnumerator CoDamage()
        {
            SoundsPlayer.Play(Sounds.SoundId.RuneDestroy);

            // Tracks are cleared and the skeleton reset, so an Idle or Glow still playing leaves
            // no pose behind when Destroy starts.
            _animator.state.ClearTracks();
            _animator.skeleton.SetToSetupPose();
            _animator.state.SetAnimation(0, "Destroy", false);

            TryToCompleteTask();
            // The damage signal is held until this wait ends, so it always comes after Destroy has
            // had 0.833 s to play.
            yield return new WaitForSeconds(0.833f);

            _itemDamagedSignal.Fire(this, true, 0);
        }

        #endregion

        #region Private methods

        #region Mono

        private void OnDisable()
        {
            // Stops the idle loop whenever the object is disabled, so a hidden rune does not keep
            // scheduling Glow.
            if(_idleCoroutine != null)
            {
                _idleCoroutine.StopExecuting(this);   
            }
        }

        #endregion

        #region InitializeComponents

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();

            _selectComponent = GetComponent<DefaultSelectComponent>();
            _selectComponent.Initialize();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _hintComponent = GetComponent<DefaultHintComponent>();

            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>()
            {
                { ItemPropertyIds.Movable, gameObject.GetInterface<IMovable>() },
                { ItemPropertyIds.Selectable, gameObject.GetInterface<ISelectable>() },
                { ItemPropertyIds.Targetable, gameObject.GetInterface<ITargetable>() },
                { ItemPropertyIds.Hintable, gameObject.GetInterface<IHintable>() }
            };
        }

        #endregion

        #region Initialize

        private void Initialize()
        {
            // Reset for reinitialised items, which would otherwise keep the flag from an earlier
            // Damage and stop idling at the first wake.
            _isDestroyed = false;

            _animator.state.SetAnimation(0, "Idle", false);
            _idleCoroutine = CoIdle().Execute(this);
        }

        #endregion

        #region CoIdle

        private IEnumerator CoIdle()
        {
            while(true)
            {
                // Each wait is drawn between 1.5 and 4 seconds, so runes glow out of step with one
                // another.
                yield return new WaitForSeconds(Random.Range(1.5f, 4f));
                if (_isDestroyed == false)
                {
                    _animator.state.SetAnimation(0, "Glow", false);
                }
                else
                {
                    break;
                }
            }
        }

        #endregion


        #endregion
    }
}
