/*
 * A colored, timed bomb piece on the match-3 field that can be matched, swapped, selected, hinted
 * and turned into a super. Setup reads the color and the timer from the item model, picks the
 * icon, spark and timer-text material for that color, and starts the bomb as a simple one.
 * Selection, movement, hints and super visuals are passed to serialized component objects, while
 * the bomb itself keeps its color, timer and super id. On direct damage it may spawn a pooled
 * explosion, fires the task and score signals and reports itself as finished.
 */
using System;
using DG.Tweening;
using Match3.Items.Components.Advices;
using Match3.Items.Components.ItemMovers;
using Match3.Items.Components.Selectors;
using Match3.Items.Components.Supers;
using Scenes.Match3.Items.Components.Supers;
using Match3.Items.Explosions;
using Match3.Items.Properties;
using Match3.ItemsMoving;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Match3.Items.Main.Bombs
{
    using IColorable = global::Match3.Items.Properties.IColorable;
    using IMovable = global::Match3.Items.Properties.IMovable;
    using ISelectable = global::Match3.Items.Properties.ISelectable;
    using ISuperable = global::Match3.Items.Properties.ISuperable;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class Bomb : MainItem, IColorable, IMovable, ISelectable, ISuperable
    {
        /// <summary>
        /// Explosion effects are taken from this injected pool, and the pool's Release method is
        /// passed in so each explosion is handed back when its animation ends.
        /// </summary>
        [Inject] private readonly ExplosionsPool _explosionsPool;

        [SerializeField] private Selector _selector;
        [SerializeField] private Mover _mover;
        [SerializeField] private Super _super;
        [SerializeField] private Advice _advice;
        
        [SerializeField] private tk2dSprite _iconSprite;
        [SerializeField] private tk2dSprite _sparkSprite;
        
        [SerializeField] private TextMeshPro _timerText;
        [SerializeField] private Animation _timerAnimation;

        private ItemColor _itemColor;
        
        /// <summary>
        /// While this flag is set, the next Timer value lower than the current one is ignored once
        /// and the flag is cleared.
        /// </summary>
        private bool _justDropped;

        private int _timer;

        public override ItemId ItemId => ItemId.Bomb;

        public override TaskId TaskId => TaskId.Bomb;

        public override bool CanBeTargetForBonus => true;

        public override bool IsColorable => true;

        public override bool IsSuperable => true;

        public override bool IsSelectable => true;

        public override bool IsMovable => true;

        public override bool DoesLockSubstrates => false;

        public override bool IsMixerable => true;

        public bool CanComposeMatch => true;

        public ItemColor Color
        {
            // Setting the color also switches the icon to a sprite named after the color value;
            // Setup then replaces it with the Bomb-prefixed sprite name.
            private set
            {
                _itemColor = value;
                _iconSprite.SetSprite(value.ToString());
            }
            get => _itemColor;
        }

        public bool WillBeDestroyedInMatch => true;

        /// <summary>
        /// Only a simple bomb reports true here; every other super id makes this false.
        /// </summary>
        public bool CanMoveToCenterOfMatch =>
            SuperId == SuperId.Simple;

        public int Timer
        {
            set
            {
                // A lower value is swallowed once while _justDropped is set. With _timer at 5 and
                // the flag set, assigning 4 only clears the flag and 5 stays on screen; assigning
                // 4 again then updates it. Equal or higher values always update the text and
                // replay the tick animation.
                if (value < _timer && _justDropped)
                {    
                    _justDropped = false;
                    return;
                }
                
                _timer = value;
                _timerText.text = _timer.ToString();
                _timerAnimation.Play("BombTimerTickAnimation");
            }

            get => _timer;
        }
        
        public SuperId SuperId { get; private set; }

        public void StartAdvice()
        {
            _advice.StartAdvice();
        }

        public void StopAdvice()
        {
            _advice.StopAdvice();
        }

        public void SetColor(ItemColor itemColor)
        {
            Color = itemColor;
            // Re-applies the current super id with the Initialize reason, so the super component
            // picks up the new color without firing the task signal.
            SetSuperId(SuperId, SuperIdChangingReason.Initialize);
        }
        
        public void Select(bool value)
        {
            _selector.Select(value);
        }

        public void Move(MoveDataSequence moveDataSequence, Action onMoveFinished)
        {
            _mover.Move(moveDataSequence, onMoveFinished);
        }

        /// <summary>
        /// A classic hit on any bomb other than SuperLong spawns a pooled explosion at its
        /// position. A hit from another damage source spawns nothing and resets the source to
        /// Classic, so the next hit counts as classic again. SuperLong bombs skip both the
        /// explosion and the task signal here. The score signal, the destroy sound and a callback
        /// that reports the bomb as finished, with zero for the float argument, always run.
        /// </summary>
        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            if (_damageSource == Damage.DamageSource.Classic)
            {
                if (SuperId != SuperId.SuperLong)
                {
                    _explosionsPool.Get().Animate(Position, ItemId, Color, _explosionsPool.Release);
                }
            }
            else
            {
                _damageSource = Damage.DamageSource.Classic;
            }
            
            if (SuperId != SuperId.SuperLong)
            {
                _checkTaskForItem.Fire(this);
            }
            
            _checkScoreForItem.Fire(this);
            _super.PlaySuperDestroySound();
            callback(this, true, 0);
        }

        /// <summary>
        /// Hits on neighboring cells leave the bomb as it is and report it as not finished.
        /// </summary>
        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0);
        }

        public void SetSuperId(SuperId superId, SuperIdChangingReason setReason)
        {
            SuperId = superId;
            // Only the simple state shows the plain icon; super states rely on the Super
            // component's visuals.
            _iconSprite.gameObject.SetActive(superId == SuperId.Simple);
            _super.SetSuperId(superId, setReason, Color);

            // Changing to any non-simple id for a reason other than Initialize fires the task
            // check at once, before the bomb is destroyed.
            if (setReason != SuperIdChangingReason.Initialize && SuperId != SuperId.Simple)
            {
                _checkTaskForItem.Fire(this);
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

        public override void MoveItemToCenterOfMatch(Coords targetCoords, TweenCallback callback)
        {
            base.MoveItemToCenterOfMatch(targetCoords, callback);
            // After the base move starts, the icon fades to transparent over 0.2 s following a 0.1
            // s delay, and when the fade ends its color is reset to opaque white.
            DOTween.ToAlpha(() => _iconSprite.color, x => _iconSprite.color = x, 0, 0.2f)
                .SetDelay(0.1f)
                .OnComplete(() => _iconSprite.color = new Color(1, 1, 1, 1));
        }

        public void PrepareToBeEaten()
        {
            // Moves the timer text from the depth of -100 that Setup gives it to -5.
            _timerText.transform.SetLocalZ(-5);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            
            // The color is set first because SetSuperId passes it to the super component, and the
            // sprite and material choices below read it.
            Color = _itemModel["ItemColor"].ToEnum<ItemColor>();
            SetSuperId(SuperId.Simple, SuperIdChangingReason.Initialize);
            // Replaces the color-named icon that the Color setter assigned with the Bomb-prefixed
            // sprite.
            _iconSprite.SetSprite($"Bomb{Color.FastToString()}");
            _sparkSprite.SetSprite($"Spark-{Color.FastToString()}-Spark_0");
            
            _timerText.transform.SetLocalZ(-100);
            _timerText.fontMaterial = GetMaterialForColor(Color);

            // Assigned through the property, so the text shows the model's starting value and the
            // tick animation plays.
            Timer = _itemModel["Timer"].ToInt();

            // Bombs created during play fade their icon in from transparent over 0.1 s.
            if (creatingMoment == CreatingMoment.Playing)
            {
                _iconSprite.color = new Color(1, 1, 1, 0);
                DOTween.ToAlpha(() => _iconSprite.color, x => _iconSprite.color = x, 1, 0.1f);
            }
        }

        /// <summary>
        /// Maps each of six colors to a font outline material loaded from Resources. Any other
        /// color throws, which stops Setup before the timer is assigned.
        /// </summary>
        private static Material GetMaterialForColor(ItemColor color)
        {
            string pathToMaterial;

            switch (color)
            {
                case ItemColor.Red:
                    pathToMaterial = "Fonts/MHXCCG0P/MHXCCG0P SDF_outline_red_0";
                    break;
                case ItemColor.Blue:
                    pathToMaterial = "Fonts/MHXCCG0P/MHXCCG0P SDF_outline_blue_0";
                    break;
                case ItemColor.Orange:
                    pathToMaterial = "Fonts/MHXCCG0P/MHXCCG0P SDF_outline_brown_1";
                    break;
                case ItemColor.Purple:
                    pathToMaterial = "Fonts/MHXCCG0P/MHXCCG0P SDF_outline_purple_1";
                    break;
                case ItemColor.Green:
                    pathToMaterial = "Fonts/MHXCCG0P/MHXCCG0P SDF_outline_green_0";
                    break;
                case ItemColor.White:
                    pathToMaterial = "Fonts/MHXCCG0P/MHXCCG0P SDF_outline_gray_1";
                    break;
                default:
                    throw new Exception($"cant find path to material for text mesh in bomb for {color}");
            }

            return Resources.Load<Material>(pathToMaterial);
        }
    }
}
