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
    }
}
