/*
 * A window with a single reward button. Pressing it gives 900 coins through the Rewarder, marks
 * the secret offer's additional reward as received and flags the model dirty, fires
 * UserGotSecretOfferReward and closes the window.
 */
using Rewards;

using UnityEngine;

using Zenject;
using Windows.SecretOfferReward.Signals;
using Models.Roots.Players.Offers.Classic.SecretOffer;
namespace Windows.SecretOfferReward
{
    public class SecretOfferRewardWindow : Window
    {
        [Inject] private readonly Rewarder _rewarder;
        [Inject] private readonly SecretOfferModel _secretOfferModel;
        [Inject] private readonly UserGotSecretOfferReward _userGotSecretOfferReward;
        
        [SerializeField] private tk2dUIItem _rewardButtonUiItem;

        /// <summary>
        /// The click handler is attached on Setup and removed on Teardown, so the button responds
        /// only between those two calls.
        /// </summary>
        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _rewardButtonUiItem.OnClick += OnRewardButtonClick;
        }

        public override void Teardown()
        {
            base.Teardown();
            _rewardButtonUiItem.OnClick -= OnRewardButtonClick;
        }

        private void OnRewardButtonClick()
        {
            var reward = new CountableReward(RewardId.Coins, 900, new object[0]);
            _rewarder.GiveReward(reward);
            _secretOfferModel.DidUserGetAdditinalReward = true;
            // SetDirty follows the flag change so that the model records it as modified.
            _secretOfferModel.SetDirty();
            _userGotSecretOfferReward.Fire();
            CloseThisWindow();
        }
    }
}
