/*
 * Anchor button that shows the leaderboards when clicked, and calls its empty UpdateState once
 * from Start.
 */
using Mitaro.TreasureHunters.Leaderboards;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Metaworld
{
    public class LeaderboardsButton : BaseAnchorButton
    {
        [Inject]
        private readonly ILeaderboardsController _leaderboardsController;

        public override void UpdateState()
        {
        }

        private void OnClick()
        {
            _leaderboardsController.ShowLeaderboards();
        }

        private void Start()
        {
            UpdateState();
        }
    }
}
