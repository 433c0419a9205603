/*
 * Drives one tutorial step, which lives on its own GameObject. StartStep activates the object and
 * can fade in a dark tinted background. For bonus steps it publishes a FocusBonus event. It
 * registers the FinishTutorialStep handler and publishes the step's hint coordinates. FinishStep
 * reverses this: it clears the bonus focus, removes the handler and deactivates the object.
 * Because the handler is added and removed by type, the two calls are meant to come in pairs.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Tutorials.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Tutorials
{
    public class TutorialStep : MonoBehaviour
    {
        /// <summary>
        /// Top alpha of the background tint. Bonus icon steps use half of it, 0.1375.
        /// </summary>
        private const float MAX_ALPHA = 0.275f;
        [SerializeField] private TutorialStepType _stepType;
        [SerializeField] private Renderer _background;

        [SerializeField] private System.Collections.Generic.List<ItemCoords> _hintCoords =
            new System.Collections.Generic.List<ItemCoords>();

        [SerializeField] private bool _fadeIn = true;

        public Color BackgroundColor
        {
            get
            {
                // Reads the "_TintColor" property of the background's material, so the shader must
                // expose that property.
                return _background.GetComponent<Renderer>().material.GetColor("_TintColor");
            }
            set
            {
                _background.GetComponent<Renderer>().material.SetColor("_TintColor", value);
            }
        }

        public void StartStep()
        {
            gameObject.SetActive(true);

            // The background starts fully transparent. Step types not listed in the switch keep
            // alpha 0, so they fade to nothing visible.
            if (_fadeIn && _background != null)
            {
                BackgroundColor = new Color(0f, 0f, 0f, 0f);
                var alpha = 0f;
                switch (_stepType)
                {
                    case TutorialStepType.ClickSingleBonusIcon:
                    case TutorialStepType.ClickLineBonusIcon:
                    case TutorialStepType.ClickMixerBonusIcon:
                        alpha = MAX_ALPHA / 2;
                        break;
                    case TutorialStepType.MakeCombination:
                    case TutorialStepType.UseBonus:
                    case TutorialStepType.ClickNextButton:
                        alpha = MAX_ALPHA;
                        break;
                }

                // Tweens the tint to black at the chosen alpha over 0.3 seconds with an out-cubic
                // ease.
                FadeController.TintColorFadeIn(_background.gameObject, 0.3f, new Color(0f, 0f, 0f, alpha),
                    Ease.OutCubic);
            }

            //If it's a bonus step, focus given bonus
            switch (_stepType)
            {
                case TutorialStepType.ClickSingleBonusIcon:
                    EventPublisher.Publish(new FocusBonus(BonusType.Single));
                    break;
                case TutorialStepType.ClickLineBonusIcon:
                    EventPublisher.Publish(new FocusBonus(BonusType.Line));
                    break;
                case TutorialStepType.ClickMixerBonusIcon:
                    EventPublisher.Publish(new FocusBonus(BonusType.Mixer));
                    break;
            }

            //Subscribe to event to transit to the next step.
            EventSubscriptions.Add<EventHandlers.FinishTutorialStep>();

            //Publish hints
            EventPublisher.Publish(new RequiredItemsHint(_hintCoords, 0f));
        }

        /// <summary>
        /// Undoes StartStep. Only bonus step types reset the focus to BonusType.None, matching the
        /// types that set a focus.
        /// </summary>
        public void FinishStep()
        {
            //dehighlight focused icon
            switch (_stepType)
            {
                case TutorialStepType.ClickSingleBonusIcon:
                case TutorialStepType.ClickLineBonusIcon:
                case TutorialStepType.ClickMixerBonusIcon:
                    EventPublisher.Publish(new FocusBonus(BonusType.None));
                    break;
            }

            //Unsubscribe from event
            EventSubscriptions.Remove<EventHandlers.FinishTutorialStep>();

            //deactivate own object.
            gameObject.SetActive(false);
        }
    }
}
