/*
 * Registers one shared prefs data holder for the test root data.
 */
using Zenject;

public class TestInstaller : MonoInstaller {
	public override void InstallBindings() {
		Container.Bind<PlayerPrefsDataHolder<TestRootData>>().ToSingle();
	}
}
