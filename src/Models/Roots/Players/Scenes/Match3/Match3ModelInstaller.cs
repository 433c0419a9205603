/*
 * Registers the Match3 model and each of its sub-models with Zenject, each resolved through a
 * lambda that reads the loaded player root, and declares the remaining-moves signal.
 * BindInterfacesAndSelfTo also binds each type's interfaces, so MovesModel, ScoreModel and
 * FreeMovesModel are reachable as IInjectable too.
 */
namespace Models.Roots.Players.Scenes.Match3
{
    using Models.Roots.Players.Scenes.Match3.Moves;
    using Models.Roots.Players.Scenes.Match3.Moves.FreeMoves;
    using Models.Roots.Players.Scenes.Match3.Moves.Signals;
    using Zenject;

    public class Match3ModelInstaller : Installer<Match3ModelInstaller>
    {
        #region Mixins

        public override void InstallBindings()
        {
            // AsSingle caches the first result, so later reassignment of
            // Model.Root.Player.Scenes.Match3 is not seen through this binding.
            Container.BindInterfacesAndSelfTo<Match3Model>()
                .FromMethod(context => Model.Root.Player.Scenes.Match3)
                .AsSingle();

            Container.BindInterfacesAndSelfTo<TasksModel>()
                .FromMethod(context => Model.Root.Player.Scenes.Match3.Tasks)
                .AsSingle();

            Container.BindInterfacesAndSelfTo<ScoreModel>()
                .FromMethod(context => Model.Root.Player.Scenes.Match3.Score)
                .AsSingle();

            Container.BindInterfacesAndSelfTo<MovesModel>()
                .FromMethod(context => Model.Root.Player.Scenes.Match3.Moves)
                .AsSingle();

            // Reached through Moves. If Moves is replaced after this resolves, the cached
            // singleton still points at the old FreeMoves object.
            Container.BindInterfacesAndSelfTo<FreeMovesModel>()
                .FromMethod(context => Model.Root.Player.Scenes.Match3.Moves.FreeMoves)
                .AsSingle();

            Container.BindInterfacesAndSelfTo<TutorialsModel>()
                .FromMethod(context => Model.Root.Player.Scenes.Match3.Tutorials)
                .AsSingle();

            Container.BindInterfacesAndSelfTo<FieldModel>()
                .FromMethod(context => Model.Root.Player.Scenes.Match3.Field)
                .AsSingle();

            // MovesModel takes this signal in Construct and fires it from RemainingMoves, so it
            // must be declared for that injection to succeed.
            Container.DeclareSignal<MovesRemainingCountHasBeenChanged>();
        }

        #endregion
    }
}
