/*
 * Slides a tutorial text panel along local Y with 0.4 second tweens, between 0 when shown and 2
 * when hidden. A step is shown with its localized text, and the next button appears only for Next
 * steps. A plain localized text can also be shown for two seconds and then hidden. Signals fire
 * when showing starts, when hiding ends and when next is clicked.
 */
using System;
using System.Collections;
using DG.Tweening;
using Localizations;
using Match3.Models.Seasons.Levels.Tutorials.Steps;
using Scenes.Match3.Tutorials.Screens.Messages.Signals;
using Sounds;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Layers;
using Zenject;
using Component = UnityEngine.Component;

namespace Scenes.Match3.Tutorials.Screens.Messages
{
    public class TutorialMessage : MonoBeh
    {
        [Inject] private readonly TutorialMessageNextButtonHasBeenClicked _tutorialMessageNextButtonHasBeenClicked;
        [Inject] private readonly TutorialMessageHasBeenShown _tutorialMessageHasBeenShown;
        [Inject] private readonly TutorialMessageHasBeenHided _tutorialMessageHasBeenHided;
        
        [SerializeField] private TextMeshPro _messageTextMesh;
        [SerializeField] private GameObject _nextButtonGameObject;
        [SerializeField] private tk2dUIItem _nextButtonUiItem;

        private Tweener _tweener;

        public void Show(TutorialStepModel stepModel)
        {
            _tutorialMessageHasBeenShown.Fire();
            _nextButtonGameObject.SetActive(stepModel.Operation.StepType == TutorialStepType.Next);
            // The shown signal and the button state are applied even when the step has no message;
            // in that case the text and position are left as they are.
            if (String.IsNullOrEmpty(stepModel.SocialMessageId))
            {
                return;
            }
            try
            {
                // Dots in the id become underscores before it is parsed as a LocalizationStringId.
                // If the parse or lookup fails, the error is logged and an empty text is slid in
                // instead.
                var messageId = stepModel.SocialMessageId.Replace('.', '_').ToEnum<LocalizationStringId>();
                Show(Localization.GetString(messageId));
            }
            catch (Exception e)
            {
                Log.Info(e.ToString);
                Show(string.Empty);
            }
        }

        public void Hide()
        {
            // Killing the running tween stops it without running its OnComplete callbacks.
            if (_tweener != null && _tweener.IsPlaying())
            {
                _tweener.Kill();
            }
            _tweener = transform.DOLocalMoveY(2, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _tutorialMessageHasBeenHided.Fire();
            });
        }

        /// <summary>
        /// Must be run as a coroutine. The message has no button and hides by itself after the
        /// wait.
        /// </summary>
        public IEnumerator CoShowFull(LocalizationStringId id)
        {
            _tutorialMessageHasBeenShown.Fire();
            _nextButtonGameObject.SetActive(false);
            Show(Localization.GetString(id));
            yield return new WaitForSeconds(2);
            Hide();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _nextButtonUiItem.OnClick += OnNextButtonClick;
            transform.SetLocalY(2);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _nextButtonUiItem.OnClick -= OnNextButtonClick;
        }

        private void Show(string message)
        {
            Action show = () =>
            {
                SoundsPlayer.Play(SoundId.WindowIn);
                _messageTextMesh.SetText(message);
                _tweener = transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutBack);            
            };
            
            // A tween that is still playing, such as a slide-out, keeps its own completion
            // callback and has the slide-in queued after it, so the hidden signal fires before the
            // new text appears.
            if (_tweener != null && _tweener.IsPlaying())
            {
                var previousOnComplete = _tweener.onComplete;
                _tweener.OnComplete(() =>
                {
                    if (previousOnComplete != null) previousOnComplete();
                    show();
                });
            }
            else
            {
                show();

            }
        }

        private void OnNextButtonClick()
        {
            _tutorialMessageNextButtonHasBeenClicked.Fire();
        }
    }
}
