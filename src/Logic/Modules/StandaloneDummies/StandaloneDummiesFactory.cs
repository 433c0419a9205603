/*
 * Makes standalone dummy objects by instantiating one prefab from Resources. The prefab is loaded
 * on the first Create and then reused, and factoryParams is ignored.
 */
using Utils.Factories;
using UnityEngine;
using Zenject;

// ReSharper disable once CheckNamespace
namespace Logic.Modules.StandaloneDummies
{
	public class StandaloneDummiesFactory : Factory<GameObject, IFactoryParams>
	{
		private GameObject _prefab;
		
		public StandaloneDummiesFactory(DiContainer container) : base(container)
		{

		}

		public override GameObject Create(IFactoryParams factoryParams = null)
		{
			// The cached reference means Resources.Load runs only until one load returns a prefab.
			if (_prefab == null)
			{
				_prefab = Resources.Load<GameObject>("Modules/StandaloneDummies/StandaloneDummy");
			}

			return Object.Instantiate(_prefab);
		}
	}
}
