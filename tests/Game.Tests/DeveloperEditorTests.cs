/*
 * Exercises the Menu scene's developer groups from start to finish. Each test starts the host,
 * writes the developer-mode flag into the AppConfig asset through reflection, and waits for the
 * Menu. It then types into InputFields and clicks buttons, both found by hierarchy path, running a
 * couple of frames after each press. The asserts then check resolved controllers, saved level
 * progress or the ServerConfig asset.
 */
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The DeveloperEditor groups come in the Menu scene's developer panels (DevTools.Menu.DevToolsInstantiator), which
    // a build with developer mode on (AppConfig) puts in the scene. The developer types into a group's fields and
    // presses its buttons.
    [Collection("Engine")]
    public class DeveloperEditorTests
    {
        /// <summary>
        /// Set by StartMenu. Every helper reads it, so StartMenu must be the first call in each
        /// test.
        /// </summary>
        private GameHost _host;

        private T Get<T>()
        {
            // Resolves from the scene container of whatever scene is current when it is called.
            return _host.Scene.Container.Resolve<T>();
        }

        private void StartMenu(bool developerMode)
        {
            _host = HostFixture.Start();
            // Writes the private _isDeveloperMode field on the AppConfig loaded from Resources,
            // after the host starts and before the run loop reaches the Menu.
            typeof(App.AppConfig).GetField("_isDeveloperMode", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(Resources.Load<App.AppConfig>("AppConfig"), developerMode);
            HostFixture.RunUntil(_host, () => _host.SceneName == "Menu", 600);
            // Five more frames after the Menu loads run before any field is looked up.
            _host.Run(5);
        }

        private static InputField Field(string path)
        {
            // The path is "Group/child", as in "BalanceGroup/_coinsInputField".
            return PlayerInput.FindTarget(path).GetComponent<InputField>();
        }

        private void Press(string path)
        {
            PlayerInput.Click(path);
            // Two frames after the click let the handler's effects show before the asserts.
            _host.Run(2);
        }

        [Fact]
        public void BalanceGroupSetsCoinsAndLives()
        {
            StartMenu(true);

            Field("BalanceGroup/_coinsInputField").text = "123456";
            // The coins field caps what is typed: 123456 reads back as 99999, so the test then
            // enters 2500, which is within range.
            Assert.Equal("99999", Field("BalanceGroup/_coinsInputField").text);
            Field("BalanceGroup/_coinsInputField").text = "2500";
            Press("BalanceGroup/CoinsButton");
            Field("BalanceGroup/_livesInputField").text = "2";
            Press("BalanceGroup/LivesButton");

            Assert.Equal(2500, Get<Currency.ICoinsController>().GetCoinsCount());
            Assert.Equal(2, Get<Lives.ILivesController>().GetLivesCount());
        }

        [Fact]
        public void DailyBonusGroupKeepsTheDayBetweenOneAndSeven()
        {
            StartMenu(true);

            Field("DailyBonusGroup/_dailyBonusInputField").text = "0";
            // The day field raises 0 to 1 at once. The 9 typed next reads back as 7 only after the
            // press.
            Assert.Equal("1", Field("DailyBonusGroup/_dailyBonusInputField").text);
            Field("DailyBonusGroup/_dailyBonusInputField").text = "9";
            Press("DailyBonusGroup/DailyBonusButton");

            Assert.Equal("7", Field("DailyBonusGroup/_dailyBonusInputField").text);
        }

        [Fact]
        public void ProgressGroupOpensTheChosenLevel()
        {
            StartMenu(true);

            Field("ProgressGroup/_season").text = "3";
            Field("ProgressGroup/_level").text = "5";
            Press("ProgressGroup/OpenLevelButton");

            // Typing 3 and 5 leaves (2, 4) passed and (2, 5) not passed.
            Assert.True(UserDataHolder.IsLevelPassed(2, 4, LevelType.Normal));
            Assert.False(UserDataHolder.IsLevelPassed(2, 5, LevelType.Normal));
        }

        [Fact]
        public void SyncGroupTogglesServerSync()
        {
            StartMenu(true);
            // The flag is read before the press, so the assert holds whichever value ServerConfig
            // starts with.
            bool sync = Resources.Load<ServerConfig>("ServerConfig").IsSyncEnable;

            Press("SyncGroup/_paywallToggle");

            Assert.Equal(!sync, Resources.Load<ServerConfig>("ServerConfig").IsSyncEnable);
        }

        [Fact]
        public void NoDeveloperEditorWithoutDeveloperMode()
        {
            StartMenu(false);

            // With the flag off, no DeveloperEditor component exists in the Menu.
            Assert.Null(Object.FindObjectOfType<global::DeveloperEditor.DeveloperEditor>());
        }
    }
}
