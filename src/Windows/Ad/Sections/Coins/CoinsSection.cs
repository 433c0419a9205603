/*
 * Ad section that shows a coin amount of 20 and, when the reward signal fires, grants 20 Coins
 * through the Rewarder; the shown and granted 20 must change together.
 */
using Rewards;
using TMPro;
using UnityEngine;
using Zenject;

namespace Windows.Ad.Sections.Coins
{
    public class CoinsSection : Section
    {
        [Inject] private readonly Rewarder _rewarder;
        
        [SerializeField] private TextMeshPro _coinsTextMesh;

        protected override void Initialize()
        {
            base.Initialize();
            _coinsTextMesh.text = 20.ToString();
        }

        protected override void OnAdHasBeenRewarded()
        {
            _rewarder.GiveReward(new CountableReward(RewardId.Coins, 20));
        }
    }
}
