/*
 * Sets up the AppMetrica view at startup and registers the related services with the container.
 * Initialize keeps the view alive across scene loads and instantiates its Android prefab. The
 * installer binds the view from its prefab and binds the controller and AppmetricaLogsManager as
 * singletons.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Appmetrica
{
	public class AppmetricaController : IInitializable
	{
		private readonly AppmetricaView _view;
		
		public AppmetricaController(AppmetricaView view)
		{
			_view = view;
		}
		
		public void Initialize()
		{
			UnityEngine.Object.DontDestroyOnLoad(_view);
			UnityEngine.Object.Instantiate(_view.AppmetricaAndroidPrefab);
		}
	}
	
	public class AppmetricaInstaller : MonoInstaller
    {
        [UnityEngine.SerializeField]
        private AppmetricaView _view;
        
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<AppmetricaController>();
            Container.Bind<AppmetricaView>().ToSinglePrefab(_view.gameObject);

            Container.BindAllInterfacesToSingle<AppmetricaLogsManager>();
        }
    }
}
