/*
 * Pools explosion effect objects so that destroyed items can show a colored burst without creating
 * a new object each time. Initialize fills the pool with 27 inactive instances parented under the
 * view. CreateExplosion(item) looks up an animation name from the item's id and color, takes an
 * instance from the pool (or creates one when the pool is empty), places it at the item, activates
 * it and plays the animation. Each ItemExplosion calls ReleaseExplosion when its animation
 * completes, which deactivates it and puts it back in the list. Items without a colorable property
 * get no explosion.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;
using DrareRen.Factory;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Game_Legacy
{
    public interface IExplosionsPool
    {
        void CreateExplosion(BaseItem item);
        void ReleaseExplosion(ItemExplosion explosion);
    }

    public class ExplosionsPool : IExplosionsPool, IInitializable
    {
        /// <summary>
        /// Number of instances created up front; the pool can grow past this, because GetExplosion
        /// creates new instances when the list is empty and ReleaseExplosion never caps the list.
        /// </summary>
        private const int InitialPoolSize = 27;

        private readonly ExplosionsPoolView _view;
        private readonly IInstantiator _instantiator;
        private List<ItemExplosion> _pool = new List<ItemExplosion>();

        public ExplosionsPool(ExplosionsPoolView view, IInstantiator instantiator)
        {
            _view = view;
            _instantiator = instantiator;
        }

        public void CreateExplosion(BaseItem item)
        {
            var colorable = item.GetColorableProperty();

            if (colorable == null)
                return;

            // When the view has no matching entry this is an empty string, and it is passed on to
            // Animate unchanged.
            string animation = _view.GetAnimationName(item.ItemId, colorable.Color);
            var explosion = GetExplosion();
            explosion.transform.position = item.transform.position.AddZ(-10);
            explosion.gameObject.SetActive(true);
            explosion.Animate(animation);
        }

        public void ReleaseExplosion(ItemExplosion explosion)
        {
            explosion.gameObject.SetActive(false);
            _pool.Add(explosion);
        }

        public void Initialize()
        {
            for (int i = 0; i < InitialPoolSize; i++)
            {
                var explosion = CreateExplosion();
                _pool.Add(explosion);
                explosion.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Takes the last element so that removal needs no shifting of the list, and falls back to
        /// a new instance when the pool is empty.
        /// </summary>
        private ItemExplosion GetExplosion()
        {
            if (_pool.Count > 0)
            {
                var explosion = _pool[_pool.Count - 1];
                _pool.RemoveAt(_pool.Count - 1);
                return explosion;
            }
            return CreateExplosion();
        }

        /// <summary>
        /// Parameterless overload used only for filling and growing the pool. It parents the
        /// instance under the view and wires its completion callback through Initialize, so that
        /// the instance can return itself to the pool later.
        /// </summary>
        private ItemExplosion CreateExplosion()
        {
            var explosion = _instantiator.InstantiatePrefab(_view.ExplosionPrefab);
            explosion.transform.parent = _view.transform;
            var itemExplosion = explosion.GetComponent<ItemExplosion>();
            itemExplosion.Initialize();

            return itemExplosion;
        }
    }
}
