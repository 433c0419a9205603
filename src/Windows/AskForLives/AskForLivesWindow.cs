/*
 * Window for asking friends for lives: Setup creates the section that matches the player's social
 * network and places it under the sections parent. The section then handles its own friend panel
 * and requests.
 */
using DG.Tweening;
using Models.Roots.Players.Social;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Modules.RequestSender;
using Utils.Extensions;
using Windows.AskForLives.Sections;
using Zenject;

namespace Windows.AskForLives
{
    public class AskForLivesWindow : Window
    {
        [Inject] private readonly SocialModel _socialModel;
        [Inject] private readonly SectionsFactory _sectionsFactory;

        [UnityEngine.SerializeField] private UnityEngine.Transform _sectionsParentTransform;
        [UnityEngine.SerializeField] private UnityEngine.Transform _objectBeforeSectionTransform;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            var section = _sectionsFactory.Create(new SectionsFactoryParams(_socialModel.SocialNetworkId));
            // After reparenting, the chain normalises the section's transform and places it
            // directly after the marker object. For example, a marker at sibling index 2 puts the
            // section at index 3.
            section.transform
                .UnderTransform(_sectionsParentTransform)
                .ToLocalZero()
                .ToOneScale()
                .SetSiblingIndex(_objectBeforeSectionTransform.GetSiblingIndex() + 1);
        }
    }
}
