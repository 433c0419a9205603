/*
 * Actions a tutorial step asks for, from making a combination to pressing the next button.
 */
namespace Game.Tutorials
{
    public enum TutorialStepType
    {
        MakeCombination,
        ClickSingleBonusIcon,
        ClickLineBonusIcon,
        ClickMixerBonusIcon,
        UseBonus,
        ClickNextButton,
    }
}
