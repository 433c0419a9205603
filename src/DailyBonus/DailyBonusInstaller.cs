/*
 * Binds one shared DailyBonusController to every interface it implements.
 */
using Zenject;

namespace DailyBonus
{
	public class DailyBonusInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<DailyBonusController>();
		}
	}
}
