/*
 * Binds the offers controller once behind all its interfaces, plus the prefs holder and level
 * events, and loads the database resource only for that controller.
 */
using TemporalOffers.Prefs;
using UnityEngine;
using Zenject;

namespace TemporalOffers {
	public class TemporalOffersInstaller : MonoInstaller {
		public override void InstallBindings() {
			Container.BindAllInterfacesToSingle<TemporalOffersController>();
			Container.Bind<PlayerPrefsDataHolder<Prefs.TemporalOffersData>>().ToSingle();
			Container.Bind<TemporalOffersDatabase>().ToResource("TemporalOffersDatabase").WhenInjectedInto<TemporalOffersController>();
			Container.Bind<LevelEvents>().ToSingle();
		}
	}
}
