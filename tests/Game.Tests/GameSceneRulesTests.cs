using System.Collections.Generic;
using System.Linq;
using Game.Combinations;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules the Game scene's jobs rest on: the refill's colour chances and seed, and the match finding.
    /// </summary>
    [Collection("Engine")]
    public class GameSceneRulesTests
    {
        private static List<ItemColor> PlayALineOfThree()
        {
            var level = new GameSceneTests.Level(1);
            level.Swap(2, 0, 2, 1);
            return Enumerable.Range(0, 81).Select(n => level.Color(n % 9, n / 9)).ToList();
        }

        [Fact]
        public void TheRefillKeepsToTheLevelsColourChancesAndRepeatsWithTheSameSeed()
        {
            List<ItemColor> first = PlayALineOfThree();
            List<ItemColor> second = PlayALineOfThree();

            // The level's factor gives "orange" (ItemColor.White) no chance.
            Assert.DoesNotContain(ItemColor.White, first);
            Assert.Equal(first, second);
        }

        [Fact]
        public void ALineOfFiveCrossedByALineOfThreeIsAColourBombAndTheThreeStaySimple()
        {
            var level = new GameSceneTests.Level(4);
            // Row 6 gets five greens from (3,6) to (7,6), column 4 a green above and below (4,6).
            foreach (var c in new[] { (3, 6), (4, 6), (5, 6), (6, 6), (7, 6), (4, 5), (4, 7) })
            {
                ((Tile) level.Cell(c.Item1, c.Item2).Item).SetColor(ItemColor.Green);
            }

            CombinationsContainer found = level.Get<ICombinationsController>().FindCombinations();

            Assert.False(found.Combinations.ContainsKey(CombinationType.Cross));
            Assert.Equal(4, found.Combinations[CombinationType.SuperLong].Single().Items.Count);
            Assert.Contains(found.Combinations[CombinationType.Simple], c => c.Items.Concat(new[] { c.Center }).Count(i => i.Coords.I == 4) == 3);
        }

        [Fact]
        public void TwoCrossesFoundAtOnceEachHoldOnlyTheirOwnItems()
        {
            var level = new GameSceneTests.Level(4);
            // Two plus signs of "orange" (ItemColor.White, of which the board has none), centred on (2,2) and (2,6).
            foreach (var c in new[] { (1, 2), (2, 2), (3, 2), (2, 1), (2, 3), (1, 6), (2, 6), (3, 6), (2, 5), (2, 7) })
            {
                ((Tile) level.Cell(c.Item1, c.Item2).Item).SetColor(ItemColor.White);
            }

            CombinationsContainer found = level.Get<ICombinationsController>().FindCombinations();

            Assert.Equal(2, found.Combinations[CombinationType.Cross].Count);
            Assert.All(found.Combinations[CombinationType.Cross], c => Assert.Equal(4, c.Items.Count));
        }

        [Fact]
        public void AColumnThroughTwoLinesLeavesNeitherLineOut()
        {
            var level = new GameSceneTests.Level(4);
            // Oranges: column 2 joins a line of three in row 1 to one in row 3; below, it joins a line of five in row 5
            // to a line of three in row 7.
            var oranges = new[] { (1, 1), (2, 1), (3, 1), (2, 2), (1, 3), (2, 3), (3, 3),
                (0, 5), (1, 5), (2, 5), (3, 5), (4, 5), (2, 6), (1, 7), (2, 7), (3, 7) };
            foreach (var c in oranges)
            {
                ((Tile) level.Cell(c.Item1, c.Item2).Item).SetColor(ItemColor.White);
            }

            CombinationsContainer found = level.Get<ICombinationsController>().FindCombinations();

            var combined = found.Combinations.Values.SelectMany(infos => infos).SelectMany(c => c.Items.Concat(new[] { c.Center })).ToList();
            Assert.All(oranges, c => Assert.Contains(combined, item => item.Coords.I == c.Item1 && item.Coords.J == c.Item2));
            // The upper column and both its lines make one cross; the line of five stays a colour bomb of its own.
            Assert.Equal(new[] { 4, 6 }, found.Combinations[CombinationType.Cross].Select(c => c.Items.Count).OrderBy(n => n));
            Assert.Equal(4, found.Combinations[CombinationType.SuperLong].Single().Items.Count);
        }
    }
}
