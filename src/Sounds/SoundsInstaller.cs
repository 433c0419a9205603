/*
 * Binds the sounds config asset and a SoundsPlayer built from a prefab, and declares the
 * sound-switched signal.
 */
using Sounds.Signals;
using Utils;
using Zenject;

namespace Sounds
{
	public class SoundsInstaller : Installer<SoundsInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<SoundsConfig>().ToSelf().FromScriptableObjectResource("Modules/Sounds/Configs/SoundsConfig").AsSingle();
			// The player is instantiated from a Resources prefab under the object tagged
			// SoundsPlayerParent. NonLazy creates it at startup, so the static Play and
			// SwitchSound calls find an instance.
			Container.Bind<SoundsPlayer>().ToSelf().FromComponentInNewPrefabResource("Modules/Sounds/SoundsPlayer")
				.UnderTransform(TaggedObjects.GetObjectWithId("SoundsPlayerParent").transform, true)
				.AsSingle().NonLazy();
			
			Container.DeclareSignal<SoundHasBeenSwitched>();
		}
	}
}
