/*
 * Hands out the portal completion rewards and returns the player to the map. Pressing the button
 * grants the fixed rewards in PortalWinWindowConstants, resets portal progress and marks the
 * portal completed. It then closes the window and, after the close, loads the map in Classic mode
 * with Portal as the origin and no level info.
 */
using System.Collections.Generic;
using Map;
using Models.Roots.Players.Progress.Portals;
using Portals;
using Rewards;
using Scenes;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Windows.PortalWin
{
    public class PortalWinWindow : Window
    {
        [Inject] private readonly Rewarder _rewarder;
        [Inject] private readonly PortalProgressModel _portalProgressModel;
        [Inject] private readonly PortalManager _portalManager;

        [SerializeField] private tk2dUIItem _takeRewardButtonUiItem;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _takeRewardButtonUiItem.OnClick += OnTakeRewardButtonClick;
        }

        public override void Teardown()
        {
            base.Teardown();
            _takeRewardButtonUiItem.OnClick -= OnTakeRewardButtonClick;
        }

        private void OnTakeRewardButtonClick()
        {
            // The rewards are granted before the progress reset and the portal completion, and all
            // three run before the window starts closing.
            _rewarder.GiveRewards(PortalWinWindowConstants.PortalsRewards);
            _portalProgressModel.ResetProgress();
            _portalManager.CompletePortal(); 
            
            CloseThisWindow().Then(() =>
            {
                ScenesManager.LoadScene(SceneId.Map, new MapParams(SceneId.Portal, MapStartMode.Classic, null));
            });
        }
    }

    /// <summary>
    /// The fixed reward list for finishing a portal; it is shared static data read each time the
    /// button is pressed.
    /// </summary>
    public static class PortalWinWindowConstants
    {
        public static readonly List<IReward> PortalsRewards = new List<IReward>()
        {
            new CountableReward(RewardId.Coins, 2000),
            new CountableReward(RewardId.UnlimitedLives, 172800),
        };
    }
}
