/*
 * Pool of explosion effects. Initialize pre-creates inactive instances under the view's transform.
 * CreateExplosion(BaseItem) takes one, places it at the item with Z lowered by 10, activates it
 * and plays the animation chosen by item type and colour. Each ItemExplosion hands itself back
 * through ReleaseExplosion when its animation completes, which deactivates it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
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
			var colorableItem = item.GetColorableProperty();
			// Items without a colour property get no explosion at all.
			if (colorableItem == null)
			{
				return;
			}
			
			var animationName = _view.GetAnimationName(item.ItemType, colorableItem.Color);
			var explosion = GetExplosion();
			
			explosion.transform.position = item.transform.position.AddZ(-10);
			explosion.gameObject.SetActive(true);
			explosion.Animate(animationName);
		}

		public void ReleaseExplosion(ItemExplosion explosion)
		{
			explosion.gameObject.SetActive(false);
			_pool.Add(explosion);
		}

		public void Initialize()
		{
			// Fills the pool with 27 inactive instances up front.
			for (int i = 0; i < 27; i++)
			{
				var go = CreateExplosion();
				_pool.Add(go);
				go.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Takes from the end of the list, so the last released instance is reused first. When the
		/// list is empty a new instance is created, so the pool grows instead of running out.
		/// </summary>
		private ItemExplosion GetExplosion()
		{
			if (_pool.Count > 0)
			{
				var item = _pool[_pool.Count - 1];
				_pool.RemoveAt(_pool.Count - 1);
				
				return item;
			}

			return CreateExplosion();
		}
		
		private ItemExplosion CreateExplosion()
		{
			var explosionInstance = _instantiator.InstantiatePrefab(_view.ExplosionPrefab);
			explosionInstance.transform.parent = _view.transform;
			var explosion = explosionInstance.GetComponent<ItemExplosion>();
			explosion.Initialize();
			
			return explosion;
		}
	}
}
