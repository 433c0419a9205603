using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Task;
using UnityEngine;
using Windows;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The level mechanics of the Game scene that GameSceneTests leaves, on levels 9 and on of season 0 of
    /// src/Resources/Levels.json (level 1's layout, so the swap (2,0)-(2,1) makes a line of three reds in row 0).
    /// </summary>
    [Collection("Engine")]
    public class GameMechanicsTests
    {
        // 9: a bug generator at (4,0), cat and parrot generators at (6..7,0) (the cat's on a cat box), a gold cat at
        // (1,4) and a dragon (head (6,7), tail (7,7)); 10: a new owl generator at (4,0) with an owl task, a spinner
        // over (0..1,6..7) and a wall over (6..8,8) with a red slot; 11: a 2x1 treasure under plates at (0..1,0);
        // 12: bomb and rune drops into every column; 13: a totem over (0..1,1..2) and an open sphere at (3,0);
        // 14: a stone eater over (7..8,7..8) that asks for 3 reds, then 30 blues; 15: a split new owl generator at
        // (4,0) (no generators_base) with an owl task; 16: clovers of level 1 at (3,0) and 2 at (0,1) with a task of 3
        // layers ("sweet"), a skull at (1,1), and a rounded hole at (6,0) over the line the swap (6,1)-(6,2) makes in
        // row 1. Level 2 is won by one swap.
        private const int Win = 2, Creatures = 9, OwlsWallsSpinners = 10, Treasure = 11, Drops = 12,
            TotemAndSphere = 13, StoneEater = 14, SplitOwls = 15, CloversSkullRoundedHole = 16;

        [Fact]
        public void GeneratorsCatBoxesGoldCatsAndDragonsActAfterAMove()
        {
            var level = new GameSceneTests.Level(Creatures);
            var field = level.Get<IFieldModel>();
            Cat gold = field.GetAllBlockers<Cat>(ItemType.Cat).Single();

            level.Swap(2, 0, 2, 1);

            Assert.Single(field.GetAllMainItems<Bug>(ItemType.Bug));
            Assert.Single(field.GetAllMainItems<Parrot>(ItemType.Parrot));
            Assert.Equal(2, field.GetAllBlockers<Cat>(ItemType.Cat).Count);
            Assert.False(gold.Coords.I == 1 && gold.Coords.J == 4);
            List<Dragon> dragon = field.GetAllBlockers<Dragon>(ItemType.Dragon);
            Assert.Equal(3, dragon.Count);
            ItemCoords head = dragon.Single(part => part.IsHead).Coords;
            Assert.False(head.I == 6 && head.J == 7);
        }

        [Fact]
        public void NewOwlsComeWallsFillTheirSlotsAndSpinnersTurnEveryThirdMove()
        {
            var level = new GameSceneTests.Level(OwlsWallsSpinners);
            var field = level.Get<IFieldModel>();
            BaseItem spun = level.Cell(0, 6).Item;

            level.Swap(2, 0, 2, 1);
            Assert.Equal(ItemType.Owl, level.Cell(4, 0).Item.ItemType);
            Assert.Empty(field.GetAllBlockers<Wall>(ItemType.Wall));

            level.Swap(2, 2, 2, 3);
            Assert.Same(spun, level.Cell(0, 6).Item);
            level.Swap(4, 5, 4, 6);
            Assert.NotSame(spun, level.Cell(0, 6).Item);
            Assert.Contains(new[] { (1, 6), (0, 7), (1, 7) }, c => level.Cell(c.Item1, c.Item2).Item == spun);
        }

        [Fact]
        public void ASplitNewOwlGeneratorPlacesAnOwlOnItsCell()
        {
            var level = new GameSceneTests.Level(SplitOwls);

            level.Swap(2, 0, 2, 1);

            Assert.Equal(ItemType.Owl, level.Cell(4, 0).Item.ItemType);
        }

        [Fact]
        public void ATreasureOpensWhenThePlatesOverItAreGone()
        {
            var level = new GameSceneTests.Level(Treasure);

            level.Swap(2, 0, 2, 1);

            Assert.Empty(level.Get<IFieldModel>().GetAllSubstrates<Plate>(ItemType.Plate));
            Assert.Equal(0, level.Get<ITaskController>().CurrentTargets.Single(t => t.Type == TaskType.Treasure)
                .Quantity);
        }

        [Fact]
        public void BombsAndRunesDropIntoTheRefill()
        {
            var level = new GameSceneTests.Level(Drops);

            level.Swap(2, 0, 2, 1);

            Assert.Equal(2, level.Get<IFieldModel>().GetAllMainItems<Bomb>(ItemType.Bomb).Count);
            Assert.Single(level.Get<IFieldModel>().GetAllMainItems<Rune>(ItemType.Rune));
        }

        [Fact]
        public void ALineBesideATotemAndASphereDamagesTheTotemAndTurnsTheSphereOn()
        {
            var level = new GameSceneTests.Level(TotemAndSphere);

            level.Swap(2, 0, 2, 1);

            List<Totem> totem = level.Get<IFieldModel>().GetAllBlockers<Totem>(ItemType.Totem);
            Assert.Equal(new[] { 2, 2, 3, 3 }, totem.Select(part => part.Level).OrderBy(l => l));
            Assert.Equal(SphereState.Activated, ((Sphere) level.Cell(3, 0).Item).State);
            Assert.Equal(0, level.Get<ITaskController>().CurrentTargets.Single(t => t.Type == TaskType.Sphere)
                .Quantity);
        }

        [Fact]
        public void AStoneEaterShowsItsNextTaskWhenOneIsDone()
        {
            var level = new GameSceneTests.Level(StoneEater);
            var targets = level.Get<ITaskController>().CurrentTargets;
            HostFixture.RunUntil(level.Host, () => !targets.Single(t => t.Key == "red").IsUnknownMode, 300);
            Assert.True(targets.Single(t => t.Key == "blue").IsUnknownMode);

            level.Settle();
            level.Swap(2, 0, 2, 1);

            Assert.Equal(0, targets.Single(t => t.Key == "red").Quantity);
            HostFixture.RunUntil(level.Host, () => !targets.Single(t => t.Key == "blue").IsUnknownMode, 300);
        }

        [Fact]
        public void ALineBesideCloversTakesALayerFromEachAndTheLastOneGoesWhileTheSkullBesideItStays()
        {
            var level = new GameSceneTests.Level(CloversSkullRoundedHole);
            BaseItem clover = level.Cell(0, 1).Item, skull = level.Cell(1, 1).Item;
            Assert.Equal(ItemType.Clover, level.Cell(3, 0).Item.ItemType);

            level.Swap(2, 0, 2, 1);

            Assert.Equal(ItemType.Tile, level.Cell(3, 0).Item.ItemType);
            Assert.Same(clover, level.Cell(0, 1).Item);
            Assert.True(clover.transform.Find("_stones3").gameObject.activeSelf);
            Assert.Equal(1, level.Get<ITaskController>().CurrentTargets.Single(t => t.Type == TaskType.Clover).Quantity);
            Assert.IsType<Skull>(skull);
            Assert.Same(skull, level.Cell(1, 1).Item);
        }

        [Fact]
        public void ARoundedHoleIsAGapThatALineBesideItLeavesAndTheCellUnderItIsRefilled()
        {
            var level = new GameSceneTests.Level(CloversSkullRoundedHole);
            BaseItem hole = level.Cell(6, 0).Item;
            Assert.IsType<RoundedHole>(hole);
            Assert.False(level.Get<Generation.FieldGeneratorView>().BackgroundLines[0].Item[6].activeSelf);

            level.Swap(6, 1, 6, 2);

            Assert.Same(hole, level.Cell(6, 0).Item);
            Assert.Equal(ItemType.Tile, level.Cell(6, 1).Item.ItemType);
        }

        [Fact]
        public void AWonLevelShowsItsWinWindowWhoseNextButtonLeadsToTheMap()
        {
            var level = new GameSceneTests.Level(Win);
            level.Swap(2, 0, 2, 1);
            var windows = level.Get<IWindowsController>();
            HostFixture.RunUntil(level.Host, () => windows.IsWindowOpened(WindowType.LevelWin), 1500);

            PlayerInput.Click("NextButton");

            HostFixture.RunUntil(level.Host, () => level.Host.SceneName == "Map", 600);
        }
    }
}
