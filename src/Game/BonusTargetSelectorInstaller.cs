/*
 * Binds the scene's BacklightPool and a single shared BonusTargetSelector under all its
 * interfaces, so injected selectors share state.
 */
using Zenject;
using UnityEngine;

namespace Game
{
	public class BonusTargetSelectorInstaller : MonoInstaller
	{
		#region [INSPECTOR]
		[SerializeField]
		private BacklightPool _pool;
		#endregion

		public override void InstallBindings()
		{
			Container.Bind<BacklightPool>().ToSingleInstance<BacklightPool>(_pool);
			Container.BindAllInterfacesToSingle<BonusTargetSelector>();
		}
	}
}
