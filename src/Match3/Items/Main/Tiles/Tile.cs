/*
 * A basic coloured gem that can match, move, be selected and become a super piece. Setup reads its
 * colour, an optional random-colour flag and its super type from the item model. The Color setter
 * swaps the icon sprite, and SetSuperId hides the icon for any non-Simple type while passing type,
 * reason and colour to the Super component. Direct damage fires the score signal, usually the task
 * signal too, and reports the tile destroyed at once. A child item is damaged and dropped on
 * teardown or when the tile turns super.
 */
namespace Match3.Items.Main.Tiles
{
    using System.Collections;
    using Components.Selectors;
    using Components.Supers;
    using Components.ItemMovers;
    using Components.Advices;
    using Explosions;
    using Scenes.Match3.Fields;
    using Match3;
    using Scenes.Match3;
    using Match3.Damage;
    using Match3.ItemsMoving;
    using Children;
    using DG.Tweening;
    using Properties;
    using Scenes.Match3.Items;
    using Scenes.Match3.Tasks;
    using Sounds;
    using UnityEngine;
    using Utils.Extensions;
    using Utils.Extensions.Coroutines;
    using Zenject;

    public class Tile : MainItem, IColorable, IMovable, ISelectable, ISuperable, IParent
    {
        [Inject]
        private readonly ExplosionsPool _explosionsPool;

        [SerializeField]
        private Selector _selector;
        [SerializeField]
        private Mover _mover;
        [SerializeField]
        private Super _super;
        [SerializeField]
        private Advice _advice;
        [SerializeField]
        private tk2dSprite _icon;
        [SerializeField]
        private Transform _parentForChild;
        [SerializeField]
        private tk2dSpriteAnimator _flareAnimator;

        private ItemColor _itemColor;

        private Coroutine _flareCoroutine;

        /// <summary>
        /// The fixed overrides below make the tile a colourable, superable, selectable, movable,
        /// mixerable bonus target that does not lock substrates.
        /// </summary>
        public override ItemId ItemId
        {
            get
            {
                return ItemId.Tile;
            }
        }

        public override TaskId TaskId
        {
            get
            {
                return TaskId.Tile;
            }
        }

        public override bool CanBeTargetForBonus
        {
            get
            {
                return true;
            }
        }

        public override bool IsColorable
        {
            get
            {
                return true;
            }
        }

        public override bool IsSuperable
        {
            get
            {
                return true;
            }
        }

        public override bool IsSelectable
        {
            get
            {
                return true;
            }
        }

        public override bool IsMovable
        {
            get
            {
                return true;
            }
        }

        public override bool DoesLockSubstrates
        {
            get
            {
                return false;
            }
        }

        public override bool IsMixerable
        {
            get
            {
                return true;
            }
        }

        public bool CanComposeMatch
        {
            get
            {
                return true;
            }
        }

        public ItemColor Color
        {
            get
            {
                return _itemColor;
            }
            private set
            {
                _itemColor = value;

                // The sprite name is the enum name, so every ItemColor needs a matching sprite in
                // the icon's collection.
                _icon.SetSprite(value.ToString());
            }
        }

        public bool WillBeDestroyedInMatch
        {
            get
            {
                return true;
            }
        }

        public bool CanMoveToCenterOfMatch
        {
            get
            {
                // Only plain tiles slide to the centre of a match; super tiles stay in place.
                return SuperId == Scenes.Match3.Items.Components.Supers.SuperId.Simple;
            }
        }

        public Scenes.Match3.Items.Components.Supers.SuperId SuperId
        {
            get;
            private set;
        }

        public bool WasRandomColorAtInit
        {
            get;
            private set;
        }

        public IChildItem Child
        {
            get;
            private set;
        }

        public Transform ParentForChild
        {
            get
            {
                return _parentForChild;
            }
        }

        public void StartAdvice()
        {
            _advice.StartAdvice();
        }

        public void StopAdvice()
        {
            _advice.StopAdvice();
        }

        public void SetChild(IChildItem item)
        {
            Child = item;
            // Initialize receives this tile as the child's parent.
            Child.Initialize(this);
        }

        public void SetColor(ItemColor itemColor)
        {
            Color = itemColor;

            // Reapplies the current super type with the Initialize reason, so the Super component
            // redraws in the new colour without firing task checks or damaging the child.
            SetSuperId(SuperId, SuperIdChangingReason.Initialize);
        }

        public void Select(bool value)
        {
            _selector.Select(value);
        }

        public void Move(MoveDataSequence moveDataSequence, System.Action onMoveFinished)
        {
            _mover.Move(moveDataSequence, onMoveFinished);
        }

