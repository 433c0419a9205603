/*
 * Section of the moves window that hosts one group, which the groups factory chooses from the
 * player's current social network. It builds the group on initialization and rebuilds it each time
 * a login process finishes, so the offered option follows the login state.
 */
using Utils;
using JetBrains.Annotations;
using Windows.Match3Moves.Sections.WithFree.Groups;
using Models.Roots.Players.Social;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Signals;
using UnityEngine;
using Zenject;

namespace Windows.Match3Moves.Sections.WithFree
{
    [UsedImplicitly]
    public class SectionWithFree : Section
    {
        [Inject] private readonly GroupsFactory _groupsFactory;
        [Inject] private readonly SocialModel _socialModel;
        [Inject] private LoginProcessHasBeenFinished _loginProcessHasBeenFinished;
        [SerializeField] private Transform _groupParentTransform;

        private Group _group;

        protected override void Initialize()
        {
            base.Initialize();
            _loginProcessHasBeenFinished += OnLoginProcessHasBeenFinished;
            UpdateSection();
        }
        
        protected override void Dispose()
        {
            base.Dispose();
            _loginProcessHasBeenFinished -= OnLoginProcessHasBeenFinished;
        }

        private void UpdateSection()
        {
            // Destroys the previous group before creating the new one, so only one group sits
            // under the parent.
            if (_group != null)
            {
                _group.Destroy();
            }

            var groupParams = new GroupsFactoryParams(_socialModel.SocialNetworkId);
            _group = _groupsFactory.Create(groupParams);
            // Puts the new group under the parent transform, resetting its local position and
            // scale through the helper chain.
            _group.transform.UnderTransform(_groupParentTransform).ToLocalZero().ToOneScale();
        }

        /// <summary>
        /// The login response is ignored; UpdateSection reads the social model again instead.
        /// </summary>
        private void OnLoginProcessHasBeenFinished(LoginResponse loginResponse)
        {
            UpdateSection();
        }
    }
}
