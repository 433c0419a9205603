/*
 * Single-hit sand tile. It plays its appearance animation on setup, with a sound only when created
 * during play. Any hit, direct or from a neighbour, destroys it: the destroy animation and sound
 * play, a task completion is tried and the tile reports itself destroyed with 0.35.
 */
using Game_Legacy.GameField.Events;
using Game_Legacy.Managers;
using Game_Legacy.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Game_Legacy
{
    public class Sand : BaseItem, ITargetable, IItemProperty
    {
        #region Inspector variables
        [SerializeField]
        private tk2dSpriteAnimator _animator = null;
        #endregion

        #region Private variables
        ITargetComponent _targetComponent = null;
        #endregion


        #region Overriden methods

        public override void Damage()
        {
            Destroy();
        }

        public override void DamageAsNear()
        {
            Destroy();
        }

        public override void Initialize(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            _animator.Play("SandAppearance");

            // Items placed at level load appear silently; only AtRuntime ones play SandAppear.
            if(initializationType == ItemInitializationType.AtRuntime)
            {
                SoundsPlayer.Play(SoundId.SandAppear);
            }
        }

        #endregion

        #region Private methods

        #region InitializeComponents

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

        #region Destroy

        private void Destroy()
        {
            _animator.Play("SandDestroy");
            SoundsPlayer.Play(SoundId.SandDestroy);

            TryToCompleteTask();

            // Fired last, after the task check, passing true and 0.35 rather than the false, zero
            // of a plain hit.
            _itemDamagedSignal.Fire(this, true, 0.35f);
        }

        #endregion

        #endregion
    }
}
