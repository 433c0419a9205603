/*
 * Plays levels of season 0 of the level data in the running host and checks what the scene's
 * controllers, the saved user data and the on-screen objects report after a player's clicks. Each
 * test builds a Level, which starts the host at the Menu, publishes a game start request, waits
 * for the Game scene, seeds the random source and then waits until the field is initialised. Moves
 * go through Swap, which queues two clicks and then calls Settle, the shared wait that every later
 * assertion relies on. Tests share the static engine, so the class is in the "Engine" collection.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Damage;
using Game.Field;
using Game.Task;
using Windows;
using UnityEngine;
using Xunit;
using GameController = global::Game.Game.GameController;

namespace Game.Tests
{
    /// <summary>
    /// The Game scene: a level of src/Resources/Levels.json started the way the Map's level start window
    /// starts it, then played through the game's own controllers and a player's clicks on the field.
    /// </summary>
    [Collection("Engine")]
    public class GameSceneTests
    {
        // Season 0 of Levels.json: 0 random tiles and an owl generator; 1-3 a fixed layout with red lines one swap away
        // (1: 10 moves, 2: 3 reds to win, 3: one move); 4 a calm pattern with striped tiles at (3,4)-(4,4) and a colour
        // bomb at (6,7); 5 diagonal stripes of four colours (no move); 6 a chained red and a red on a plate at (0,8)-(1,8)
        // with a medallion and a chest beside them; 7 creatures (bomb, sand, cat, spirit, bug, parrot, owl, a down item)
        // beside lines one swap away; 8 level 1 again with a tutorial.
        private const int Basic = 0, Swaps = 1, Win = 2, Lose = 3, Supers = 4, Stuck = 5, Blockers = 6, Creatures = 7, Tutorial = 8;

        /// <summary>
        /// A running level: the host at the Game scene with its field ready, the random source seeded.
        /// </summary>
        public sealed class Level
        {
            /// <summary>
            /// The started host; its Scene container (reached through Get) holds the level's
            /// controllers, while account-wide services such as coins and bonuses are resolved from
            /// its Project container instead.
            /// </summary>
            public readonly Host.GameHost Host;

            /// <summary>
            /// beforeStart runs once the Menu is reached and before the start request is published,
            /// so anything it changes is in place when the level starts.
            /// </summary>
            public Level(int level, System.Action beforeStart = null, LevelType levelType = LevelType.Normal)
            {
                Host = HostFixture.StartAtMenu();
                beforeStart?.Invoke();
                EventPublisher.Publish(new GameStart.Events.GameStartRequired(new GameParams(0, level, levelType, LevelStartCallType.FromMap)));
                // RunUntil fails the test if the scene has not switched within 60 frames.
                HostFixture.RunUntil(Host, () => Host.SceneName == "Game", 60);
                // The seed is set before waiting for the field, so the colours the random source
                // draws repeat from run to run; the replay test expects this 7 back as
                // random_seed.
                GameRandom.InitRandom(7);
                HostFixture.RunUntil(Host, () => Get<GameController>().IsFieldInitialized, 1200);
            }

            /// <summary>
            /// The cells of the items the damage controller destroys from now on.
            /// </summary>
            public List<ItemCoords> Destroyed()
            {
                // Each call subscribes a new handler that is never removed, so the list keeps
                // growing for the rest of the level; tests Clear it to start counting again.
                var destroyed = new List<ItemCoords>();
                Get<IDamageController>().OnItemDestroyed += item => destroyed.Add(item.Coords);
                return destroyed;
            }

            public SuperType Super(int i, int j)
            {
                // Reads the item in the cell at the time of the call, so it is only meaningful
                // after Settle, once falling and refills have finished.
                return Cell(i, j).Item.GetSuperableProperty().SuperType;
            }

            public T Get<T>()
            {
                // Scene-scoped resolution; a service registered only in the Project container will
                // not be found here.
                return Host.Scene.Container.Resolve<T>();
            }

            public Cell Cell(int i, int j)
            {
                // The field is 9 by 9, and both indices run from 0 to 8, as the tests' loops over
                // n % 9 and n / 9 for 81 cells show.
                return Get<IFieldModel>().GetCell(i, j);
            }

            public ItemColor Color(int i, int j)
            {
                return Cell(i, j).Item.GetColorableProperty().Color;
            }

            /// <summary>
            /// The player clicks the item of one cell, then of the other, and the field settles (or the level ends).
            /// </summary>
            public void Swap(int i1, int j1, int i2, int j2)
            {
                // PlayerInput queues the clicks and PlayerInput.Pending counts the ones not yet
                // delivered; Settle waits for it to reach 0.
                PlayerInput.Click(Cell(i1, j1).Item.gameObject);
                PlayerInput.Click(Cell(i2, j2).Item.gameObject);
                Settle();
            }

            public void Settle()
            {
                // Running 4 frames first lets the clicks start the swap; polling at once could end
                // the wait on the frame before, when control is still available.
                Host.Run(4);
                // A win or an open window also ends the wait, so a swap that finishes the level or
                // opens, for example, EndMoves doesn't use up the 1200-frame budget.
                HostFixture.RunUntil(Host, () => PlayerInput.Pending == 0
                    && (Get<InputController>().IsControlAvailable || Get<ITaskController>().IsWin || Get<IWindowsController>().IsAnyWindowOpened()), 1200);
            }
        }

        [Fact]
        public void FieldIsGeneratedFromTheLevelData()
        {
            var level = new Level(Basic);

            Assert.Equal(ItemType.Hole, level.Cell(0, 0).Item.ItemType);
            Assert.Equal(ItemType.Hole, level.Cell(8, 8).Item.ItemType);
            Assert.Equal(77, level.Get<IFieldModel>().GetAllMainItems<Tile>(ItemType.Tile).Count);
            Assert.IsType<OwlGenerator>(level.Cell(4, 8).Generator);
            // The generated field must start with no ready-made line, or the first frames would
            // already destroy items.
            Assert.True(level.Get<ICombinationsController>().FindCombinations().IsEmpty());
            LevelTarget target = Assert.Single(level.Get<ITaskController>().CurrentTargets);
            Assert.Equal(TaskType.Tile, target.Type);
            Assert.Equal(ItemColor.Red, target.Color);
            Assert.Equal(20, level.Get<IMovesController>().RemainingMoves);
        }

        [Fact]
        public void ASwapThatMakesALineIsMadeAndOneThatMakesNoneIsUndone()
        {
            var level = new Level(Swaps);
            // Colours are recorded before the swap so the test can check that the items went back
            // to their places.
            ItemColor left = level.Color(4, 8), right = level.Color(5, 8);

            // This swap makes no line: the items return and the move counter stays at 10, so a
            // rejected swap costs nothing.
            level.Swap(4, 8, 5, 8);
            Assert.Equal(left, level.Color(4, 8));
            Assert.Equal(right, level.Color(5, 8));
            Assert.Equal(10, level.Get<IMovesController>().RemainingMoves);

            // A swap that makes a line spends one move (10 to 9) and lowers the red target to 27,
            // counting the line and any chain that follows it.
            level.Swap(2, 0, 2, 1);
            Assert.Equal(9, level.Get<IMovesController>().RemainingMoves);
            Assert.Equal(27, level.Get<ITaskController>().CurrentTargets[0].Quantity);
        }
    
        [Fact]
        public void LinesOfThreeFourFiveAndCornersAreDestroyedAndMakeTheirSuperTiles()
        {
            var level = new Level(Swaps);
            List<ItemCoords> destroyed = level.Destroyed();

            level.Swap(2, 0, 2, 1);
            // Only the first three destroyed cells belong to the line; they are sorted as strings
            // so the order in which the damage controller reports them doesn't matter.
            Assert.Equal(new[] { "0,0", "1,0", "2,0" }, destroyed.Take(3).Select(c => c.I + "," + c.J).OrderBy(c => c));
            level.Swap(8, 2, 8, 3);
            // Each super tile is checked at the first clicked cell, where it is left after the
            // line goes: a corner gives Cross, four give LongVertical and five give SuperLong.
            Assert.Equal(SuperType.Cross, level.Super(8, 2));
            level.Swap(2, 2, 2, 3);
            Assert.Equal(SuperType.LongVertical, level.Super(2, 2));
            level.Swap(4, 5, 4, 6);
            Assert.Equal(SuperType.SuperLong, level.Super(4, 5));
        }

        [Fact]
        public void ItemsFallTheFieldRefillsAndChainsRepeatUntilItSettles()
        {
            var level = new Level(Swaps);
            // The item object itself is kept so the check below is by reference: the same item
            // must have fallen from (0,1) to (0,2).
            BaseItem aboveTheLine = level.Cell(0, 1).Item;
            List<ItemCoords> destroyed = level.Destroyed();

            level.Swap(2, 2, 2, 3);

            // The line of four in row 2 lets column 0 fall, which lines up three reds in row 1 that go too.
            Assert.Contains(destroyed, c => c.I == 1 && c.J == 1);
            Assert.Same(aboveTheLine, level.Cell(0, 2).Item);
            // Settled means the chain reaction has run out: no line is left on the field.
            Assert.True(level.Get<ICombinationsController>().FindCombinations().IsEmpty());
            // Every one of the 81 cells holds an item again after the refill.
            Assert.All(Enumerable.Range(0, 81), n => Assert.NotNull(level.Cell(n % 9, n / 9).Item));
        }

        [Fact]
        public void SuperTilesExplodeByTheirDamagePatterns()
        {
            var level = new Level(Supers);
            List<ItemCoords> destroyed = level.Destroyed();

            // Swapping the two striped tiles together destroys every cell whose j is 4 and every
            // cell whose i is 3.
            level.Swap(3, 4, 4, 4);
            Assert.All(Enumerable.Range(0, 9), n => Assert.Contains(destroyed, c => c.I == n && c.J == 4));
            Assert.All(Enumerable.Range(0, 9), n => Assert.Contains(destroyed, c => c.I == 3 && c.J == n));

            // Cleared so that the colour bomb check only sees what the second swap destroys.
            destroyed.Clear();
            // The green cells are collected before the swap, because destroyed items are replaced
            // and their colours would be lost.
            var greens = Enumerable.Range(0, 81).Select(n => level.Cell(n % 9, n / 9).Item)
                .Where(item => item.GetColorableProperty().Color == ItemColor.Green).Select(item => item.Coords).ToList();
            level.Swap(6, 7, 7, 7);
            Assert.All(greens, g => Assert.Contains(destroyed, c => c.I == g.I && c.J == g.J));
        }
    
        [Fact]
        public void ALevelIsWonAndItsMovesLeftTurnIntoScore()
        {
            var level = new Level(Win);

            level.Swap(2, 0, 2, 1);
            // Settle returns as soon as IsWin holds; the passed flag is written to user data later
            // in the end sequence, so the test waits up to 600 more frames for it.
            HostFixture.RunUntil(level.Host, () => UserDataHolder.IsLevelPassed(0, Win, LevelType.Normal), 600);

            Assert.True(level.Get<ITaskController>().IsWin);
            Assert.True(level.Get<IScoreController>().Score >= 4 * 5000);
            Assert.Equal(3, UserDataHolder.GetStarsForLevel(0, Win, LevelType.Normal));
        }

        [Fact]
        public void MovesBoughtOnAMetaworldLevelLeaveTheLevelsStarsTarget()
        {
            // Level 0 started as a Metaworld level; the coins pay for the purchase and
            // InitializeMoves(1) leaves a single move, so the swap below uses it up and EndMoves
            // opens.
            var level = new Level(0, levelType: LevelType.Metaworld);
            level.Host.Project.Container.Resolve<Currency.ICoinsController>().IncreaseCoinsCount(1000);
            level.Get<IMovesController>().InitializeMoves(1);
            // Three oranges (ItemColor.White, of which the level has none) make a line in row 0 one swap away.
            foreach (var c in new[] { (0, 0), (1, 0), (2, 1) })
            {
                ((Tile) level.Cell(c.Item1, c.Item2).Item).SetColor(ItemColor.White);
            }

            level.Swap(2, 0, 2, 1);
            HostFixture.RunUntil(level.Host, () => level.Get<IWindowsController>().IsWindowOpened(WindowType.EndMoves), 600);
            // The purchase's level-stat event fills its values from the targets but Stars.
            PlayerInput.Click("BuyLivesButton");
            level.Settle();

            // The swap takes the moves from 1 to 0, so the 5 left are the ones the purchase added.
            Assert.Equal(5, level.Get<IMovesController>().RemainingMoves);
            Assert.Contains(level.Get<Generation.FieldGenerator>().LevelData.Task.Targets, t => t.Type == TaskType.Stars);
        }

        [Fact]
        public void ALevelWhoseMovesRunOutOffersMovesThenIsLost()
        {
            var level = new Level(Lose);

            // The one move is spent and no win follows, so EndMoves opens with 0 moves left.
            level.Swap(2, 0, 2, 1);
            HostFixture.RunUntil(level.Host, () => level.Get<IWindowsController>().IsWindowOpened(WindowType.EndMoves), 600);
            Assert.Equal(0, level.Get<IMovesController>().RemainingMoves);

            // Declining the offer leads to the LevelDefeat window, and the level is not recorded
            // as passed.
            PlayerInput.Click("EndGameButton");
            HostFixture.RunUntil(level.Host, () => level.Get<IWindowsController>().IsWindowOpened(WindowType.LevelDefeat), 600);
            Assert.False(UserDataHolder.IsLevelPassed(0, Lose, LevelType.Normal));
        }
    
        [Fact]
        public void MovesTasksAndScoreWithItsStarsProgress()
        {
            var level = new Level(Swaps);
            // The bronze star's animator has no clip until the score crosses its threshold, so
            // CurrentClip tells whether the star has been shown.
            var bronzeStar = PlayerInput.FindTarget("_progressBar/_bronzeStarAnimator").GetComponent<tk2dSpriteAnimator>();

            level.Swap(2, 0, 2, 1);
            Assert.Equal(9, level.Get<IMovesController>().RemainingMoves);
            Assert.Equal(27, level.Get<ITaskController>().CurrentTargets[0].Quantity);
            // After the first line the score is between 900 and 999, just under the 1000 that the
            // second swap has to reach before the bronze star plays "ScoreStar".
            Assert.InRange(level.Get<IScoreController>().Score, 3 * 300, 999);
            Assert.Null(bronzeStar.CurrentClip);

            level.Swap(2, 2, 2, 3);
            Assert.Equal(8, level.Get<IMovesController>().RemainingMoves);
            Assert.True(level.Get<IScoreController>().Score >= 1000);
            Assert.Equal("ScoreStar", bronzeStar.CurrentClip.name);
        }
    
        [Fact]
        public void AHintShowsAfterIdleTime()
        {
            var level = new Level(Swaps);
            List<BaseItem> move = level.Get<IMovesFinder>().GetFirstPossibleMove();
            // The hint is seen as a raised _content child (local y above 0) on any item of the
            // first possible move.
            System.Func<bool> hinting = () => move.Any(item => item.transform.Find("_content").localPosition.y > 0);

            // No hint within 200 idle frames, then one must appear within the next 120, so it
            // shows between frames 200 and 320.
            level.Host.Run(200);
            Assert.False(hinting());
            HostFixture.RunUntil(level.Host, hinting, 120);
        }

        [Fact]
        public void AFieldWithNoMoveIsShuffled()
        {
            var level = new Level(Stuck);
            // The level has no possible move when it starts; Settle gives the shuffle time to run.
            level.Settle();

            Assert.NotNull(level.Get<IMovesFinder>().GetFirstPossibleMove());
            var stripes = new[] { ItemColor.Blue, ItemColor.Green, ItemColor.Purple, ItemColor.Orange };
            // The level lays out colour stripes[(i + j) % 4] at (i, j), so (1,2) holds Orange; at
            // least one cell must differ from that layout after the shuffle.
            Assert.Contains(Enumerable.Range(0, 81), n => level.Color(n % 9, n / 9) != stripes[(n % 9 + n / 9) % 4]);
        }
    
        [Fact]
        public void AGivenBonusIsUsedOnTheTargetTheyPick()
        {
            var level = new Level(Supers);
            var bonuses = level.Host.Project.Container.Resolve<global::Bonuses.IBonusesController>();
            bonuses.IncreaseBonusCount(BonusType.Line, 1);
            // Read after the increase so the check below depends only on this use, not on how many
            // bonuses were stocked before.
            int given = bonuses.GetBonusCount(BonusType.Line);
            List<ItemCoords> destroyed = level.Destroyed();

            PlayerInput.Click("LineBonusButton");
            // Four frames let the bonus button's selection take effect before the target is
            // clicked.
            level.Host.Run(4);
            Assert.True(level.Get<global::Game.Bonuses.IGameBonusesController>().IsBonusSelected);
            PlayerInput.Click(level.Cell(5, 6).Item.gameObject);
            level.Settle();

            Assert.All(Enumerable.Range(0, 9), n => Assert.Contains(destroyed, c => c.I == 5 && c.J == n));
            Assert.Equal(given - 1, bonuses.GetBonusCount(BonusType.Line));
            // Moves stay at 10: using a bonus spends one bonus but no move.
            Assert.Equal(10, level.Get<IMovesController>().RemainingMoves);
        }
    
        [Fact]
        public void ALineDamagesTheBlockersOnItsTiles()
        {
            var level = new Level(Blockers);

            // The line passes over the chained red and the plated red, which are damaged by it,
            // and its damage reaches the medallion and the chest beside them.
            level.Swap(2, 8, 2, 7);

            Assert.Empty(level.Cell(0, 8).Blockers);
            // The chain is removed but the red tile under it stays.
            Assert.Equal(ItemColor.Red, level.Color(0, 8));
            Assert.Empty(level.Cell(1, 8).Substrates);
            Assert.Equal(0, level.Get<ITaskController>().CurrentTargets.Single(t => t.Type == TaskType.Plate).Quantity);
            Assert.Equal(0, level.Get<ITaskController>().CurrentTargets.Single(t => t.Type == TaskType.Medallion).Quantity);
            Assert.Empty(level.Get<IFieldModel>().GetAllBlockers<Chest>(ItemType.Chest));
        }

        [Fact]
        public void TheLevelMechanicsActAfterEachMove()
        {
            var level = new Level(Creatures);
            var field = level.Get<IFieldModel>();
            // The one bomb is taken before any move so its timer can be read after the first swap.
            Bomb bomb = field.GetAllMainItems<Bomb>(ItemType.Bomb).Single();

            level.Swap(2, 8, 2, 7);
            // Every assertion in this block reads the state after that single swap, once the
            // level's mechanics have acted on it.
            Assert.Equal(3, bomb.Timer);
            Assert.Equal(2, field.GetAllBlockers<Sand>(ItemType.Sand).Count);
            Assert.Empty(level.Cell(6, 2).Blockers);
            Assert.Empty(field.GetAllMainItems<DownItem>(ItemType.DownItem));
            Assert.Equal(0, level.Get<ITaskController>().CurrentTargets.Single(t => t.Type == TaskType.DownItem).Quantity);

            level.Swap(4, 3, 4, 4);
            Assert.Empty(field.GetAllMainItems<Bug>(ItemType.Bug));
            Assert.Empty(field.GetAllMainItems<Spirit>(ItemType.Spirit));

            level.Swap(5, 5, 5, 4);
            // After the third swap the parrot and the owl have moved to smaller j values.
            Assert.True(field.GetAllMainItems<Parrot>(ItemType.Parrot).Single().Coords.J < 5);
            Assert.True(field.GetAllMainItems<Owl>(ItemType.Owl).Single().Coords.J < 2);
        }
    
        [Fact]
        public void ATutorialLeadsTheFirstMoveOfTheLevelThatHasOneThenEndsOnItsNextButton()
        {
            var level = new Level(Tutorial);
            var tutorials = level.Get<ITutorialsController>();
            Assert.True(tutorials.IsTutorial);
            Assert.NotNull(PlayerInput.FindTarget("_steps0"));

            level.Swap(2, 0, 2, 1);
            // The swap closes step 0, but the tutorial stays on until the NextButton of step 1 is
            // pressed; 2 frames are enough for it to end.
            Assert.Null(PlayerInput.FindTarget("_steps0"));
            Assert.True(tutorials.IsTutorial);
            PlayerInput.Click("_steps1/NextButton");
            level.Host.Run(2);

            Assert.False(tutorials.IsTutorial);
            Assert.Null(PlayerInput.FindTarget("_steps1"));
        }

        [Fact]
        public void TheReplayRecordsThePlayersSwapsWithTheSeed()
        {
            var level = new Level(Swaps);

            level.Swap(2, 0, 2, 1);

            var replay = new JsonObject.JSON(level.Get<global::Game.Replay.IReplaySaver>().GetSerializedActions());
            // The seed recorded is the 7 that Level set before the field was ready.
            Assert.Equal(7, replay.ToInt("random_seed"));
            JsonObject.JSON swap = Assert.Single(replay.ToArray<JsonObject.JSON>("actions"));
            // The swap is recorded with the second clicked cell (2,1) first, then the first
            // clicked cell (2,0).
            Assert.Equal(new[] { 2, 1, 2, 0 }, new[] { swap.ToInt("i1"), swap.ToInt("j1"), swap.ToInt("i2"), swap.ToInt("j2") });
        }
    }
}
