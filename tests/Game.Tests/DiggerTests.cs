/*
 * Covers the Digger mini-game at two levels. Most tests start the host on fresh data, set the
 * developer-mode flag, go through the Menu into Digger, then touch ground cells and run frames
 * before asserting on models from the scene container. The rule tests build a blocked GroundModel
 * by hand for path finding, or a sub-container with its own ground and fall controller, so the
 * generated field does not interfere. Developer panels in the Menu, Digger and Game scenes are
 * driven by typing into their InputFields and clicking their handler-named buttons.
 */
using System;
using System.Linq;
using System.Reflection;
using DevTools.Digger;
using Digger;
using Digger.Moves;
using Digger.Score;
using Digger.Tutorials;
using Host;
using Scenes;
using UnityEngine;
using Windows;
using Xunit;

namespace Game.Tests
{
    // The Digger scene from the start: the game starts on fresh saved data, reaches the Menu, and loads the Digger scene
    // the way the Independence Day offer windows do (ScenesController.LoadScene(SceneId.Digger), no scene params). The
    // player digs by touching the field's cells. A first game has the tutorial: three X1 blocks under the digger at
    // (3,1), (3,2), (3,3), the middle one over an X1 treasure.
    [Collection("Engine")]
    public class DiggerTests
    {
        /// <summary>
        /// Set by StartMenu. Get, Ground and Touch all read it, so each test starts the host first.
        /// </summary>
        private GameHost _host;

        private T Get<T>()
        {
            return _host.Scene.Container.Resolve<T>();
        }

        private GroundModel Ground
        {
            // Resolved on every read, so it always gives the current scene's GroundModel.
            get { return Get<GroundModel>(); }
        }

