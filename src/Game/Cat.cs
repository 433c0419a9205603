/*
 * Cat is a board item that can jump to a new cell or out of a box, playing a Spine clip for its
 * type while its static sprite is hidden. Both jump coroutines bend a tween path through a point
 * above the start and end positions. After a fixed wait they restore the sprite and invoke the
 * stored callback. The cat type from CatData selects its sprite and animator through GraphicsData.
 * Damage fades the cat out and raises the damage and task signals.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sound;
using Spine.Unity;
using UnityEngine;

namespace Game
{
    public class Cat : BaseItem, ITargetable, IItemProperty
    {
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private GraphicsData _graphics;

        /// <summary>
        /// Assigned by the private Initialize. Its CatType picks the graphics used by both jumps.
        /// </summary>
        private CatData _catData;

        private ITargetComponent _targetComponent;

        /// <summary>
        /// Shared by Jump and JumpFromBox. A second call before the first coroutine ends replaces
        /// it, so both coroutines then invoke the newer callback.
        /// </summary>
        private System.Action _callback;

        public CatData CatData
        {
            get { return _catData; }
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            Initialize(data);
        }

        public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent,
            Vector3 position)
        {
            base.InitializeWithPosition(coords, data, parent, position);
            Initialize(data);
        }

        public override void Damage()
        {
            // Fades alpha to 0 over 0.4 s. The private Initialize sets alpha back to 1 when the
            // cat is set up again.
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, 0.4f).SetEase(Ease.InOutCubic);
            SoundPlayer.Play(SoundType.CatCollect);
            // Passes true with 0.5, in contrast to the near hit, which passes false with 0.
            _itemDamagedSignal.Fire(this, true, 0.5f);
            _checkTaskSignal.Fire(this, true);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0.0f);
        }

        public void Jump(ItemCoords coords, System.Action callback)
        {
            // Coords is updated before the coroutine starts, so JumpCoroutine computes its target
            // from the new cell.
            Coords = coords;
            _callback = callback;
            StartCoroutine(JumpCoroutine());
        }

        public void JumpFromBox(System.Action callback)
        {
            // No coords are passed here, so the target is the cell already in Coords.
            _callback = callback;
            StartCoroutine(JumpFromBoxCoroutine());
        }
        
        #region private methods

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new Dictionary<int, IItemProperty>
            {
                {(int) ItemPropertyType.Targetable, gameObject.GetInterface<ITargetable>()}
            };
        }

        private IEnumerator JumpCoroutine()
        {
            SoundPlayer.Play(SoundType.CatJump);
            // The static sprite is hidden while the Spine animator for this cat type plays the
            // jump.
            _sprite.gameObject.SetActive(false);

            var data = _graphics.GetData(_catData.CatType);
            data.Animator.gameObject.SetActive(true);
            // The Spine animation state is built the first time this cat jumps if it does not
            // exist yet.
            if (data.Animator.state == null)
            {
                data.Animator.Initialize(false);
            }

            data.Animator.state.SetAnimation(0, data.JumpAnimationName, false);

            var targetPosition = _positionHelper.GetLocalPosition(Coords, ItemType);
            // Worked example: from (0, 0) to (40, 10), the midpoint is x = 20 and y = max(0, 10) +
            // 23 = 33, so the cat arcs up 23 units above the higher end.
            var midPointX = (_transform.localPosition.x + targetPosition.x) / 2.0f;
            var midPointY = Mathf.Max(_transform.localPosition.y, targetPosition.y) + 23.0f;
            var midPoint = new Vector3(midPointX, midPointY, targetPosition.z);

            // The path starts after 0.35 s and takes 0.65 s, so it ends at 1.0 s. The 1.25 s wait
            // leaves 0.25 s before the sprite swaps back.
            _transform.DOLocalPath(new[] {midPoint, targetPosition}, 0.65f, PathType.CatmullRom, PathMode.TopDown2D, 10).SetDelay(0.35f);;
            yield return new WaitForSeconds(1.25f);

            data.Animator.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);

            _callback();
        }

        private IEnumerator JumpFromBoxCoroutine()
        {
            SoundPlayer.Play(SoundType.CatAppear);
            _sprite.gameObject.SetActive(false);

            var data = _graphics.GetData(_catData.CatType);
            data.Animator.gameObject.SetActive(true);
            // Unlike JumpCoroutine, this path uses the animation state as is, with no on-demand
            // Initialize.
            data.Animator.state.SetAnimation(0, data.JumpFromBoxAnimationName, false);

            var targetPosition = _positionHelper.GetLocalPosition(Coords, ItemType);
            var midPointX = (_transform.localPosition.x + targetPosition.x) / 2.0f;
            var midPointY = Mathf.Max(_transform.localPosition.y, targetPosition.y) + 23.0f;
            var midPoint = new Vector3(midPointX, midPointY, targetPosition.z);

            // The path starts after 0.05 s and takes 0.55 s, so it ends at 0.6 s, well inside the
            // 1.0 s wait below.
            _transform.DOLocalPath(new[] {midPoint, targetPosition}, 0.55f, PathType.CatmullRom, PathMode.TopDown2D, 10).SetDelay(0.05f);;
            yield return new WaitForSeconds(1.0f);

            data.Animator.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);

            _callback();
        }

        private void Initialize(BaseItemData data)
        {
            _catData = data as CatData;
            var graphicsData = _graphics.GetData(_catData.CatType);
            _sprite.SetSprite(graphicsData.SpriteName);
            // Full alpha is restored here because Damage fades the sprite to 0.
            _sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        #endregion

        [System.Serializable]
        private class GraphicsData
        {
            public string DestroyAnimationName;
            public List<GraphicsDataForType> GraphicsForTypes = new List<GraphicsDataForType>();

            /// <summary>
            /// Returns the first entry with a matching type, or null when no entry matches.
            /// </summary>
            public GraphicsDataForType GetData(CatType snakeType)
            {
                return GraphicsForTypes.FirstOrDefault(c => c.SnakeType == snakeType);
            }

            [System.Serializable]
            public class GraphicsDataForType
            {
                public CatType SnakeType;
                public string SpriteName;

                public SkeletonAnimation Animator;
                public string JumpAnimationName;
                public string JumpFromBoxAnimationName;
            }
        }
    }
}
