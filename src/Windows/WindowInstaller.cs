/*
 * Base installer for a window. It binds Window under this WindowId, resolved from a new
 * subcontainer on each request, where the window component comes from a prefab resource named
 * after the id. Subclasses supply the id and may add outer-container bindings in BindContainer.
 */
using Zenject;

namespace Windows
{
	public abstract class WindowInstaller<TInstaller> :
		Installer<TInstaller> where TInstaller : Installer<TInstaller>
	{
		protected abstract WindowId WindowId { get; }

		/// <summary>
		/// Sealed so every subclass keeps this binding, and extra bindings go in BindContainer.
		/// </summary>
		public sealed override void InstallBindings()
		{
			Container.Bind<Window>()
				.WithId(WindowId)
				.FromSubContainerResolve().ByMethod(BindSubContainer).AsTransient();
			
			BindContainer(Container);
		}

		protected virtual void BindSubContainer(DiContainer subContainer)
		{
			// For an id X the path is "Modules/Windows/Windows/X/XWindow".
			string prefabPath = "Modules/Windows/Windows/"
				+ WindowId + "/"
				+ WindowId + "Window";

			subContainer.Bind<Window>().ToSelf()
				.FromComponentInNewPrefabResource(prefabPath).AsSingle();
		}

		protected virtual void BindContainer(DiContainer container)
		{ }
	}
}
