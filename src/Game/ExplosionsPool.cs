/*
 * Pools explosion effects for destroyed items. Initialize builds 27 hidden explosions up front.
 * CreateExplosion(BaseItem) takes one from the pool, or makes a new one when it is empty, places
 * it at the item shifted by -10 on Z and plays the animation the view names for the item's type
 * and colour. When the animation ends, ItemExplosion hands itself back through ReleaseExplosion,
 * which hides it and returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Game
{
    public class ExplosionsPool : IExplosionsPool, IInitializable
    {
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
            // Items without the colourable property get no explosion.
            if (colorable == null)
            {
                return;
            }
            
            var animName = _view.GetAnimationName(item.ItemType, colorable.Color);
            var explosion = GetExplosion();
            explosion.transform.position = item.transform.position.AddZ(-10);
            explosion.gameObject.SetActive(true);
            explosion.Animate(animName);
        }

        public void ReleaseExplosion(ItemExplosion explosion)
        {
            explosion.gameObject.SetActive(false);
            // The pool has no upper limit, so explosions made on demand stay in it after release.
            _pool.Add(explosion);
        }

        public void Initialize()
        {
            for (int i = 0; i < 27; ++i)
            {
                var explosion = CreateExplosion();
                _pool.Add(explosion);
                explosion.gameObject.SetActive(false);
            }
        }

        private ItemExplosion GetExplosion()
        {
            if (_pool.Count > 0)
            {
                // Takes from the end, so the most recently released explosion is reused first.
                var explosion = _pool[_pool.Count - 1];
                _pool.RemoveAt(_pool.Count - 1);
                return explosion;
            }

            return CreateExplosion();
        }

        /// <summary>
        /// InstantiatePrefab goes through Zenject, which fills the explosion's injected pool field;
        /// Initialize then hooks its animation-complete callback.
        /// </summary>
        private ItemExplosion CreateExplosion()
        {
            var obj = _instantiator.InstantiatePrefab(_view.ExplosionPrefab);
            obj.transform.parent = _view.transform;
            var explosion = obj.GetComponent<ItemExplosion>();
            explosion.Initialize();
            return explosion;
        }
    }
}
