/*
 * Handles a coloured spirit piece that moves a limited number of times and shows its remaining
 * moves on a text counter. The SpiritData passed in holds both the colour and the move counts.
 * RefreshGraphics rebuilds the sprite, the counter and the glow for the current colour after each
 * colour change or step. Collect plays a colour-specific death clip and fades the sprite out. When
 * the clip ends, OnDeathAnimationFinished restores the visuals, publishes task and release events,
 * and runs the caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Moving;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Spirit :
        BaseItem, IColorable, IMixerable, IMovable
    {
        /// <summary>
        /// One entry per colour: it holds the sprite name, the glow object and the death clip, each
        /// found by matching Color.
        /// </summary>
        [Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
            public GameObject Glow;
            public string DeathAnimationName;
        }

        [SerializeField]
        private tk2dSprite _sprite;
        [SerializeField]
        private TextMeshController _counter;
        [SerializeField]
        private tk2dSpriteAnimator _deathAnimator;
        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();
        
        private IColorComponent _colorComponent;
        private IMoveComponent _moveComponent;

        private SpiritData _data;

        /// <summary>
        /// Stored by Collect and invoked when the death animation completes, since the completion
        /// arrives later through an animator event.
        /// </summary>
        private Action _callback;

        public int CurrentMoves
        {
            get { return _data.CurrentMoves; }
        }

        public int OriginalMoves
        {
            get { return _data.OriginalMoves; }
        }
        
        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
        ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            _data = data as SpiritData;
            SetColor(_data.Color);
        }

        public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
        {
            base.InitializeWithPosition(coords, data, parent, position);

            _data = data as SpiritData;
            SetColor(_data.Color);
        }

        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public override void Appear(float delay)
        {
            base.Appear(delay);
            // Only the glow matching the current colour is turned on.
            _graphicsData.FirstOrDefault(d => d.Color == Color).Glow.SetActive(true);
        }

        public override void Dissapear(float delay)
        {
            // Does not run the base disappearance; it scales to zero after a 0.15 s offset plus
            // delay, and hides the glow once the scale tween completes.
            IsAppeared = false;

            Action hideGlow = () => _graphicsData.FirstOrDefault(d => d.Color == Color).Glow.SetActive(false);
            _transform.DOScale(0, 0.2f).SetDelay(0.15f + delay).SetEase(Ease.OutSine).OnComplete(() => hideGlow());
        }

        public void Move(ItemCoords coords, Action<Spirit, ItemCoords> callback)
        {
            // The count drops before the move starts, so a spirit at 3 moves shows "2" once the
            // step ends and RefreshGraphics runs.
            _data.CurrentMoves--;
            StartCoroutine(MoveCoroutine(coords, callback));
        }

        public void Collect(Action callback)
        {
            _callback = callback;
            // Assigning, rather than adding, replaces any earlier completion handler on this
            // animator.
            _deathAnimator.AnimationCompleted = OnDeathAnimationFinished;
            _counter.gameObject.SetActive(false);
            _deathAnimator.gameObject.SetActive(true);
            // Picks the death clip by the colour stored in the data, while the rest of the class
            // uses the colour component's value.
            _deathAnimator.Play(_graphicsData.FirstOrDefault(c => c.Color == _data.Color).DeathAnimationName);
            // The 0.5 s fade runs alongside the death clip; OnDeathAnimationFinished later sets
            // alpha back to 1.
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.5f).SetEase(Ease.InOutCubic);
            SoundController.Play(SoundType.GhostEvanesce);
        }

        /// <summary>
        /// The public Move(MoveInfo) and the explicit IMovable.Move below both forward to the move
        /// component; the coordinate overload is a separate tween.
        /// </summary>
        public void Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        public bool CanMakeCombination
        {
            get { return _colorComponent.CanMakeCombination; }
        }

        public bool CanBeDestroyedInCombination
        {
            get { return _colorComponent.CanBeDestroyedInCombination; }
        }

        public ItemColor Color
        {
            get { return _colorComponent.Color; }
        }

        public void SetColor(ItemColor color)
        {
            _colorComponent.SetColor(color);
            RefreshGraphics();
        }

        void IMovable.Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        private void OnDeathAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
            _counter.gameObject.SetActive(true);
            // Restores full opacity and the counter, so the piece looks normal again after the
            // release event.
            _sprite.color = new Color(1, 1, 1, 1);

            EventPublisher.Publish(new CheckTaskEvent(this, true));
            EventPublisher.Publish(new ReleaseItem(this, 0f));

            _callback();
        }

        private IEnumerator MoveCoroutine(ItemCoords coords, Action<Spirit, ItemCoords> callback)
        {
            const float MoveDuration = 0.27f;

            var targetPosition = _positionHelper.GetLocalPosition(coords, ItemType.Spirit);
            // The wait below matches the tween length, so graphics refresh and the callback fire
            // when the spirit reaches the target.
            _transform.DOLocalMove(targetPosition, MoveDuration).SetEase(Ease.Linear);

            yield return new WaitForSeconds(MoveDuration);

            RefreshGraphics();

            callback(this, coords);
        }

        private void RefreshGraphics()
        {
            _sprite.SetSprite(GetSpriteName(Color));
            _counter.SetText(_data.CurrentMoves.ToString());
            // Turns on the glow whose Color matches and turns off all the others.
            _graphicsData.ForEach(c => c.Glow.SetActive(c.Color == Color));
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _colorComponent = GetComponent<DefaultColorComponent>();

            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();

            // Maps integer keys to this object's interfaces: key 1 to IColorable, 9 to IMixerable
            // and 0 to IMovable.
            _properties = new Dictionary<int, IItemProperty>()
            {
                { 1, gameObject.GetInterface<IColorable>() },
                { 9, gameObject.GetInterface<IMixerable>() },
                { 0, gameObject.GetInterface<IMovable>() },
            };
        }

        private string GetSpriteName(ItemColor color)
        {
            return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
        }
    }
}
