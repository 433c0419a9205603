using Zenject;

namespace Models.Roots.Players.Resources.AceInTheHoleMaps
{
    public class AceInTheHoleMapsInstaller : Installer<AceInTheHoleMapsInstaller>
    {
        public override void InstallBindings()
        {
            // Bound to the object in the player model tree, read on first resolve and shared by
            // every user.
            Container.Bind<AceInTheHoleMapsModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Resources.AceInTheHoleMaps)
                .AsSingle();
        }
    }
}
