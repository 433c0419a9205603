/*
 * Destroys one chosen cell. After analytics, the effect moves over the cell and plays. At 0.27s
 * the sound plays and a one-cell match goes to the damager, and the effect is hidden 0.23s later,
 * half a second in all.
 */
using System;
using System.Collections;
using Analytics.NorneRio.Events;
using Analytics.Main.Events.Match3.Bonuses;
using Match3.Damage;
using Match3.Fields.Cells;
using Match3.Matches;
using Scenes.Match3.Bonuses;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;


namespace Match3.Bonuses.Single
{
    public class SingleBonus : Bonus
    {
        [Inject] private readonly Damager _damager;

        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private GameObject _content;

        public override void Use(Cell cell, Action onComplete)
        {
            CoUse(cell, onComplete).Execute();
        }

        private IEnumerator CoUse(Cell cell, Action onComplete)
        {
            _analyticsSender.SendEventAsync(() => new UseItemWandEvent());
            _analyticsSender.SendEventAsync(() => new UseBonusEvent(BonusId.Single));
            transform.position = cell.transform.position.AddZ(BONUS_OFFSET);
            _content.SetActive(true);
            _animator.Play("use");
            // Damage starts only after this wait, so onComplete cannot fire earlier than 0.27s
            // into the use.
            yield return new WaitForSeconds(0.27f);
            SoundsPlayer.Play(SoundId.SingleBonus);
            var container = new MatchesContainer();
            var match = new MatchContainer(MatchType.Other);
            match.Cells.Add(cell);
            container.Matches.Add(0, match);
            _damager.CoDealDamage(container, onComplete).Execute();
            yield return new WaitForSeconds(0.23f);
            _content.SetActive(false);
        }
    }
}