        // Starts the game on fresh saved data and waits for the Menu; developerMode is the build's AppConfig setting.
        private void StartMenu(bool developerMode)
        {
            _host = HostFixture.Start();
            // Writes the private flag on the AppConfig loaded from Resources, before the run loop
            // reaches the Menu.
            typeof(App.AppConfig).GetField("_isDeveloperMode", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(Resources.Load<App.AppConfig>("AppConfig"), developerMode);
            RunUntil(() => _host.SceneName == "Menu", 600);
        }

        private void StartDigger(bool developerMode = false)
        {
            StartMenu(developerMode);
            Get<IScenesController>().LoadScene(SceneId.Digger);
            // Waits up to 60 frames for the Digger scene.
            RunUntil(() => _host.SceneName == "Digger", 60);
            // Then 90 more frames run before any test looks at the field or the tutorial.
            _host.Run(90);
        }

        private void RunUntil(Func<bool> done, int frames)
        {
            HostFixture.RunUntil(_host, done, frames);
        }

        // The player touches the cell; the interaction (walk, bite, fall) plays out.
        private void Touch(int column, int row)
        {
            // GroundView.GetCell gives null for rows that have no view yet, as the field test
            // asserts at (0, 25), so only cells in rows near the digger can be touched.
            PlayerInput.Click(Get<GroundView>().GetCell(column, row).gameObject);
            // 120 frames give the walk, bite and fall time to finish before the asserts.
            _host.Run(120);
        }

        // The developer types a value into a panel's field and presses the panel's button.
        private void EnterAndPress(MonoBehaviour panel, string value, string button)
        {
            // GetComponentInChildren takes the first InputField under the panel, so this helper
            // fits panels with a single field.
            panel.GetComponentInChildren<UnityEngine.UI.InputField>().text = value;
            PlayerInput.Click(HostFixture.Button(panel, button));
            _host.Run(2);
        }

        private bool Holds(int column, int row, ObjectType type)
        {
            // Checks the model cell, not its view.
            return Ground.GetCell(column, row).ContainsObject(type);
        }

        [Fact]
        public void FieldIsGeneratedWhenTheSceneLoads()
        {
            StartDigger();

            // The generated field has the digger at (3,0), blocks across all 7 columns of row 1, a
            // treasure at (3,2) and three treasures in row 100.
            Assert.Equal(new CellCoords(3, 0), Ground.StoneEater.Coords);
            Assert.All(Enumerable.Range(0, 7), c => Assert.True(Holds(c, 1, ObjectType.Block)));
            Assert.True(Holds(3, 2, ObjectType.Treasure));
            Assert.Equal(3, Enumerable.Range(0, 7).Count(c => Holds(c, 100, ObjectType.Treasure)));
            // Views exist for the rows near the digger only, and the fog is lifted around it.
            Assert.NotNull(Get<GroundView>().GetCell(6, 24));
            Assert.Null(Get<GroundView>().GetCell(0, 25));
            Assert.True(Ground.GetCell(0, 0).IsVisible);
            Assert.False(Ground.GetCell(3, 2).IsVisible);
            // A game starts with 40 moves. Without developer mode there is no MovesSetter panel.
            Assert.Equal(40, Get<MovesController>().Moves);
            Assert.Null(UnityEngine.Object.FindObjectOfType<MovesSetter>());
        }

        [Fact]
        public void TouchingTheBlockBelowBitesItAndTheDiggerFallsIntoTheHoleForOneMove()
        {
            StartDigger();

            Touch(3, 1);

            Assert.False(Holds(3, 1, ObjectType.Block));
            Assert.Equal(new CellCoords(3, 1), Ground.StoneEater.Coords);
            // One bite costs one move: 40 goes to 39 and UsedMoves to 1. The cell under the new
            // hole becomes visible.
            Assert.Equal(39, Get<MovesController>().Moves);
            Assert.Equal(1, Get<MovesController>().UsedMoves);
            Assert.True(Ground.GetCell(3, 2).IsVisible);
        }

        [Fact]
        public void TutorialLeadsFromTheBlockToTheTreasureWhoseScoreIsAddedAndIsSavedAsDone()
        {
            StartDigger();
            // Gives the StepNumber of the one active TutorialStep, or -1 when none is shown.
            // Single throws if two are active, so each call also checks that at most one step is
            // shown.
            Func<int> shownStep = () => UnityEngine.Object.FindObjectsOfType<TutorialStep>().Where(s => s.gameObject.activeInHierarchy)
                .Select(s => s.StepNumber).DefaultIfEmpty(-1).Single();
            Assert.Equal(0, shownStep());

            Touch(3, 1);
            Assert.Equal(1, shownStep());
            // The first touch on (3,2) bites the block over the treasure and the second collects
            // the treasure. Step 1 stays shown until the collection.
            Touch(3, 2);
            Assert.Equal(1, shownStep());
            Touch(3, 2);

            Assert.Equal(-1, shownStep());
            Assert.Equal(10, Get<ScoreController>().Score);
            // Two bites bring 40 down to 38. Collecting the X1 treasure adds 10 to the score and
            // spends no move.
            Assert.Equal(38, Get<MovesController>().Moves);
            Assert.True(Get<DiggerProgressController>().IsTutorialCompleted);
            // Completion is kept both in the progress controller and under the
            // DiggerTutorialCompleted PlayerPrefs key.
            Assert.Equal(1, PlayerPrefs.GetInt("DiggerTutorialCompleted"));
        }

        [Fact]
        public void TouchingAnEmptyCellWalksTheDiggerThereAlongTheFoundPath()
        {
            StartDigger();
            Touch(3, 1);
            var visited = new System.Collections.Generic.List<CellCoords>();
            // Records every cell the moved signal reports during the walk.
            Get<Digger.Signals.StoneEaterMovedSignal>().Event += visited.Add;

            Touch(0, 0);

            // The digger starts at (3,1) after the bite. The recorded cells begin at (3,0), so the
            // start cell is not reported and the walk goes up first, then left along row 0.
            Assert.Equal(new[] { new CellCoords(3, 0), new CellCoords(2, 0), new CellCoords(1, 0), new CellCoords(0, 0) }, visited);
            Assert.Equal(new CellCoords(0, 0), Ground.StoneEater.Coords);
            Assert.True(Holds(0, 0, ObjectType.StoneEater));
            // Walking costs no move: it stays at 39, the count after the earlier bite.
            Assert.Equal(39, Get<MovesController>().Moves);
        }

        [Fact]
        public void GameEndsWhenTheLastMoveIsSpentAndNothingIsLeftInReachAndKeepsTheBestScore()
        {
            StartDigger();
            // The moves and score a developer panel sets.
            Get<ScoreController>().SetScore(120);
            // One move left, so the single bite below spends the last one.
            Get<MovesController>().SetMoves(1);

            Touch(3, 1);

            Assert.True(Get<GameController>().IsEnded);
            // The score of 120 set above becomes the best score, both in the controller and in
            // PlayerPrefs, and the game's end opens the discount offer window.
            Assert.Equal(120, Get<DiggerProgressController>().MaxScore);
            Assert.Equal(120, PlayerPrefs.GetInt("DiggerMaxScore"));
            Assert.True(Get<IWindowsController>().IsWindowOpened(WindowType.IndependenceDayOfferDiscount));
            // Touches do nothing once the game has ended.
            Touch(3, 0);
            // The digger is still where the last bite left it.
            Assert.Equal(new CellCoords(3, 1), Ground.StoneEater.Coords);
        }

        [Fact]
        public void BackKeyAsksToLeaveAndLeavingShowsTheOfferWhoseCloseGoesToTheMap()
        {
            StartDigger();

            PlayerInput.KeyDown(KeyCode.Escape);
            // Forty frames give the exit window time to open after the Escape key.
            _host.Run(40);
            Assert.True(Get<IWindowsController>().IsWindowOpened(WindowType.DiggerExit));
            // The window's exit button sends its click to the window.
            PlayerInput.Click(HostFixture.Button(UnityEngine.Object.FindObjectOfType<Windows.DiggerExit.DiggerExitWindow>(), "ExitButtonClick"));
            _host.Run(40);
            Assert.False(Get<IWindowsController>().IsWindowOpened(WindowType.DiggerExit));
            Assert.True(Get<IWindowsController>().IsWindowOpened(WindowType.IndependenceDayOfferDiscount));
            PlayerInput.Click(HostFixture.Button(UnityEngine.Object.FindObjectOfType<Windows.SeasonOffer.IndependenceDay.IndependenceDayOfferDiscountWindow>(), "CloseButtonClick"));
            // Closing the offer leads to the Map within 120 frames.
            RunUntil(() => _host.SceneName == "Map", 120);
        }

        [Fact]
        public void DeveloperPanelsComeWithDeveloperModeAndSetMovesScoreAndSwitches()
        {
            StartDigger(true);

            EnterAndPress(UnityEngine.Object.FindObjectOfType<MovesSetter>(), "7", "OnGetButtonClick");
            // The score field caps what is typed: 123456 is asserted as 9999.
            EnterAndPress(UnityEngine.Object.FindObjectOfType<ScoreSetter>(), "123456", "OnGetButtonClick");
            // The switcher toggle is clicked by its hierarchy path. Five frames then let all three
            // changes land.
            PlayerInput.Click("TagsSwitcher/_toggle");
            _host.Run(5);

            Assert.Equal(7, Get<MovesController>().Moves);
            Assert.Equal(9999, Get<ScoreController>().Score);
            Assert.True(TagsSwitcher.IsTagsEnabled);
            // The terra incognita flag is asserted on although only the tags toggle was clicked.
            Assert.True(TerraIncognitaSwitcher.IsTerraIncognitaEnabled);
        }

        [Fact]
        public void MenuDeveloperPanelsAddCoinsAndCrystalsOpenLevelsAndSwitchServers()
        {
            StartMenu(true);
            _host.Run(5);
            // Counts are read first, so the asserts are relative to whatever fresh data grants.
            int coins = Get<Currency.ICoinsController>().GetCoinsCount();
            int crystals = Get<Crystals.ICrystalsController>().GetCrystalsCount();

            EnterAndPress(UnityEngine.Object.FindObjectOfType<DevTools.Menu.CoinsController>(), "500", "OnGetButtonClick");
            EnterAndPress(UnityEngine.Object.FindObjectOfType<DevTools.Menu.CrystalsController>(), "30", "OnGetButtonClick");
            var seasons = UnityEngine.Object.FindObjectOfType<DevTools.Menu.SeasonsUnlocker>();
            // The first field takes the season and the second takes the level.
            seasons.GetComponentsInChildren<UnityEngine.UI.InputField>()[0].text = "3";
            seasons.GetComponentsInChildren<UnityEngine.UI.InputField>()[1].text = "5";
            PlayerInput.Click(HostFixture.Button(seasons, "OnUnlockButtonClick"));
            PlayerInput.Click("SyncServer/_buttons1");
            PlayerInput.Click("ServerSyncSwitcher/_syncToggle");
            // The clicks above run in one batch and get six frames together.
            _host.Run(6);

            Assert.Equal(coins + 500, Get<Currency.ICoinsController>().GetCoinsCount());
            Assert.Equal(crystals + 30, Get<Crystals.ICrystalsController>().GetCrystalsCount());
            Assert.True(UserDataHolder.IsLevelPassed(2, 4, LevelType.Normal));
            Assert.False(UserDataHolder.IsLevelPassed(2, 5, LevelType.Normal));
            // Clicking the first server button selects ServerType.Dev. The sync toggle leaves
            // IsSyncEnable false.
            Assert.Equal(ServerType.Dev, Resources.Load<ServerConfig>("ServerConfig").ServerType);
            Assert.False(Resources.Load<ServerConfig>("ServerConfig").IsSyncEnable);
        }

        // ---- rules the jobs rest on ----

        private static GroundModel BlockedField()
        {
            // Every cell of a fresh field is blocked, with no digger and no scene. Tests then
            // clear the cells they want open.
            var ground = new GroundModel(new GroundView());
            foreach (CellModel cell in ground.Cells)
            {
                cell.Objects.Add(ObjectType.Block, new BlockModel());
            }
            return ground;
        }

        private static void Clear(GroundModel ground, params CellCoords[] cells)
        {
            foreach (CellCoords c in cells)
            {
                ground.GetCell(c).Objects.Clear();
            }
        }

        [Fact]
        public void PathFindingFollowsTheOnlyCorridorAndWalksThroughTreasuresOnlyWhenAskedTo()
        {
            var ground = BlockedField();
            // Clears row 0 from column 0 to 6, down column 6 to row 5, then left to (5,5) and
            // (4,5). This leaves a single route from (0,0) to (4,5).
            var corridor = Enumerable.Range(0, 7).Select(c => new CellCoords(c, 0))
                .Concat(Enumerable.Range(1, 5).Select(r => new CellCoords(6, r)))
                .Concat(new[] { new CellCoords(5, 5), new CellCoords(4, 5) }).ToArray();
            Clear(ground, corridor);
            var pathFinder = new Digger.PathFinding.PathFinder(ground);
            // Searches from (0,0) to column 4 of the given row with the given feature.
            Func<Digger.PathFinding.SearchFeature, int, System.Collections.Generic.List<CellCoords>> find =
                (feature, row) => pathFinder.FindPath(new Digger.PathFinding.SearchParameters(new CellCoords(0, 0), new CellCoords(4, row), feature));

            // The path leaves out the start and ends on the target.
            Assert.Equal(corridor.Skip(1), find(Digger.PathFinding.SearchFeature.Default, 5));
            Assert.Equal(new[] { new CellCoords(1, 0) },
                pathFinder.FindPath(new Digger.PathFinding.SearchParameters(new CellCoords(0, 0), new CellCoords(1, 0))));
            // A cell that is not reachable gives no path.
            Clear(ground, new CellCoords(4, 7));
            // (4,7) is open but walled in by blocks, so no path reaches it.
            Assert.Empty(find(Digger.PathFinding.SearchFeature.Default, 7));

            // A treasure in the corridor stops a walk but not a search through everything but blocks.
            ground.GetCell(5, 5).Objects.Add(ObjectType.Treasure, new TreasureModel());
            Assert.Empty(find(Digger.PathFinding.SearchFeature.Default, 5));
            Assert.Equal(corridor.Skip(1), find(Digger.PathFinding.SearchFeature.OnlyBlocks, 5));
            // An invulnerable block stops both.
            ground.GetCell(6, 3).Objects.Add(ObjectType.InvulnerableBlock, new InvulnerableBlockModel());
            Assert.Empty(find(Digger.PathFinding.SearchFeature.OnlyBlocks, 5));
        }

        [Fact]
        public void LooseObjectsFallToTheFirstOccupiedCellBottomFirstNearTheDiggerOnly()
        {
            StartDigger();
            // A field of its own in the scene: only the digger, the objects below and the blocks they land on.
            var field = _host.Scene.Container.CreateSubContainer();
            field.Bind<GroundView>().ToSingle();
            field.Bind<GroundModel>().ToSingle();
            field.Bind<Digger.Fall.FallController>().ToSingle();
            var ground = field.Resolve<GroundModel>();
            // Adds the model under its own ObjectType.
            Action<int, int, ObjectModel> put = (column, row, model) => ground.GetCell(column, row).AddObject(model.ObjectType, model);
            Func<ObjectModel> block = () => field.Instantiate<BlockModel>();
            var digger = field.Instantiate<StoneEaterModel>();
            put(3, 0, digger);
            ground.StoneEater = digger;
            var alone = field.Instantiate<TreasureModel>();
            var inBlock = field.Instantiate<TreasureModel>();
            var upper = field.Instantiate<TreasureModel>();
            var lower = field.Instantiate<BombModel>();
            var deep = field.Instantiate<TreasureModel>();
            // The layout is a lone treasure over a block three rows down, a treasure sharing a
            // cell with a block, a treasure over a bomb over a block, and a treasure far below the
            // digger with nothing under it.
            put(0, 2, alone);
            put(0, 5, block());
            put(1, 2, inBlock);
            put(1, 2, block());
            put(2, 3, upper);
            put(2, 4, lower);
            put(2, 7, block());
            put(4, 9, deep);

            // Runs the fall once, with a null argument.
            field.Resolve<Digger.Fall.FallController>().DropItems(null);

            // (0,2) falls to (0,4), the cell above its block. The treasure at (1,2) stays, since
            // its own cell holds a block.
            Assert.Equal(new CellCoords(0, 4), alone.Coords);
            Assert.Equal(new CellCoords(1, 2), inBlock.Coords);
            // The bomb at row 4 lands first at (2,6), above the block at row 7. The treasure from
            // row 3 then stops on it at (2,5).
            Assert.Equal(new CellCoords(2, 6), lower.Coords);
            Assert.Equal(new CellCoords(2, 5), upper.Coords);
            // The treasure at row 9 has empty cells under it yet does not move.
            Assert.Equal(new CellCoords(4, 9), deep.Coords);
            // The digger falls only while it bites downwards.
            Assert.Equal(new CellCoords(3, 0), digger.Coords);
            // The cells are updated along with the coords: the target holds the object and the old
            // cell is empty.
            Assert.True(ground.GetCell(2, 5).ContainsObject(ObjectType.Treasure));
            Assert.Empty(ground.GetCell(0, 2).Objects);
        }

        [Fact]
        public void TreasuresScoreByTheirKindAndTheScoreGivesTheRewardTier()
        {
            StartDigger();

            foreach (TreasureModel.Type type in new[] { TreasureModel.Type.X1, TreasureModel.Type.X2, TreasureModel.Type.X3, TreasureModel.Type.X4 })
            {
                // One treasure of each kind, X1 to X4, is published straight to the score through
                // EventPublisher, with no touches.
                EventPublisher.Publish(new Digger.Events.TreasureCollected(type));
            }

            // The four together score 100. In the reward tiers, 99 gives id 0, 100 gives id 1 and
            // 5000 gives id 8.
            Assert.Equal(100, Get<ScoreController>().Score);
            Assert.Equal(1, Digger.Constants.GetRewardInfoForScore(Get<ScoreController>().Score).Id);
            Assert.Equal(0, Digger.Constants.GetRewardInfoForScore(99).Id);
            Assert.Equal(8, Digger.Constants.GetRewardInfoForScore(5000).Id);
        }

        [Fact]
        public void WithNoMoveLeftTheGameGoesOnWhileAFreedTreasureCanBeReachedAndCollectingCostsNoMove()
        {
            StartDigger();
            // Two moves, so the two bites on (3,1) and (3,2) spend them all.
            Get<MovesController>().SetMoves(2);

            Touch(3, 1);
            Touch(3, 2);
            Assert.Equal(0, Get<MovesController>().Moves);
            // At zero moves the game goes on, because the treasure just freed can still be
            // reached.
            Assert.False(Get<GameController>().IsEnded);

            Touch(3, 2);
            Assert.Equal(10, Get<ScoreController>().Score);
            // Collecting it at zero moves still adds 10, and UsedMoves stays at 2.
            Assert.Equal(2, Get<MovesController>().UsedMoves);
        }

        [Fact]
        public void WithNoMoveLeftNearTheTopTheGameGoesOnWhileATreasureBelowTheDiggersRowsCanBeReached()
        {
            StartDigger();
            Get<MovesController>().SetMoves(1);
            // Beside the digger's landing cell a way opens down to a free treasure three rows under the top, on a block.
            Clear(Ground, new CellCoords(4, 1), new CellCoords(4, 2), new CellCoords(4, 3), new CellCoords(4, 4));
            Ground.GetCell(4, 3).AddObject(ObjectType.Treasure, _host.Scene.Container.Instantiate<TreasureModel>());
            Ground.GetCell(4, 4).AddObject(ObjectType.Block, _host.Scene.Container.Instantiate<BlockModel>());
            // Called with false on the treasure's cell.
            Ground.GetCell(4, 3).HideTerraIncognita(false);

            Touch(3, 1);

            Assert.Equal(0, Get<MovesController>().Moves);
            Assert.Equal(new CellCoords(3, 1), Ground.StoneEater.Coords);
            // The single bite spends the last move. The game is not ended because the treasure at
            // (4,3) can still be reached.
            Assert.False(Get<GameController>().IsEnded);
        }

        [Fact]
        public void RowsMadeAheadForAFarCellKeepTheirViewsAsTheDiggerGoesDown()
        {
            StartDigger();
            // An object moves to row 40, which has no view yet (as the view map asks): the rows down to it get theirs.
            EventPublisher.Publish(new Digger.Events.UncreatedCellViewRequired(new CellCoords(0, 40)));
            // The row-26 view is kept so the assert can check it is the same object later.
            CellView row26 = Get<GroundView>().GetCell(0, 26);

            Touch(3, 1);
            Touch(3, 2);
            Touch(3, 2);

            // Three touches leave the digger on row 2, one bite and one collection after the
            // first.
            Assert.Equal(2, Ground.StoneEater.Coords.Row);
            // Assert.Same checks that the view made ahead was kept rather than rebuilt.
            Assert.Same(row26, Get<GroundView>().GetCell(0, 26));
        }

        [Fact]
        public void GameDeveloperPanelsComeWithDeveloperModeAndSetMovesAndTasks()
        {
            StartMenu(true);
            // Starts a Game-scene level with GameParams(0, 0, Normal, FromMap) and waits up to 600
            // frames for it.
            EventPublisher.Publish(new GameStart.Events.GameStartRequired(new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap)));
            RunUntil(() => _host.SceneName == "Game", 600);
            _host.Run(10);

            EnterAndPress(UnityEngine.Object.FindObjectOfType<DevTools.Game.MovesEditor>(), "25", "OnConfirmButtonClick");
            var tasks = UnityEngine.Object.FindObjectOfType<DevTools.Game.TasksEditor>();
            // The first field of the tasks editor sets the quantity of the first target, asserted
            // as 3.
            tasks.GetComponentsInChildren<UnityEngine.UI.InputField>()[0].text = "3";
            PlayerInput.Click(HostFixture.Button(tasks, "OnConfirmButtonClick"));
            _host.Run(2);

            // The moves editor's 25 becomes the remaining moves.
            Assert.Equal(25, Get<IMovesController>().RemainingMoves);
            Assert.Equal(3, Get<global::Game.Task.ITaskController>().CurrentTargets[0].Quantity);
            // The field editor's parts are bound, each injected with the others.
            Assert.Same(Get<DevTools.Game.SelectedItem>(), Get<DevTools.Game.ItemsEditor>().SelectedItemPanel);
            Assert.Same(Get<DevTools.Game.Cells>(), Get<DevTools.Game.ItemsEditor>().Cells);
        }
    }
}
