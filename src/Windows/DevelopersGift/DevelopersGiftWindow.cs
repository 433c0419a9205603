/*
 * Shows a developer gift from the reward list in the params. The coin group, with its count,
 * appears only when a coins reward is present, and the unlimited-lives group only when that reward
 * is present. Only the first reward with each id is used.
 */
using System.Linq;
using Rewards;
using TMPro;
using UnityEngine;

namespace Windows.DevelopersGift
{
    public class DevelopersGiftWindow : ParameterizedWindow<DevelopersGiftWindowParams>
    {
        #region UnityFields

        [SerializeField] private GameObject _coinsGameObject = default;
        [SerializeField] private GameObject _unlimitedLivesGameObject = default;
        [SerializeField] private TextMeshPro _coinsTextMesh = default;

        #endregion

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            // A missing coins reward casts to null; a coins reward that is not a CountableReward
            // throws.
            var coinsCountableReward =
                (CountableReward) _params.Rewards.FirstOrDefault(r => r.RewardId == RewardId.Coins);
            _coinsGameObject.SetActive(coinsCountableReward != null);
            if (coinsCountableReward != null)
                _coinsTextMesh.text = coinsCountableReward.Count.ToString();
            var unlimitedLivesReward = _params.Rewards.FirstOrDefault(r => r.RewardId == RewardId.UnlimitedLives);
            _unlimitedLivesGameObject.SetActive(unlimitedLivesReward != null);
        }
    }
}
