/*
 * A single tutorial panel with a background and a message, shown or hidden with tweens. While the
 * panel's GameObject is active, it subscribes the handler that matches its step type. That way,
 * destroying a block or a treasure moves the tutorial on only while that kind of step is on
 * screen. Other step types subscribe nothing, so those steps do not advance on destroy events.
 */
using DG.Tweening;
using UnityEngine;

namespace Digger.Tutorials
{
    public class TutorialStep : MonoBehaviour
    {
        [SerializeField]
        private TutorialStepType _stepType;

        [SerializeField]
        private int _stepNumber;

        [SerializeField]
        private Renderer _background;

        [SerializeField]
        private GameObject _message;

        public int StepNumber
        {
            get { return _stepNumber; }
        }

        public void Show(bool value)
        {
            if (value)
            {
                // Activated first, so OnEnable subscribes the step's handler before the animation
                // starts.
                gameObject.SetActive(true);
                // The alpha is set to zero so that the background fade-in starts from fully clear.
                _background.material.color = new Color(1, 1, 1, 0);
                _background.gameObject.TintColorFadeIn(0.1f);
                // The message starts at zero scale in x and y, keeping z at 1, then grows to full
                // size with an overshoot.
                _message.transform.localScale = new Vector3(0, 0, 1);

                _message.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            }
            else
            {
                _background.gameObject.TintColorFadeOut(0.1f);
                // The object is deactivated only when the 0.3 s shrink completes. OnDisable then
                // removes the handler, so destroy events can still advance the tutorial during the
                // shrink.
                _message.transform.DOScale(new Vector3(0, 0, 1), 0.3f).SetEase(Ease.InBack).OnComplete(() => gameObject.SetActive(false));
            }
        }

        private void OnEnable()
        {
            switch (_stepType)
            {
                case TutorialStepType.Block:
                    EventSubscriptions.Add<EventHandlers.ShowNextStepIfBlockDestroyed>();
                    break;
                case TutorialStepType.Treasure:
                    EventSubscriptions.Add<EventHandlers.ShowNextStepIfTreasureDestroyed>();
                    break;
                // Other step types subscribe no destroy handler.
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors OnEnable, so that each subscription made on enable is removed on disable.
        /// </summary>
        private void OnDisable()
        {
            switch (_stepType)
            {
                case TutorialStepType.Block:
                    EventSubscriptions.Remove<EventHandlers.ShowNextStepIfBlockDestroyed>();
                    break;
                case TutorialStepType.Treasure:
                    EventSubscriptions.Remove<EventHandlers.ShowNextStepIfTreasureDestroyed>();
                    break;
                default:
                    break;
            }
        }
    }
}
