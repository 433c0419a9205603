/*
 * Clears the column of the chosen cell. It sends usage analytics, plays the line sound, wraps the
 * column's cells into one line-bonus match and hands it to the damager, while the effect shows
 * from the column's first cell for half a second.
 */
using System;
using System.Collections;
using Analytics.NorneRio.Events;
using Analytics.Main.Events.Match3.Bonuses;
using Match3.Damage;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Matches;
using Scenes.Match3.Bonuses;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;


namespace Match3.Bonuses.Line
{
    public class LineBonus : Bonus
    {
        [Inject] private readonly Field _field;
        [Inject] private readonly Damager _damager;

        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private GameObject _content;

        public override void Use(Cell cell, Action onComplete)
        {
            CoUse(cell, onComplete).Execute();
        }

        private IEnumerator CoUse(Cell cell, Action onComplete)
        {
            _analyticsSender.SendEventAsync(() => new UseItemHatEvent());
            _analyticsSender.SendEventAsync(() => new UseBonusEvent(BonusId.Line));
            SoundsPlayer.Play(SoundId.LineBonus);
            var container = new MatchesContainer();
            var match = new MatchContainer(MatchType.LineBonus) {Cells = _field.GetColumn(cell.Coords.Column)};
            container.Matches.Add(0, match);
            // The effect is placed at the column's first cell, moved along z by BONUS_OFFSET.
            transform.position = match.Cells[0].transform.position.AddZ(BONUS_OFFSET);
            _content.SetActive(true);
            _animator.Play("use");
            // onComplete goes to the damager, so completion follows the damage and not the 0.5s
            // effect.
            _damager.CoDealDamage(container, onComplete).Execute();
            yield return new WaitForSeconds(0.5f);
            _content.SetActive(false);
        }
    }
}