        public override void DirectDamage(System.Action<IItem, bool, float> callback)
        {
            // Classic damage shows a colour explosion, except on SuperLong tiles. Any other source
            // shows none and resets _damageSource to Classic, so the next hit starts from the
            // default.
            if(_damageSource == DamageSource.Classic)
            {
                if(SuperId != Scenes.Match3.Items.Components.Supers.SuperId.SuperLong)
                {
                    _explosionsPool.Get().Animate(Position,
                        ItemId, Color, _explosionsPool.Release);
                }
            }
            else
            {
                _damageSource = DamageSource.Classic;
            }

            // A tile reports to the task when it becomes SuperLong in SetSuperId, so a SuperLong
            // tile skips the report here.
            if(SuperId != Scenes.Match3.Items.Components.Supers.SuperId.SuperLong)
                _checkTaskForItem.Fire(this);

            _checkScoreForItem.Fire(this);

            _super.PlaySuperDestroySound();

            // Always reported destroyed, with no delay.
            callback.Invoke(this, true, 0);
        }

        public override void NearDamage(System.Action<IItem, bool, float> callback)
        {
            // Neighbour matches never hurt a tile; it is reported as not destroyed.
            callback.Invoke(this, false, 0f);
        }

        public override void Teardown()
        {
            base.Teardown();

            if(Child != null)
            {
                // The child is damaged with no callback and cleared so it does not stay attached
                // after teardown.
                Child.DirectDamage(null);
                Child = null;
            }
        }

        public void SetSuperId(Scenes.Match3.Items.Components.Supers.SuperId superId, SuperIdChangingReason setReason)
        {
            SuperId = superId;

            // Only Simple tiles show the colour icon; Super draws every other type.
            _icon.gameObject.SetActive(superId == Scenes.Match3.Items.Components.Supers.SuperId.Simple);

            _super.SetSuperId(superId, setReason, Color);

            // Initialize skips the side effects below, so loading a tile or recolouring it neither
            // fires task checks nor removes its child.
            if(setReason != SuperIdChangingReason.Initialize)
            {
                if(SuperId == Scenes.Match3.Items.Components.Supers.SuperId.SuperLong)
                {
                    _checkTaskForItem.Fire(this);
                }

                // A tile that turns super loses its child, which is damaged first.
                if(superId != Scenes.Match3.Items.Components.Supers.SuperId.Simple && Child != null)
                {
                    Child.DirectDamage(null);
                    Child = null;
                }
            }
        }

        public void AnimateSuperLongExplosion()
        {
            _super.AnimateSuperLongExplosion();
        }

        public void AnimateTwoSuperLongCombination(IItem secondItem)
        {
            _super.AnimateTwoSuperLongCombination(secondItem);
        }

        public override void MoveItemToCenterOfMatch(Coords targetCoords, DG.Tweening.TweenCallback callback)
        {
            base.MoveItemToCenterOfMatch(targetCoords, callback);

            // Fades the icon out over 0.2 s after a 0.1 s delay while the base movement runs, then
            // sets it back to opaque white.
            DOTween.ToAlpha(() => _icon.color, x => _icon.color = x, 0, 0.2f).SetDelay(0.1f).OnComplete(() => _icon.color = new Color(1, 1, 1, 1));
        }

        public void Flare()
        {
            if(!gameObject.IsActive())
                return;

            _flareCoroutine = CoFlare().Execute(this);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            // IsRandomColor is optional; a missing param counts as false.
            WasRandomColorAtInit = _itemModel.ContainsParam("IsRandomColor") && _itemModel["IsRandomColor"].ToBool();

            Color = _itemModel["ItemColor"].ToEnum<ItemColor>();

            SetSuperId(_itemModel["SuperType"].ToEnum<Scenes.Match3.Items.Components.Supers.SuperId>(), SuperIdChangingReason.Initialize);

            // Tiles created during play fade in from transparent over 0.1 s; others appear at
            // once.
            if(creatingMoment == CreatingMoment.Playing)
            {
                _icon.color = new Color(1, 1, 1, 0);
                DOTween.ToAlpha(() => _icon.color, x => _icon.color = x, 1, 0.1f);
            }
        }

        private IEnumerator CoFlare()
        {
            _flareAnimator.gameObject.SetActive(true);

            // The clip name is TileLight followed by the colour's enum name.
            _flareAnimator.Play("TileLight{0}".FormatString(Color));

            yield return new WaitForSeconds(0.5f);

            _flareAnimator.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Stops a flare cut short by disabling and hides it, since CoFlare's own hide step
            // would not run.
            if(_flareCoroutine != null)
                _flareCoroutine.StopExecuting(this);

            _flareAnimator.gameObject.SetActive(false);
        }
    }
}
