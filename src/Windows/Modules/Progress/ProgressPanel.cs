/*
 * Shows a classic level's saved score and animates its stars. Setup looks up the level's progress
 * by season and level number, formats the score into localized text, and starts a coroutine. The
 * coroutine reveals the earned stars one at a time, each with its own sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Localizations;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Models.Roots.Players.Progress.Main;
using Sounds;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Windows.Modules.Progress
{
    public class ProgressPanel : MonoBeh
    {
        [Inject] private readonly MainProgressModel _mainProgress;
        
        [SerializeField] private TextMeshPro _scoreTextMesh;
        [SerializeField] private List<Transform> _starsTransforms;

        public void Setup(ClassicLevelInfo classicLevelInfo)
        {
            var levelProgress = _mainProgress.GetClassicLevel(classicLevelInfo.SeasonNumber, classicLevelInfo.LevelNumber);
            // The localized string serves as the format pattern, and the score is its single
            // argument.
            _scoreTextMesh.text = string.Format(Localization.GetString(LocalizationStringId.LevelStartWindowScore), levelProgress.Score);

            CoAnimateStars(levelProgress.Stars).Execute(this);
        }
        
        private IEnumerator CoAnimateStars(int starsCount)
        {
            // All stars are hidden first, including unearned ones, which stay hidden.
            _starsTransforms.ForEach(c => c.gameObject.SetActive(false));
            yield return new WaitForSeconds(0.2f);

            // Earned stars pop from zero to full scale 0.5 s apart. For example, with 2 stars,
            // index 0 appears at 0.2 s, index 1 at 0.7 s, and index 2 is skipped.
            for (var i = 0; i < _starsTransforms.Count; i++)
            {
                var starTransform = _starsTransforms[i];
                var isActive = i < starsCount;
                if (isActive == false) 
                    continue;
                
                starTransform.gameObject.SetActive(true);
                starTransform.transform.localScale = Vector3.zero;
                starTransform.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
                SoundsPlayer.Play(GetSoundId(i));
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Only indices 0 to 2 have sounds; an earned star at index 3 or higher throws, so a count
        /// above three must not reach a panel with more than three star transforms.
        /// </summary>
        private static SoundId GetSoundId(int index)
        {
            return index switch
            {
                0 => SoundId.LevelStar1,
                1 => SoundId.LevelStar2,
                2 => SoundId.LevelStar3,
                _ => throw new Exception("cant find implementation for {0}".FormatString(index))
            };  
        }
    }
}
