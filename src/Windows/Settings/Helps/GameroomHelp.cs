/*
 * Help panel variant whose id is the social profile's Uid. The id appears in a localized message,
 * and a copy button puts the Uid on the system clipboard.
 */
using Localizations;
using Models.Roots.Players.Options;
using Models.Roots.Players.Social;
using Configs;
using Utils.Extensions;
using UnityEngine;
using Zenject;
namespace Windows.Settings.Helps
{
    public class GameroomHelp : Help
    {
        [Inject] private readonly SocialModel _socialModel;

        [SerializeField] private tk2dUIItem _copyButtonUiItem;

        protected override void Initialize()
        {
            base.Initialize();
            _copyButtonUiItem.OnClick += OnCopyButtonClick;
            // base.Initialize has already set the id text, so the mesh is refreshed first and the
            // preferred width is measured from that text; the rect's width is then set to that
            // value and its height is kept.
            _idTextMesh.ForceMeshUpdate();
            _idTextMesh.rectTransform.sizeDelta = _idTextMesh.rectTransform.sizeDelta.SetX(_idTextMesh.GetPreferredValues(_idTextMesh.text).x);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _copyButtonUiItem.OnClick -= OnCopyButtonClick;
        }

        protected override string GetId()
        {
            return _socialModel.Profile.Uid;
        }

        protected override string GetIdText()
        {
            var idText = Localization.GetString(LocalizationStringId.SettingsWindowMessageGameroom);
            return string.Format(idText, GetId());
        }

        private void OnCopyButtonClick()
        {
            GUIUtility.systemCopyBuffer = _socialModel.Profile.Uid;
        }
    }
}
