using Scenes.Match3.Fields;
using Zenject;

namespace Game_Legacy.GameField
{
	public class FieldInstaller : Installer<FieldInstaller>
	{
		/// <summary>
		/// Negative order makes Field initialize before default-order bindings that rely on it.
		/// </summary>
		private const int FIELD_BIND_ORDER = -100;

		public override void InstallBindings()
		{
			// Bound to its interfaces and to itself so FieldController can be injected by class as the same single
			// instance.
			Container.BindInterfacesAndSelfTo<FieldController>().AsSingle();
			Container.Bind<FieldView>().ToSelf().FromInstance(Finder.Find<FieldView>()).AsSingle();

			Container.BindExecutionOrder<Field>(FIELD_BIND_ORDER);
			Container.BindInterfacesTo<Field>().AsSingle();
		}
	}
}
