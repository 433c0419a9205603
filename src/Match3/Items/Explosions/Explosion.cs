using System;
using Scenes.Match3.Items;
using UnityEngine;
using Utils;

namespace Match3.Items.Explosions
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// The burst a destroyed item leaves: it plays the clip of the item's kind and colour over the
    /// item's place and hands itself back when the clip ends.
    /// </summary>
    public class Explosion : MonoBeh
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        private Action<Explosion> _onFinished;

        /// <summary>
        /// The clip is named by the item and its colour, e.g. "TileRed"; the burst is drawn 10
        /// units in front of the item.
        /// </summary>
        public void Animate(Vector3 position, ItemId itemId, ItemColor color, Action<Explosion> onFinished)
        {
            _onFinished = onFinished;
            transform.position = new Vector3(position.x, position.y, position.z - 10f);
            _animator.Play(itemId.ToString() + color);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _animator.AnimationCompleted += OnAnimationCompleted;
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            if (_onFinished != null)
                _onFinished(this);
        }
    }
}
