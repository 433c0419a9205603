/*
 * Runs one tutorial step: StartStep shows it, fades in its dark background, highlights a bonus
 * icon for icon-click steps and publishes the hint cells, and FinishStep removes the highlight and
 * hides it. The FinishTutorialStep handler is registered in StartStep and removed in FinishStep,
 * so each start must be paired with a finish.
 */
using System.Collections.Generic;
using Game.Tutorials.Events;
using UnityEngine;

namespace Game.Tutorials
{
    public class TutorialStep : MonoBehaviour
    {
        /// <summary>
        /// Full background alpha; bonus-icon click steps use half of it, 0.1375.
        /// </summary>
        private const float MAX_ALPHA = 0.275f;

        [SerializeField]
        private TutorialStepType _stepType;

        [SerializeField]
        private Renderer _background;

        [SerializeField]
        private List<ItemCoords> _hintCoords = new List<ItemCoords>();

        [SerializeField]
        private bool _fadeIn = true;

        /// <summary>
        /// Reads and writes the background material's _TintColor, so _background must be set.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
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

            if (_fadeIn && _background != null)
            {
                // Starts fully transparent so the fade begins from clear; step types not listed
                // below keep alpha 0 and stay clear.
                BackgroundColor = new Color(0, 0, 0, 0);
                float alpha = 0;
                switch (_stepType)
                {
                    case TutorialStepType.ClickSingleBonusIcon:
                    case TutorialStepType.ClickLineBonusIcon:
                    case TutorialStepType.ClickMixerBonusIcon:
                        alpha = 0.1375f;
                        break;
                    case TutorialStepType.MakeCombination:
                    case TutorialStepType.UseBonus:
                    case TutorialStepType.ClickNextButton:
                        alpha = MAX_ALPHA;
                        break;
                }

                // Fades over 0.3 seconds toward black at the chosen alpha.
                FadeController.TintColorFadeIn(_background.gameObject, 0.3f, new Color(0, 0, 0, alpha));
            }

            // Icon-click steps ask for their bonus icon to be focused; FinishStep sends
            // BonusType.None for the same types.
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

            EventSubscriptions.Add<EventHandlers.FinishTutorialStep>();
            // Sent on every start, even when _hintCoords is empty.
            EventPublisher.Publish(new RequiredItemsHint(_hintCoords));
        }

        public void FinishStep()
        {
            switch (_stepType)
            {
                case TutorialStepType.ClickSingleBonusIcon:
                case TutorialStepType.ClickLineBonusIcon:
                case TutorialStepType.ClickMixerBonusIcon:
                    EventPublisher.Publish(new FocusBonus(BonusType.None));
                    break;
            }

            // Drops the handler added in StartStep before the object is hidden.
            EventSubscriptions.Remove<EventHandlers.FinishTutorialStep>();

            gameObject.SetActive(false);
        }
    }
}
