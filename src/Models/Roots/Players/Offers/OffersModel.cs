/*
 * Groups the classic and unusual offer models under the player's offers node and registers them
 * with the container.
 */
using Models.Roots.Players.Offers.Classic;
using Models.Roots.Players.Offers.Unusual;
using Newtonsoft.Json;
using Zenject;

namespace Models.Roots.Players.Offers
{
    public class OffersModel : ModelNode
    {
        [JsonProperty("regular_offers")]
        public ClassicOffersModel ClassicOffers = new ClassicOffersModel();

        [JsonProperty("unusual_offers")]
        public UnusualOffersModel UnusualOffers = new UnusualOffersModel();
    }


    public class OffersModelInstaller : Installer<OffersModelInstaller>
    {
        public override void InstallBindings()
        {
            // Returns the instance already held in Model.Root.Player.Offers rather than creating
            // one, so injected code and the saved tree share one object; the nested installers
            // then bind the two child models.
            this.Container.
                Bind<OffersModel>().
                ToSelf().
                FromMethod(context => Model.Root.Player.Offers).
                AsSingle();

            Installer<ClassicOffersModelInstaller>.Install(this.Container);
            Installer<UnusualOffersModelInstaller>.Install(this.Container);
        }
    }
}
