/*
 * Window for asking friends for moves. Like the lives window, it loads the section for the
 * player's social network and places it right after a marker transform. It then hands the section
 * this window's params, so the section can report the outcome through OnClose.
 */
using Advertisement;
using Localizations;
using Models.Roots.Players.Social;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Modules.RequestSender;
using Sounds;
using Utils.Extensions;
using Windows.AskForMoves.Sections.Factory;
using Zenject;

namespace Windows.AskForMoves
{
    public class AskForMovesWindow : ParameterizedWindow<AskForMovesWindowParams>
    {
        [Inject] private readonly SocialModel _socialModel;
        [Inject] private readonly SectionsFactory _sectionsFactory;

        [UnityEngine.SerializeField] private UnityEngine.Transform _sectionsParentTransform;
        [UnityEngine.SerializeField] private UnityEngine.Transform _objectBeforeSectionTransform;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            var section = _sectionsFactory.Create(new SectionsFactoryParams(_socialModel.SocialNetworkId));
            // For example, a marker at sibling index 2 puts the section at index 3.
            section.transform.UnderTransform(_sectionsParentTransform)
                .ToLocalZero()
                .ToOneScale()
                .SetSiblingIndex(_objectBeforeSectionTransform.GetSiblingIndex() + 1);
            
            // The section's click handlers read OnClose from these params, so this call must
            // happen before any send or slot click is handled.
            section.Setup(_params);
        }
    }
}
