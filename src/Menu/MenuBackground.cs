/*
 * Menu background animation. The first time a scene becomes ready in this process, it plays the
 * language-specific start animation once and switches to the looping idle animation after the
 * start clip's duration. Later scene shows and every language change go straight to the idle loop.
 */
using System.Collections;
using JetBrains.Annotations;
using Localizations;
using Scenes.Loading;
using UnityEngine;
using Utils.Extensions.Coroutines;

namespace Menu
{
    [UsedImplicitly]
    public class MenuBackground : ScreenBackground
    {
        /// <summary>
        /// Static, so the flag outlives scene reloads and the start animation plays only on the
        /// first menu show in the process.
        /// </summary>
        private static bool _animationWasntStartedYet = true;

        protected override void OnSceneReadyToShow()
        {
            if (_animationWasntStartedYet)
            {
                _trackEntry.timeScale = 1;
                _animationWasntStartedYet = false;
                var animationName = GetStartAnimationName(_optionsModel.Language);
                PlayAnimation(animationName,false);
                // The wait equals the start clip's duration looked up by the same name, e.g. a 2.5
                // s clip means idle begins 2.5 s later.
                CoPlayIdleAnimationAfterPause(_skeletonAnimation.skeleton.data.FindAnimation(animationName).Duration).Execute(this);
                return;
            }
            OnLanguageHasBeenChanged(_optionsModel.Language);
        }

        protected override void OnLanguageHasBeenChanged(LanguageId languageId)
        {
            PlayAnimation(GetIdleAnimationName(languageId), true);
        }

        private IEnumerator CoPlayIdleAnimationAfterPause(float pause)
        {
            yield return new WaitForSeconds(pause);
            PlayAnimation(GetIdleAnimationName(_optionsModel.Language), true);
        }
    }
}
