/*
 * Colored field item that carries a move counter. Initialize takes the color and move counts from
 * SpiritData. Move(coords, callback) spends one move, tweens to the target cell, then refreshes
 * the sprite, counter and glow before calling back. Collect plays the color's death clip while
 * fading the sprite out; when the clip ends it restores the visuals, fires the task check,
 * publishes ReleaseItem and runs the stored callback. Color, combination and move behaviour are
 * delegated to components fetched in InitializeComponents, which also builds the property map.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.Field.Events;
using Game.Field.Helpers;
using Game.Moving;
using Sound;
using UnityEngine;

namespace Game
{
    public class Spirit : BaseItem, IColorable, IMixerable, IMovable, IItemProperty
    {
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
        /// Completion callback kept from Collect until the death clip ends; a second Collect before
        /// then replaces it.
        /// </summary>
        private System.Action _callback;

        public int CurrentMoves
        {
            get { return _data.CurrentMoves; }
        }

        public int OriginalMoves
        {
            get { return _data.OriginalMoves; }
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            // Precondition: data is a SpiritData. Otherwise _data is null, and RefreshGraphics,
            // reached through SetColor, cannot read CurrentMoves.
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
            _itemDamagedSignal.Fire(this, false);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false);
        }

        public override void Appear(float delay)
        {
            base.Appear(delay);
            // Takes the first graphics entry for the current color and shows its glow.
            var data = _graphicsData.FirstOrDefault(d => d.Color == Color);
            data.Glow.SetActive(true);
        }

        /// <summary>
        /// Unlike Appear, this does not call the base. It clears IsAppeared itself, waits 0.15 s
        /// plus delay, scales down to zero over 0.2 s, and only then turns off the color's glow.
        /// </summary>
        public override void Dissapear(float delay)
        {
            IsAppeared = false;
            System.Action hideGlow = () =>
            {
                var data = _graphicsData.FirstOrDefault(d => d.Color == Color);
                data.Glow.SetActive(false);
            };

            _transform.DOScale(0f, 0.2f).SetDelay(0.15f + delay).SetEase(Ease.OutSine).OnComplete(()=> hideGlow());
        }

        /// <summary>
        /// The move is spent before the tween, so the counter that RefreshGraphics shows after
        /// arrival already includes it; e.g. 3 moves become 2.
        /// </summary>
        public void Move(ItemCoords coords, System.Action<Spirit, ItemCoords> callback)
        {
            _data.CurrentMoves--;

            StartCoroutine(MoveCoroutine(coords, callback));
        }

        public void Collect(System.Action callback)
        {
            _callback = callback;

            // The completion hook is set before the clip plays, so OnDeathAnimationFinished runs
            // when this clip ends.
            _deathAnimator.AnimationCompleted = OnDeathAnimationFinished;
            _counter.gameObject.SetActive(false);
            _deathAnimator.gameObject.SetActive(true);

            var data = _graphicsData.FirstOrDefault(c => c.Color == _data.Color);
            _deathAnimator.Play(data.DeathAnimationName);

            // Fades the sprite alpha to 0 over 0.5 s while the death clip plays;
            // OnDeathAnimationFinished sets it back to 1.
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, 0.5f).SetEase(Ease.InOutCubic);
            SoundPlayer.Play(SoundType.GhostEvanesce);
        }

        /// <summary>
        /// Unlike Move(coords, callback), this passes the move straight to the move component and
        /// leaves the move counter unchanged.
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

        /// <summary>
        /// Puts the visuals back first (death animator off, counter on, sprite opaque), so the
        /// object looks normal by the time it is released. Then the task check, the ReleaseItem
        /// event and the Collect callback run in that order.
        /// </summary>
        private void OnDeathAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
            _counter.gameObject.SetActive(true);
            _sprite.color = new Color(1f, 1f, 1f, 1f);

            _checkTaskSignal.Fire(this);
            EventPublisher.Publish<ReleaseItem>(new ReleaseItem(this));
            _callback.Invoke();
        }

        /// <summary>
        /// Waits a fixed 0.27 s, matching the linear tween, rather than using the tween's
        /// completion. It then refreshes graphics so the new move count shows, and reports the
        /// spirit and its new coords.
        /// </summary>
        private IEnumerator MoveCoroutine(ItemCoords coords, System.Action<Spirit, ItemCoords> callback)
        {
            Vector3 targetPosition = _positionHelper.GetLocalPosition(coords, ItemType.Spirit);

            _transform.DOLocalMove(targetPosition, 0.27f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.27f);

            RefreshGraphics();
            callback.Invoke(this, coords);
        }

        /// <summary>
        /// Sets the color's sprite and the remaining move count. It turns on only the glow whose
        /// entry matches the current color and turns all the others off.
        /// </summary>
        private void RefreshGraphics()
        {
            _sprite.SetSprite(GetSpriteName(Color));
            _counter.SetText(_data.CurrentMoves.ToString());
            _graphicsData.ForEach(c=>c.Glow.SetActive(c.Color == Color));
        }

        /// <summary>
        /// The color and move components are fetched by concrete type from this GameObject; only
        /// the move component gets an Initialize call.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _colorComponent = GetComponent<DefaultColorComponent>();
            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();

            // Property map keyed by the enum's int value; Color, Mixer and Movable each resolve to
            // an interface on this GameObject.
            _properties = new Dictionary<ItemPropertyType, IItemProperty>()
            {
                { ItemPropertyType.Color, gameObject.GetInterface<IColorable>() },
                { ItemPropertyType.Mixer, gameObject.GetInterface<IMixerable>() },
                { ItemPropertyType.Movable, gameObject.GetInterface<IMovable>() }
            }.ToDictionary(pair => (int)pair.Key, pair => pair.Value);
        }

        private string GetSpriteName(ItemColor color)
        {
            return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
        }

        #region GraphicsData

        /// <summary>
        /// One inspector-set entry per color, holding the sprite, the glow object and the death
        /// clip name; each lookup takes the first entry whose Color matches.
        /// </summary>
        [System.Serializable]
        private class GraphicsData
        {
            public ItemColor Color;
            public string SpriteName;
            public GameObject Glow;
            public string DeathAnimationName;
        }

        #endregion
    }
}
