/*
 * Builds the dependency-injection view of the persisted player model. `Model` is bound first with
 * the lowest possible execution order, and it and `ModelSaver` are non-lazy, so both exist as soon
 * as the container starts. `RootInstaller` is then installed, and each later binding exposes one
 * node of the `Model.Root.Player` tree. Every `FromMethod` lambda reads the static `Model.Root`
 * only when the type is first resolved, so the tree must be loaded by then. `AsSingle` then keeps
 * returning that same object.
 */
using System;
using Modules.ApplicationPauses.Signals;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Models 
{
    public class ModelInstaller : Installer<ModelInstaller>
    {
        public override void InstallBindings()
        {
            // One shared `ModelInjector` for every consumer.
            Container
                .Bind<ModelInjector>()
                .ToSelf()
                .AsSingle();

            // `Int32.MinValue` sorts `Model` ahead of every other initializable, tickable or
            // disposable that has a higher or default order.
            Container.BindExecutionOrder<Model>(Int32.MinValue);
            // `NonLazy` creates `Model` at container start even if nothing asks for it.
            Container.BindInterfacesAndSelfTo<Model>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ModelSaver>().AsSingle().NonLazy();
            
            // Sub-installers add their own node bindings and signals on top of the ones here.
            Container.Install<Roots.RootInstaller>();
            
            // The node is read from the live tree, not constructed, so resolving it returns the
            // same object that gets saved.
            Container
                .Bind<Roots.Players.Payments.PaymentsModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Payments)
                .AsSingle();
            
            Container
                .Bind<Roots.Players.Social.SocialModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Social)
                .AsSingle();
            
            // Every link in this path must be non-null at first resolve, or the lambda throws.
            Container
                .Bind<Roots.Players.Social.GpgAchievementsModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Social.GooglePlayGames.GpgAchievements)
                .AsSingle();
            
            // `BindInterfacesAndSelfTo` also maps every interface `OtherModel` implements to this
            // same node.
            Container
                .BindInterfacesAndSelfTo<Roots.Players.Other.OtherModel>()
                .FromMethod(context => Model.Root.Player.Other)
                .AsSingle();
            
            Container
                .Bind<Roots.Players.Other.DailyRewardsModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Other.DailyRewards)
                .AsSingle();
            
            Container
                .Bind<Roots.Players.Other.Rewards>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Other.Rewards)
                .AsSingle();
            
            Container
                .Bind<Roots.Players.Other.ScratchLotteryModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Other.ScratchLottery)
                .AsSingle();
            
            Container
                .Bind<Roots.Players.Other.VersionCheckingModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Other.VersionChecking)
                .AsSingle();

            Container
                .Bind<Roots.Players.Other.ComixModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Other.Comix)
                .AsSingle();
            
            Container
                .Bind<Roots.Players.Options.OptionsModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Options)
                .AsSingle();
            
            Container
                .Bind<Roots.Players.SoftPurchases.SoftPurchases>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.SoftPurchases)
                .AsSingle();
        }
    }
}
