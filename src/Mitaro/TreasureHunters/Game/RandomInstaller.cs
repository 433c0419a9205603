/*
 * Binds GameRandom as one Zenject singleton, under all its interfaces and under its own type, with
 * execution priority -999.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Game {
    public class RandomInstaller : MonoInstaller {
		public override void InstallBindings()
		{
            Container.BindPriority<GameRandom>(-999);
            Container.BindAllInterfacesToSingle<GameRandom>();
            Container.Bind<GameRandom>().ToSingle();
		}
	}
}
