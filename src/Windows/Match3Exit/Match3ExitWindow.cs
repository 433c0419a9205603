/*
 * Confirmation window for leaving a match-three level. Setup subscribes the exit and stay buttons
 * and picks the image and message by whether the level belongs to the classic world; Teardown
 * unsubscribes the buttons. Exit closes the window and then reports an Exit defeat through the
 * params callback, while stay only closes it.
 */
namespace Windows.Match3Exit
{
    using Localizations;
    using Scenes.Match3.Tasks;
    using Scenes.Modules.TasksPanels;
    using TMPro;
    using UnityEngine;
    
    public class Match3ExitWindow : ParameterizedWindow<Match3ExitWindowParams>
    {
        [SerializeField] private GameObject _classicImageGameObject;
        [SerializeField] private GameObject _metaworldImageGameObject;
        [SerializeField] private tk2dUIItem _exitButtonUiItem;
        [SerializeField] private tk2dUIItem _stayButtonUiItem;
        [SerializeField] private TextMeshPro _messageTextMesh;
        
        
        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            // Subscribed in Setup and removed in Teardown, so each Setup must be paired with a
            // Teardown or the handlers fire more than once.
            _exitButtonUiItem.OnClick += OnExitButtonClick;
            _stayButtonUiItem.OnClick += OnStayButtonClick;
            
            // Any world other than Classic shows the meta-world image and message.
            var isClassic = _params.LevelInfo.LevelWorld == Match3.Worlds.LevelWorld.Classic;
            _classicImageGameObject.SetActive(isClassic);
            _metaworldImageGameObject.SetActive(!isClassic);

            var messageLocalizationId = _params.LevelInfo.LevelWorld == Match3.Worlds.LevelWorld.Classic
                ? LocalizationStringId.ExitMatch3ClassicText
                : LocalizationStringId.ExitMatch3MetaText;
            _messageTextMesh.text = Localization.GetString(messageLocalizationId);
        }
        
        
        public override void Teardown()
        {
            base.Teardown();
            
            _exitButtonUiItem.OnClick -= OnExitButtonClick;
            _stayButtonUiItem.OnClick -= OnStayButtonClick;
        }
        
        
        private void OnExitButtonClick()
        {
            // The callback fires only after the close completes, and a null callback is skipped.
            CloseThisWindow().Then(() =>
            {
                _params.Defeat?.Invoke(LevelDefeatReason.Exit);
            });
        }
        
        
        private void OnStayButtonClick()
        {
            CloseThisWindow();
        }
    }
}
