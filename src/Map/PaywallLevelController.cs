/*
 * Draws the paywall level marker. It shows the plinth when the season is opened and the scroll
 * otherwise, then the base sprite and the key animation. An extra animation plays only while this
 * level is the current one.
 */
using System;
using UnityEngine;

namespace Map
{
    public class PaywallLevelController : BaseLevelController
    {
        public Animation Animation;

        public GameObject PlinthGroup;
        public GameObject ScrollGroup;

        public override void Initialize(int season, int level, LevelState levelState, Action<int> clickCallback)
        {
            base.Initialize(season, level, levelState, clickCallback);
        }
        
        protected override void UpdateGraphics()
        {
            var isOpened = UserDataHolder.IsSeasonOpened(_season);

            ScrollGroup.SetActive(!isOpened);
            PlinthGroup.SetActive(isOpened);

            base.UpdateGraphics();
            CurrentLevelAnimator.Play("CheckpointKeyAnimation");

            if (_levelState == LevelState.Current)
                Animation.Play();
            else
                Animation.Stop();
        }
    }
}
