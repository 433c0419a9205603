/*
 * Shows a single tutorial step. StartStep activates it, fades in a dark background whose opacity
 * depends on the step type and highlights a bonus icon for icon steps. It then registers the
 * step-finish handler and publishes the board cells to hint. FinishStep clears the bonus focus,
 * removes the handler and hides the step, so the two calls must come in pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialStep : MonoBehaviour
{
    #region Consts
    private const float MAX_ALPHA = 0.275f;
    #endregion
    /// <summary>
    /// Reads and writes the shader's _TintColor. Accessing Renderer.material gives this renderer
    /// its own material instance.
    /// </summary>
    public Color BackgroundColor
    {
        get { return _background.GetComponent<Renderer>().material.GetColor("_TintColor"); }
        set { _background.GetComponent<Renderer>().material.SetColor("_TintColor", value); }
    }

    [SerializeField]
    private TutorialStepType _stepType;

    [SerializeField]
    private Renderer _background;

    [SerializeField]
    private List<ItemCoords> _hintCoords = new List<ItemCoords>();

    [SerializeField]
    private bool _fadeIn = true;

    public void StartStep()
    {
        gameObject.SetActive(true);

        if(_fadeIn && _background != null)
        {
            // The tint is reset to fully transparent first, so every fade starts from alpha 0.
            BackgroundColor = new Color(0, 0, 0, 0);
            float alpha = 0;
            // Bonus icon clicks fade to half opacity (0.1375), combination and bonus-use steps
            // fade to 0.275, and other step types fade to alpha 0.
            switch (_stepType)
            {
                case TutorialStepType.ClickSingleBonusIcon:
                case TutorialStepType.ClickLineBonusIcon:
                case TutorialStepType.ClickMixerBonusIcon:
                    alpha = MAX_ALPHA / 2;
                    break;
                case TutorialStepType.MakeCombination:
                case TutorialStepType.UseBonus:
                    alpha = MAX_ALPHA;
                    break;
            }
            FadeController.BackgroundFadeIn(_background.gameObject, 0.3f, new Color(0, 0, 0, alpha));
        }

        // Only the three icon-click types publish a focus event. FinishStep later clears it with
        // BonusType.None.
        switch (_stepType)
        {
            case TutorialStepType.ClickSingleBonusIcon:
                EventPublisher.Publish<Events.GameEvents.FocusBonus>(new Events.GameEvents.FocusBonus(BonusType.Single));
                break;
            case TutorialStepType.ClickLineBonusIcon:
                EventPublisher.Publish<Events.GameEvents.FocusBonus>(new Events.GameEvents.FocusBonus(BonusType.Line));
                break;
            case TutorialStepType.ClickMixerBonusIcon:
                EventPublisher.Publish<Events.GameEvents.FocusBonus>(new Events.GameEvents.FocusBonus(BonusType.Mixer));
                break;
        }

        EventSubscriptions.Add<EventHandlers.GameEventHandlers.FinishTutorialStep>();
        EventPublisher.Publish<Events.GameEvents.HintItems>(new Events.GameEvents.HintItems(_hintCoords));
    }

    public void FinishStep()
    {
        switch (_stepType)
        {
            case TutorialStepType.ClickSingleBonusIcon:
            case TutorialStepType.ClickLineBonusIcon:
            case TutorialStepType.ClickMixerBonusIcon:
                EventPublisher.Publish<Events.GameEvents.FocusBonus>(new Events.GameEvents.FocusBonus(BonusType.None));
                break;
        }

        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.FinishTutorialStep>();
        gameObject.SetActive(false);
    }
}
