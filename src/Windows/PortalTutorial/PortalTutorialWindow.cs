/*
 * Shows the portal tutorial until it is tapped. A tap records in PortalModel that the tutorial is
 * complete and marks the model changed. It then closes the window and invokes the OnClose callback
 * from the params once the close finishes.
 */
using Models.Roots.Players.Meta.Portal;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Windows.PortalTutorial
{
    public class PortalTutorialWindow : ParameterizedWindow<PortalTutorialWindowParams>
    {
        [Inject] private readonly PortalModel _portalModel;
        [SerializeField] private tk2dUIItem _uiItem;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _uiItem.OnClick += OnClick;
        }

        public override void Teardown()
        {
            base.Teardown();
            _uiItem.OnClick -= OnClick;
        }

        private void OnClick()
        {
            // The completion flag is set before closing, so it is recorded even if the later
            // callback fails.
            _portalModel.WindowTutorialIsCompleted = true;
            _portalModel.SetDirty();

            CloseThisWindow().Then(() =>
            {
                _params.OnClose.Invoke();
            });
        }
    }
}
