using Scenes.Modules.TopPanels.LivesPanels.Sections.Factory;
using Zenject;

// Binds the lives panel's section factory (no file of the project held it; LivesPanelInstaller installs it), as the
// windows' SectionsInstallers do.
namespace Scenes.Modules.TopPanels.LivesPanels.Sections
{
	public class SectionsInstaller : Installer<SectionsInstaller>
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
		}
	}
}
