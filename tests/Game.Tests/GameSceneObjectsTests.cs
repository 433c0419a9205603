using System.Linq;
using System.Reflection;
using Game.Field;
using Game.LastTarget;
using Game.Task;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Game scene's objects that only its scene and prefabs hold: the developer's item palette, the score
    /// digits flying from destroyed items, the background by level type and the last-target view's use button.
    /// </summary>
    [Collection("Engine")]
    public class GameSceneObjectsTests
    {
        [Fact]
        public void ADeveloperPicksAnItemOfThePaletteAndPlacesItOnACell()
        {
            var level = new GameSceneTests.Level(0, () => typeof(App.AppConfig)
                .GetField("_isDeveloperMode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Resources.Load<App.AppConfig>("AppConfig"), true));

            PlayerInput.Click("CatsPanel/GoldCat");
            level.Host.Run(3);
            PlayerInput.Click(level.Get<DevTools.Game.Cells>().Columns[5].Column[3].gameObject);
            level.Host.Run(3);

            var cat = (Cat) level.Cell(3, 5).Blockers[ItemType.Cat];
            Assert.Equal(CatType.Gold, cat.CatData.CatType);
            Assert.Equal(ItemType.Tile, level.Cell(3, 5).Item.ItemType);
        }

        [Fact]
        public void ThePickedItemShowsInItsPanelWhoseClickDropsThePick()
        {
            var level = new GameSceneTests.Level(0, () => typeof(App.AppConfig)
                .GetField("_isDeveloperMode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Resources.Load<App.AppConfig>("AppConfig"), true));

            PlayerInput.Click("CatsPanel/GoldCat");
            level.Host.Run(3);
            var panel = level.Get<DevTools.Game.SelectedItem>();
            Assert.True(panel.gameObject.activeInHierarchy);

            PlayerInput.Click(panel.gameObject);
            level.Host.Run(3);
            Assert.False(level.Get<DevTools.Game.Cells>().gameObject.activeSelf);
        }

        [Fact]
        public void PointsOfItemsInOneCellFlyAsOneNumberOverTheLevelsBackground()
        {
            var level = new GameSceneTests.Level(6);
            var pool = level.Get<ScoreDigitsPool>();

            level.Swap(2, 8, 2, 7);
            level.Host.Run(60);

            // The red tile on the plate (300 + 1000) and the plain red beside it; every number is back in the pool.
            ScoreDigits[] shown = pool.GetComponentsInChildren<ScoreDigits>(true).Where(d => d.transform.position.z < 0).ToArray();
            Assert.Equal("1300", Number(shown, level.Cell(1, 8)));
            Assert.Equal("300", Number(shown, level.Cell(2, 8)));
            Assert.All(shown, d => Assert.False(d.gameObject.activeSelf));
            Assert.Equal("bg_level", Object.FindObjectOfType<Background>().GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
        }

        [Fact]
        public void TheLastTargetUseButtonAsksThePriceWhereSingleBonusesAreBoughtOneByOneAndNoneIsLeft()
        {
            var level = new GameSceneTests.Level(11, () => Application.systemLanguage = SystemLanguage.Russian);
            var bonuses = level.Host.Project.Container.Resolve<global::Bonuses.IBonusesController>();
            bonuses.DecreaseBonusCount(BonusType.Single);
            // As the developer panels set them: no red is asked for, and one move is left after the next.
            level.Get<ITaskController>().SetTaskCount(0, 0);
            level.Get<IMovesController>().InitializeMoves(2);

            // The treasure is the last target and no line reaches it: the last-target screen shows its use button.
            level.Swap(4, 5, 4, 6);

            Transform button = Object.FindObjectOfType<LastTargetUseButton>().transform;
            Assert.False(button.Find("_freeGroup").gameObject.activeSelf);
            Assert.True(button.Find("_buyGroup").gameObject.activeSelf);
            // The price label (the tree ships no text table, so it reads the text's key).
            Assert.Equal("LastTargetUseButtonFor", button.Find("_buyPrice").GetComponent<TextMeshController>().Text);
        }

        private static string Number(ScoreDigits[] shown, Cell cell)
        {
            Vector3 at = cell.Item.transform.position;
            ScoreDigits digits = shown.Single(d => d.transform.position.x == at.x && d.transform.position.y == at.y);
            return string.Concat(digits.GetComponentsInChildren<tk2dSprite>(true)
                .Where(s => s.name.StartsWith("_digits") && s.gameObject.activeSelf).Select(s => s.CurrentSprite.name));
        }
    }
}
